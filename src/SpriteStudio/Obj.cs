/*
 * Wraps a sprite-animation GameObject and its SsSprite component, and gives calls for transform,
 * playback, hit testing, per-part color, blend, texture alpha, user flags and visibility. Each
 * sprite part after the first gets a nested Part. Its attached behaviour runs an update callback
 * that sets the part's depth from its priority and pushes any stored color, blend or alpha into
 * the shared mesh through Obj's private writers. Every part owns four consecutive mesh vertices at
 * its index times four, with vertex colors in the mesh colors and texture alpha in the y of uv2.
 * Its submesh is chosen by its place in priority order.
 */
using UnityEngine;
using System;

namespace SpriteStudio
{
    public class Obj
    {
        /// <summary>
        /// These are the signatures of Obj's mesh writers handed to a Part. The part calls one from
        /// its update with its own index. Each returns what the part's first vertex held before the
        /// write, and the part keeps that as the value its Reset calls write back.
        /// </summary>
        private delegate Color SetColorCallback(int iIndex, Color color, bool bMulti);
        private delegate SBlendColor SetBlendColorCallback(int iIndex, SBlendColor color);
        private delegate float SetTextureAlphaCallback(int iIndex, float fAlpha);

        /// <summary>
        /// Builds a new GameObject named after the animation, adds an SsSprite, assigns the
        /// animation and then builds the parts. The mesh filter and renderer are read only after
        /// initParts, and the object must carry both by then. The scratch color and uv2 arrays are
        /// sized from that mesh so the writers can copy the whole arrays into them.
        /// </summary>
        public Obj(SsAnimation animation)
        {
            //----------------------------------------------------------------
            //	オブジェクト作成
            //----------------------------------------------------------------
            m_GameObject = new GameObject(animation.name);
            m_Sprite = m_GameObject.AddComponent<SsSprite>();
            m_Sprite.Animation = animation;

            //----------------------------------------------------------------
            //	パーツ作成
            //----------------------------------------------------------------
            this.initParts();

            m_Mesh = m_GameObject.GetComponent<MeshFilter>().sharedMesh;
            m_MeshRenderer = m_GameObject.GetComponent<MeshRenderer>();

            m_aColor = new Color[m_Mesh.colors.Length];
            m_avTextureAlpha = new Vector2[m_Mesh.uv2.Length];
        }

        /// <summary>
        /// Wraps an existing object that must already carry an SsSprite with its animation set; the
        /// remaining steps match the other constructor. Each call runs initParts, so it creates a
        /// Part and adds a new BehaviourObj for every sprite part after the first.
        /// </summary>
        public Obj(GameObject gameObject)
        {
            m_GameObject = gameObject;
            m_Sprite = m_GameObject.GetComponent<SsSprite>();

            //----------------------------------------------------------------
            //	パーツ作成
            //----------------------------------------------------------------
            this.initParts();

            m_Mesh = m_GameObject.GetComponent<MeshFilter>().sharedMesh;
            m_MeshRenderer = m_GameObject.GetComponent<MeshRenderer>();

            m_aColor = new Color[m_Mesh.colors.Length];
            m_avTextureAlpha = new Vector2[m_Mesh.uv2.Length];
        }

        /// <summary>
        /// ゲームオブジェクト取得
        /// </summary>
        /// <returns>ゲームオブジェクト</returns>
        public GameObject GetGameObject()
        {
            return m_GameObject;
        }

        /// <summary>
        /// 親オブジェクト設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="parentGameObject">親オブジェクト</param>
        public void SetParentGameObject(GameObject parentGameObject)
        {
            // A null parent leaves the object as it is. Assigning transform.parent keeps the world
            // pose and recomputes the local values, so local position, scale and rotation are
            // saved first and written back afterwards. The object then keeps the same local offset
            // under the new parent.
            if (parentGameObject == null)
            {
                return;
            }
			
			// ローカル位置等は引き継ぐ。
			Vector3		vPosition	= m_GameObject.transform.localPosition;
			Vector3		vScale		= m_GameObject.transform.localScale;
			Quaternion	qRotation	= m_GameObject.transform.localRotation;
			
            m_GameObject.transform.parent = parentGameObject.transform;
			
			// ローカル位置等を再設定する。
			m_GameObject.transform.localPosition	= vPosition;
			m_GameObject.transform.localScale		= vScale;
			m_GameObject.transform.localRotation	= qRotation;
        }

        /// <summary>
        /// 親オブジェクト設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="parentGameObject">親オブジェクト</param>
        public void SetParentGameObject(GameObject parentGameObject, Vector3 vPosition)
        {
            // Works like the overload above, but the local position becomes vPosition instead of
            // the old local position; scale and rotation are carried over as before.
            if (parentGameObject == null)
            {
                return;
            }

			// scale / rotationはローカル値を引き継ぐ。
			Vector3		vScale		= m_GameObject.transform.localScale;
			Quaternion	qRotation	= m_GameObject.transform.localRotation;
			
            m_GameObject.transform.parent = parentGameObject.transform;
			
			// position / scale / rotationを再設定する。
			m_GameObject.transform.localPosition	= vPosition;
			m_GameObject.transform.localScale		= vScale;
			m_GameObject.transform.localRotation	= qRotation;
        }

        //----------------------------------------------------------------
        //　トランスフォーム系
        //----------------------------------------------------------------

        /// <summary>
        /// 座標取得
        /// </summary>
        /// <returns>座標</returns>
        public Vector3 GetPosition()
        {
            return m_GameObject.transform.localPosition;
        }

        /// <summary>
        /// 座標設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="vPosition">座標</param>
        public void SetPosition(Vector3 vPosition)
        {
            m_GameObject.transform.localPosition = vPosition;
        }

        /// <summary>
        /// ワールド座標取得
        /// </summary>
        /// <returns>ワールド座標</returns>
        public Vector3 GetWorldPosition()
        {
            // This is the world position, unlike GetPosition, which is local to the parent.
            return m_GameObject.transform.position;
        }

        /// <summary>
        /// 拡大値取得
        /// </summary>
        /// <returns>拡大値</returns>
        public Vector3 GetScale()
        {
            return m_GameObject.transform.localScale;
        }

        /// <summary>
        /// 拡大値設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="vScale">拡大値</param>
        public void SetScale(Vector3 vScale)
        {
            m_GameObject.transform.localScale = vScale;
        }

        //----------------------------------------------------------------
        //　その他
        //----------------------------------------------------------------

        /// <summary>
        /// スプライトの外枠座標リスト取得
        /// </summary>
        /// <returns>外枠座標リスト</returns>
        public Vector2[] GetBounds()
        {
            // Returns the four xy corners of the renderer's world-space axis-aligned box,
            // clockwise from top-left: (min.x,max.y), (max.x,max.y), (max.x,min.y), (min.x,min.y).
            // Z is dropped. The box follows the mesh bounds, which ShowPart recalculates.
            Vector2[] avBounds = new Vector2[4];

            Bounds bound = m_GameObject.renderer.bounds;
            avBounds[0] = new Vector2(bound.min.x, bound.max.y);
            avBounds[1] = new Vector2(bound.max.x, bound.max.y);
            avBounds[2] = new Vector2(bound.max.x, bound.min.y);
            avBounds[3] = new Vector2(bound.min.x, bound.min.y);

            return avBounds;
        }

        /// <summary>
        /// 個別のパーツの外枠座標リスト取得
        /// </summary>
        /// <returns>外枠座標リスト</returns>
        /// <param name="iIndex">パーツのインデックス</param>
        public Vector3[] GetBounds(int iIndex)
        {
            // Returns the part's four vertices in the mesh's local space, in stored order, from
            // the block at iIndex times four; for index 2 that is vertices 8 to 11. An
            // out-of-range index gives null.
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return null;
            }

            Vector3[] avBounds = new Vector3[4];

            Vector3[] avPlane = m_Mesh.vertices;
            for (int i = 0; i < 4; ++i)
            {
                avBounds[i] = avPlane[iIndex * 4 + i];
            }

            return avBounds;
        }


        /// <summary>
        /// アニメーション再生
        /// </summary>
        /// <returns>なし</returns>
        public void Play()
        {
            // PlayAtStart is turned on together with starting playback, and Pause turns it off, so
            // the flag follows whichever of the two was called last.
            m_Sprite.PlayAtStart = true;
            m_Sprite.Play();
        }

        /// <summary>
        /// アニメーションポーズ
        /// </summary>
        /// <returns>なし</returns>
        public void Pause()
        {
            m_Sprite.PlayAtStart = false;
            m_Sprite.Pause();
        }

        /// <summary>
        /// アニメーション置換
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="animation">アニメーション</param>
        public void ReplaceAnimation(SsAnimation animation)
        {
            // Replacing with the animation already assigned only resets and restarts it; the parts
            // and the loop setting are kept.
            if (m_Sprite.Animation == animation)
            {
                this.ResetFrame();
                this.Play();

                return;
            }

            // Old parts are cleaned up before new ones are built; see Part.CleanUp for what is
            // cleared.
            foreach (Part part in m_aPart)
            {
                part.CleanUp();
            }

            //----------------------------------------------------------------
            //	再生状態を保存
            //----------------------------------------------------------------
            bool bLoop = this.IsLoop();

            //----------------------------------------------------------------
            //	差し替え
            //----------------------------------------------------------------
            m_Sprite.Animation = null;
            m_Sprite.Animation = animation;

            //----------------------------------------------------------------
            //	パーツ作成
            //----------------------------------------------------------------
            this.initParts();

            // The mesh and renderer are read again after the swap and the part rebuild. The
            // scratch arrays are resized at the end, so later writes index the mesh the object now
            // holds.
            m_Mesh = m_GameObject.GetComponent<MeshFilter>().sharedMesh;
            m_MeshRenderer = m_GameObject.GetComponent<MeshRenderer>();

            //----------------------------------------------------------------
            //	再生リセット
            //----------------------------------------------------------------
            this.ResetFrame();
            this.Play();
            // The loop setting is read before the swap and written last, after ResetFrame and
            // Play, so it is the final value put into the play count.
            this.SetLoop(bLoop);

            m_aColor = new Color[m_Mesh.colors.Length];
            m_avTextureAlpha = new Vector2[m_Mesh.uv2.Length];
        }

        /// <summary>
        /// ループ設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="bLoop">ループを行う：true、ループを行わない：false</param>
        public void SetLoop(bool bLoop)
        {
            int	iCount;

            // Looping maps to play count 0, which IsLoop treats as looping; not looping maps to 1,
            // a single play.
            if (bLoop)
            {
                iCount = 0;
            }
            else
            {
                iCount = 1;
            }

            this.SetPlayCount(iCount);
        }

        /// <summary>
        /// ループ判定
        /// </summary>
        /// <returns>ループを行う：true、ループを行わない：false</returns>
        public bool IsLoop()
        {
            // Any count other than 0, such as 3, reads as not looping.
            return (m_Sprite.PlayCount == 0 ? true : false);
        }

        /// <summary>
        /// 再生回数設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="iCount">0は無限再生、1以上は指定回数分再生する</param>
        public void SetPlayCount(int iCount)
        {
            m_Sprite.PlayCount = iCount;
        }

        /// <summary>
        /// 再生状態判定
        /// </summary>
        /// <returns>再生中：true、停止中：false</returns>
        public bool IsPlaying()
        {
            return m_Sprite.IsPlaying();
        }

        /// <summary>
        /// 再生方向:順方向可能性
        /// </summary>
        /// <returns>なし</returns>
        public void SetPlayDirectionForward()
        {
            m_Sprite.PlayDirection = SsAnimePlayDirection.Forward;
        }

        /// <summary>
        /// 再生方向:逆方向可能性
        /// </summary>
        /// <returns>なし</returns>
        public void SetPlayDirectionReverse()
        {
            m_Sprite.PlayDirection = SsAnimePlayDirection.Reverse;
        }

        /// <summary>
        /// 再生方向:判定
        /// </summary>
        /// <returns>再生方向が順方向であればtrue</returns>
        public bool IsPlayDirectionForward()
        {
            return (m_Sprite.PlayDirection == SsAnimePlayDirection.Forward ? true : false);
        }

        /// <summary>
        /// 開始フレーム取得
        /// </summary>
        /// <returns>開始フレーム</returns>
        public float GetStartFrame()
        {
            return m_Sprite.StartFrame;
        }

        /// <summary>
        /// 開始フレーム設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="fStartFrame">開始フレーム</param>
        public void SetStartFrame(float fStartFrame)
        {
            m_Sprite.StartFrame = fStartFrame;
        }

        /// <summary>
        /// 終了フレーム取得
        /// </summary>
        /// <returns>終了フレーム</returns>
        public float GetEndFrame()
        {
            return m_Sprite.EndFrame;
        }

        /// <summary>
        /// 終了フレーム設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="fEndFrame">終了フレーム</param>
        public void SetEndFrame(float fEndFrame)
        {
            m_Sprite.EndFrame = fEndFrame;
        }

        /// <summary>
        /// 再生開始と終了フレーム設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="fStartFrame">開始フレーム</param>
        /// <param name="fEndFrame">終了フレーム</param>
        public void SetStartEndFrame(float fStartFrame, float fEndFrame)
        {
            // Both frames are truncated toward zero before being passed on: 2.9 becomes 2 and -0.5
            // becomes 0.
            m_Sprite.SetStartEndFrame((int)fStartFrame, (int)fEndFrame);
        }

        /// <summary>
        /// フレーム取得
        /// </summary>
        /// <returns>フレーム</returns>
        public float GetFrame()
        {
            return m_Sprite.AnimFrame;
        }

        /// <summary>
        /// フレーム設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="fFrame">フレーム</param>
        public void SetFrame(float fFrame)
        {
            m_Sprite.AnimFrame = fFrame;
        }

        /// <summary>
        /// フレーム情報リセット
        /// </summary>
        /// <returns>なし</returns>
        public void ResetFrame()
        {
            m_Sprite.ResetAnimationStatus();
        }

        /// <summary>
        /// フレーム進行速度の取得
        /// </summary>
		/// <returns>フレーム進行速度</returns>
		public float GetSpeed()
		{
			return(m_Sprite.Speed);
		}
		
		/// <summary>
		/// フレーム進行速度の設定
		/// </summary>
		/// <param name="fSpeed">フレーム進行速度</param>
		public void SetSpeed( float fSpeed )
		{
			m_Sprite.Speed = fSpeed;
		}
		
        /// <summary>
        /// フレーム進行方向初期値の設定
        /// </summary>
        /// <param name="iValue">フレーム進行方向初期値</param>
        public void SetPrevStepSign(int iValue)
        {
			// This writes the sprite's _prevStepSign field directly, with no check on the value.
			m_Sprite._prevStepSign = iValue;
        }

        /// <summary>
        /// サブアニメーション追加
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="subAnimation">サブアニメーション</param>
        public void AddSubAnimation(SsSubAnimeController subAnimation)
        {
            // The controller is appended to the sprite's list; duplicates are not filtered here.
            m_Sprite.subAnimations.Add(subAnimation);
        }

        /// <summary>
        /// 全体の当たり判定をとる
        /// </summary>
        /// <returns>true：含まれている、false：含まれていない</returns>
        /// <param name="vPoint">タッチ座標群</param>
        public bool IsContainsPoint(Vector2 vPoint)
        {
            // The 2D point is passed on with z set to 0.
            return m_Sprite.ContainsPoint(new Vector3(vPoint.x, vPoint.y, 0.0f), true);
        }

        /// <summary>
        /// 個別のパーツの当たり判定をとる
        /// </summary>
        /// <returns>true：含まれている、false：含まれていない</returns>
        /// <param name="iIndex">パーツのインデックス</param>
        /// <param name="vPoint">タッチ座標群</param>
        public bool IsContainsPoint(int iIndex, Vector2 vPoint)
        {
            // Point-in-quad test against the part's four local-space mesh vertices, so vPoint must
            // be given in the mesh's local coordinates. An out-of-range index gives false.
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return false;
            }

            Vector3[] av3Plane = new Vector3[4];
            Vector3[] av3AllPlane = m_Mesh.vertices;
            int	i;
			for( i = 0; i < 4; ++i )
			{
				av3Plane[i] = av3AllPlane[iIndex * 4 + i];
			}
			
            // These are vectors from the touch point to each corner. The z of the cross product of
            // two successive vectors is negative when the second lies clockwise of the first, seen
            // down the z axis.
            Vector3		v3TouchPoint	= new Vector3(vPoint.x, vPoint.y, 0.0f);
			Vector3[]	av3Distance		= new Vector3[4];
			for( i = 0; i < 4; ++i )
			{
				av3Distance[i] = av3Plane[i] - v3TouchPoint;
			}

            // The point counts as inside only if every turn is clockwise or zero. That holds for a
            // convex quad whose corners run clockwise, and a point on an edge counts too. With
            // corners (-1,1),(1,1),(1,-1),(-1,-1), the point (0,0) gives z = (-1)(1)-(1)(1) = -2
            // for all four pairs, so true. The point (2,0) gives z = 2 for the pair
            // (-1,1),(-1,-1), so false.
            float fCross01 = Vector3.Cross(av3Distance[0], av3Distance[1]).z;
            if (fCross01 <= 0.0f)
            {
                float fCross02 = Vector3.Cross(av3Distance[1], av3Distance[2]).z;
                if (fCross02 <= 0.0f)
                {
                    float fCross03 = Vector3.Cross(av3Distance[2], av3Distance[3]).z;
                    if (fCross03 <= 0.0f)
                    {
                        float fCross04 = Vector3.Cross(av3Distance[3], av3Distance[0]).z;
                        if (fCross04 <= 0.0f)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// 個々のパーツのカラーを取得
        /// </summary>
        /// <returns>カラー</returns>
        /// <param name="iIndex">パーツ番号</param>
        public Color GetColor(int iIndex)
        {
            // Out-of-range indices, and parts beyond the mesh color array, read as white. A drawn
            // part returns the color of its first vertex, at iIndex times four.
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return Color.white;
            }

            Color[] aGetColor = m_Mesh.colors;
            int iGetIndex = iIndex * 4;
            if (iGetIndex >= aGetColor.Length)
            {
                return Color.white;
            }

            if (m_aPart[iIndex].IsNullPart())
            {
                //----------------------------------------------------------------
                //! ヌルパーツは表示がないが子供に影響を受けるので情報を取得して返す
                //----------------------------------------------------------------

                Color setColor = Color.white;
                // Walks from this part up its parents. ParentId is a sprite part number and
                // m_aPart[i] wraps sprite part i+1, so ParentId minus one is the array index; a
                // ParentId of 0 or less ends the walk. RGB is read from the mesh if any part on
                // the path has a color blend key, alpha if any has transparency; the other
                // channels stay white. Example: m_aPart[4] with ParentId 2 checks m_aPart[4], then
                // m_aPart[1], then that part's parent.
                int iLoop = iIndex;

                bool bRGB = false;
                bool bAlpha = false;
                while (iLoop > -1)
                {
                    if (m_aPart[iLoop].HasColorBlendKey())
                    {
                        bRGB = true;
                    }
                    if (m_aPart[iLoop].HasTransparency())
                    {
                        bAlpha = true;
                    }
                    iLoop = m_aPart[iLoop].GetParentID() - 1;
                }
                if (bRGB)
                {
                    setColor.r = aGetColor[iGetIndex].r;
                    setColor.g = aGetColor[iGetIndex].g;
                    setColor.b = aGetColor[iGetIndex].b;
                }
                if (bAlpha)
                {
                    setColor.a = aGetColor[iGetIndex].a;
                }

                return setColor;
            }

            return aGetColor[iGetIndex];
        }

        /// <summary>
        /// 個々のパーツのカラーを設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="iIndex">パーツ番号</param>
        /// <param name="color">設定するカラー</param>
        public void SetColor(int iIndex, Color color)
        {
            // Null parts and out-of-range indices are ignored. The color is only stored in the
            // part with setColor as its writer. The part's next update multiplies its four vertex
            // colors and uv2 alphas by it, and because the writer stays set, every later update
            // applies it again.
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return;
            }

            if (m_aPart[iIndex].IsNullPart())
            {
                return;
            }

            m_aPart[iIndex].SetColor(color, setColor);
        }

        /// <summary>
        /// 全てのパーツのカラーを設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="color">設定するカラー</param>
        public void SetColor(Color color)
        {
            // This calls SetColor for every index, so null parts are skipped there.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                this.SetColor(i, color);
            }
        }

        /// <summary>
        /// カラー値を上書きする（内部の色同士で演算せずに直接上書きする）
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="color">設定するカラー</param>
        public void SetOverWriteColor(Color color)
        {
            // Works like SetColor on every drawn part, but also marks the part to overwrite. Its
            // updates then write the color, and its alpha into uv2, as given instead of
            // multiplying.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                if (m_aPart[i].IsNullPart())
                {
                    continue;
                }

                m_aPart[i].SetOverWriteColor(color, setColor);
            }
        }

        /// <summary>
        /// 全パーツのカラー情報を初期化する
        /// </summary>
        /// <returns>なし</returns>
        public void ResetColor()
        {
            // Writes each drawn part's saved color straight into its vertices now, as an
            // overwrite. The saved color is what the first vertex held before the part's last
            // color update, or white before any update. Parts never given a color have no writer
            // and are left alone. The stored color and writer stay, so the next update applies the
            // stored color again.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                if (m_aPart[i].IsNullPart())
                {
                    continue;
                }

                m_aPart[i].ResetColor();
            }
        }

        /// <summary>
        /// 全パーツのカラー情報を初期化する
        /// </summary>
        /// <param name="color">初期化するカラー</param>
        /// <returns>なし</returns>
        public void ResetColor(Color color)
        {
            // Works like ResetColor(), but writes the given color to every drawn part that has a
            // color writer.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                if (m_aPart[i].IsNullPart())
                {
                    continue;
                }

                m_aPart[i].ResetColor(color);
            }
        }

        /// <summary>
        /// 個々のパーツのブレンド情報を取得
        /// </summary>
        /// <returns>ブレンド情報</returns>
        /// <param name="iIndex">パーツ番号</param>
        public SBlendColor GetBlendColor(int iIndex)
        {
            // Starts from white with texture alpha 1, which is returned for an out-of-range index
            // or a part beyond the mesh colors. Otherwise the first vertex's color and its uv2 y
            // are read; null parts are not filtered here.
            SBlendColor result = default(SBlendColor);
			
			result.color			= Color.white;
			result.fTextureAlpha	= 1.0f;
			
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return result;
            }

            Color[]		aGetColor	= m_Mesh.colors;
            Vector2[]	avGetAlpha	= m_Mesh.uv2;
            int			iGetIndex	= iIndex * 4;
			
            if (iGetIndex >= aGetColor.Length)
            {
                return result;
            }

			result.color			= aGetColor[iGetIndex];
			result.fTextureAlpha	= avGetAlpha[iGetIndex][1];
			
			return	(result);
        }

        /// <summary>
        /// 個々のパーツのブレンド情報を設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="iIndex">パーツ番号</param>
        /// <param name="color">ブレンド情報</param>
        public void SetBlendColor(int iIndex, SBlendColor color)
        {
            // Stores the blend in the part with setBlendColor as its writer, and the part's next
            // update overwrites its four vertex colors and uv2 alphas with it. An update applies
            // at most one of color, blend and alpha, with color first. So a blend has no effect on
            // a part whose color writer is set.
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return;
            }

            if (m_aPart[iIndex].IsNullPart())
            {
                return;
            }

            m_aPart[iIndex].SetBlendColor(color, setBlendColor);
        }

        /// <summary>
        /// 個々のパーツのブレンド情報を設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="color">ブレンド情報</param>
        public void SetBlendColor(SBlendColor color)
        {
            // This calls SetBlendColor for every index, so null parts are skipped there.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                this.SetBlendColor(i, color);
            }
        }

        /// <summary>
        /// 全パーツのブレンド情報を初期化する
        /// </summary>
        /// <returns>なし</returns>
        public void ResetBlendColor()
        {
            // Writes each drawn part's blend value from before its last blend update back now.
            // Parts without a blend writer are skipped inside Part.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                if (m_aPart[i].IsNullPart())
                {
                    continue;
                }

                m_aPart[i].ResetBlendColor();
            }
        }

        /// <summary>
        /// 全パーツのブレンド情報を初期化する
        /// </summary>
        /// <param name="color">初期化するブレンド情報</param>
        /// <returns>なし</returns>
        public void ResetBlendColor(SBlendColor color)
        {
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                if (m_aPart[i].IsNullPart())
                {
                    continue;
                }

                m_aPart[i].ResetBlendColor(color);
            }
        }

        /// <summary>
        /// テクスチャの透明度設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="iIndex">パーツ番号</param>
        /// <param name="fAlpha">テクスチャの透明度</param>
        public void SetTextureAlpha(int iIndex, float fAlpha)
        {
            // Stores the alpha in the part with setTextureAlpha as its writer. Updates apply it
            // only when the part has neither a color writer nor a blend writer set.
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return;
            }

            if (m_aPart[iIndex].IsNullPart())
            {
                return;
            }

            m_aPart[iIndex].SetTextureAlpha(fAlpha, setTextureAlpha);
        }

        /// <summary>
        /// 全てパーツのテクスチャの透明度設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="fAlpha">テクスチャの透明度</param>
        public void SetTextureAlpha(float fAlpha)
        {
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                this.SetTextureAlpha(i, fAlpha);
            }
        }

        /// <summary>
        /// テクスチャの透明度初期化
        /// </summary>
        /// <returns>なし</returns>
        public void ResetTextureAlpha()
        {
            // Writes back each drawn part's texture alpha from before its last alpha update. The
            // saved value stays 0 until an update has captured one.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                if (m_aPart[i].IsNullPart())
                {
                    continue;
                }

                m_aPart[i].ResetTextureAlpha();
            }
        }

        /// <summary>
        /// 個々のパーツのユーザーフラグを取得
        /// </summary>
        /// <returns>ユーザーフラグ</returns>
        /// <param name="iIndex">パーツ番号</param>
        public int GetUserFlag(int iIndex)
        {
            // The flag comes from numeric user-data keys the part receives; an out-of-range index
            // reads as 0.
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return 0;
            }

            return m_aPart[iIndex].GetUserFlag();
        }

        /// <summary>
        /// 全てのパーツの初期化
        /// </summary>
        /// <returns>なし</returns>
        public void ResetUserFlag()
        {
            // Clears every part's flag to 0, null parts included; a later numeric key sets it
            // again.
            int iCount = m_aPart.Length;
            for (int i = 0; i < iCount; ++i)
            {
                m_aPart[i].ResetUserFlag();
            }
        }

        /// <summary>
        /// 個々のパーツの初期化
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="iIndex">パーツ番号</param>
        public void ResetUserFlag(int iIndex)
        {
            if (iIndex < 0 || iIndex >= m_aPart.Length)
            {
                return;
            }

            m_aPart[iIndex].ResetUserFlag();
        }

        /// <summary>
        /// 水平フリップを設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="bFlip">反転させる場合はtrue、させない場合はfalse</param>
        public void SetHFlip(bool bFlip)
        {
            m_Sprite.hFlip = bFlip;
        }

        /// <summary>
        /// 水平フリップの判定
        /// </summary>
        /// <returns>反転している場合はtrue、反転していない場合はfalse</returns>
        public bool IsHFlip()
        {
            return m_Sprite.hFlip;
        }

        /// <summary>
        /// 垂直フリップを設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="bFlip">反転させる場合はtrue、させない場合はfalse</param>
        public void SetVFlip(bool bFlip)
        {
            m_Sprite.vFlip = bFlip;
        }

        /// <summary>
        /// 垂直フリップの判定
        /// </summary>
        /// <returns>反転している場合はtrue、反転していない場合はfalse</returns>
        public bool IsVFlip()
        {
            return m_Sprite.vFlip;
        }

        /// <summary>
        /// パーツ数の取得
        /// </summary>
        /// <returns>パーツの数</returns>
        public int GetNumPart()
        {
            // The sprite's first part is not counted.
            return m_aPart.Length;
        }

        /// <summary>
        /// パーツのトランスフォーム取得
        /// </summary>
        /// <returns>パーツのトランスフォーム、範囲を超えるとnull</returns>
        /// <param name="iIndex">パーツのインデックス</param>
        public Transform GetPartTransform(int iIndex)
        {
            // Only the upper bound is checked, so iIndex must not be negative.
            if (iIndex >= m_aPart.Length)
            {
                return null;
            }

            return m_aPart[iIndex].GetTransform();
        }

        /// <summary>
        /// パーツのトランスフォーム検索
        /// </summary>
        /// <returns>パーツのトランスフォーム、探すパーツが無い場合はnull</returns>
        /// <param name="name">パーツ名称</param>
        public Transform GetPartTransform(string name)
        {
            // Matches the exact game object name and returns the first hit in part order; a later
            // part with the same name can't be reached by name.
            foreach (Part part in m_aPart)
            {
                Transform transform = part.GetTransform();
                if (transform.gameObject.name == name)
                {
                    return transform;
                }
            }

            return null;
        }

        /// <summary>
        /// パーツのゲームオブジェクト取得
        /// </summary>
        /// <returns>ゲームオブジェクト</returns>
        /// <param name="iIndex">パーツのインデックス</param>
        public GameObject GetPartGameObject(int iIndex)
        {
            // Only the upper bound is checked, so iIndex must not be negative.
            if (iIndex >= m_aPart.Length)
            {
                return null;
            }

            return m_aPart[iIndex].GetGameObject();
        }

        /// <summary>
        /// パーツの優先度取得
        /// </summary>
        /// <returns>パーツの優先度</returns>
        /// <param name="iIndex">パーツのインデックス</param>
        public int GetPartPriority(int iIndex)
        {
            // There is no bounds check, so iIndex must lie between 0 and GetNumPart() minus one.
            return m_aPart[iIndex].GetPriority();
        }

        /// <summary>
        /// パーツの表示設定
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="iIndex">パーツのインデックス</param>
        /// <param name="bFlag">true：表示する、false：表示しない</param>
        public void ShowPart(int iIndex, bool bFlag)
        {
            // Only the upper bound is checked, so iIndex must not be negative. Parts call this
            // from their behaviour's enable and disable callbacks.
            if (iIndex >= m_aPart.Length)
            {
                return;
            }

            if (bFlag)
            {
                // Builds the part's quad as two triangles over its vertex block at iIndex times
                // four. For index 2 that gives 8,9,10 and 10,11,8. They go into the submesh given
                // by the part's place in priority order.
                int index = iIndex * 4;
                int[] ai = {
					index, index + 1, index + 2,
					index + 2, index + 3, index
				};
                m_Mesh.SetTriangles(ai, m_aPart[iIndex].GetTriangleIndex());
            }
            else
            {
                m_Mesh.SetTriangles(null, m_aPart[iIndex].GetTriangleIndex());
            }

            // Bounds are recomputed so the renderer bounds read by GetBounds() follow the shown
            // parts.
            m_Mesh.RecalculateBounds();
            m_Mesh.RecalculateNormals();
        }

        /// <summary>
        /// マテリアルの取得
        /// </summary>
        /// <returns>マテリアル、見つからなければnull</returns>
        /// <param name="iIndex">パーツのインデックス</param>
        public Material GetMaterial(int iIndex)
        {
            // Only the upper bound is checked, so iIndex must not be negative.
            if (iIndex >= m_aPart.Length)
            {
                return null;
            }

            // The material is picked by the part's submesh index, its place in priority order, not
            // by its part index.
            return m_MeshRenderer.sharedMaterials[m_aPart[iIndex].GetTriangleIndex()];
        }

        /// <summary>
        /// 強制アップデート
        /// </summary>
        /// <returns>なし</returns>
        public void ForceUpdate()
        {
            // Updates the sprite, then runs each part's update now instead of waiting for its
            // behaviour. Depth and any stored color, blend or alpha reach the mesh after the
            // sprite's own update.
            m_Sprite.UpdateAlways();

            foreach (Part part in m_aPart)
            {
                part.ForceUpdate();
            }
        }

        /// <summary>
        /// オブジェクトの表示
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="bFlag">true：表示する、false：表示しない</param>
        public void Show(bool bFlag)
        {
            // Toggling each part's behaviour fires its enable or disable callback, which shows or
            // hides the triangles of Normal visible parts through ShowPart.
            m_Sprite.enabled = bFlag;
            m_GameObject.GetComponent<MeshRenderer>().enabled = bFlag;
            foreach (Part part in m_aPart)
            {
                part.Enable(bFlag);
            }
        }

        /// <summary>
        /// Sprite表示
        /// </summary>
        /// <returns>なし</returns>
        /// <param name="bFlag">true：表示する、false：表示しない</param>
        public void EnableSprite(bool bFlag)
        {
            // Only the sprite component is toggled; the renderer and the part behaviours keep
            // their state.
            m_Sprite.enabled = bFlag;
        }

        private void initParts()
        {
            // Sprite part 0 gets no Part, so m_aPart[i] wraps sprite part i+1, and the sprite must
            // have at least one part. A sorted copy orders parts by priority, ties by index, and
            // each part takes its sorted position as its submesh index. Example: priorities 5, 1,
            // 5 sort to parts 1, 0, 2, giving parts 0, 1 and 2 submeshes 1, 0 and 2.
            SsPart[] aPart = m_Sprite.GetParts();
            int iCount = aPart.Length;

            m_aPart = new Part[iCount - 1];
            Part[] aSortPart = new Part[iCount - 1];
            for (int i = 1; i < iCount; ++i)
            {
                // Each part gets its own index, which picks its vertex block, and ShowPart as its
                // visibility callback.
                m_aPart[i - 1] = new Part(aPart[i], i - 1, this.ShowPart);
                aSortPart[i - 1] = m_aPart[i - 1];
            }
            Array.Sort(aSortPart);
            for (int i = 0; i < iCount - 1; ++i)
            {
                aSortPart[i].SetTriangleIndex(i);
            }
        }

        private Color setColor(int iIndex, Color color, bool bMulti)
        {
            // Mesh colors and uv2 are returned as copies, so both are copied into the scratch
            // arrays, changed and assigned back; the assignment is what updates the mesh. With
            // bMulti, each of the four colors is multiplied by color and uv2 y by color.a:
            // (1,0.5,1,1) times (0.5,1,1,0.8) gives (0.5,0.5,1,0.8), and uv2 y 1 becomes 0.8.
            // Otherwise both are overwritten.
            m_Mesh.colors.CopyTo(m_aColor, 0);
            m_Mesh.uv2.CopyTo(m_avTextureAlpha, 0);
            int iSetIndex = iIndex * 4;

            Color before = m_aColor[iSetIndex];

            for (int i = 0; i < 4; ++i)
            {
                if (bMulti)
                {
                    m_aColor[i + iSetIndex] = m_aColor[i + iSetIndex] * color;
                    m_avTextureAlpha[i + iSetIndex][1] *= color.a;
                }
                else
                {
                    m_aColor[i + iSetIndex] = color;
                    m_avTextureAlpha[i + iSetIndex][1] = color.a;
                }
            }

            m_Mesh.colors = m_aColor;
            m_Mesh.uv2 = m_avTextureAlpha;

            return before;
        }

        private SBlendColor setBlendColor(int iIndex, SBlendColor color)
        {
            // Uses the same copy-and-assign as setColor, but always overwrites color and uv2 y
            // with the blend value. It returns both as the first vertex held them before the
            // write.
            m_Mesh.colors.CopyTo(m_aColor, 0);
            m_Mesh.uv2.CopyTo(m_avTextureAlpha, 0);
            int iSetIndex = iIndex * 4;

            SBlendColor	before = default(SBlendColor);
			
			before.color			= m_aColor[iSetIndex];
			before.fTextureAlpha	= m_avTextureAlpha[iSetIndex][1];
			
            for (int i = 0; i < 4; ++i)
            {
                m_aColor[i + iSetIndex] = color.color;
                m_avTextureAlpha[i + iSetIndex][1] = color.fTextureAlpha;
            }

            m_Mesh.colors = m_aColor;
            m_Mesh.uv2 = m_avTextureAlpha;
			
            return before;
        }

        private float setTextureAlpha(int iIndex, float fAlpha)
        {
            // Only uv2 is copied and assigned back, and vertex colors are untouched. It returns
            // the first vertex's uv2 y from before the write.
            m_Mesh.uv2.CopyTo(m_avTextureAlpha, 0);
            int iSetIndex = iIndex * 4;

			float	before = m_avTextureAlpha[iSetIndex][1];

            for (int i = 0; i < 4; ++i)
            {
                m_avTextureAlpha[i + iSetIndex][1] = fAlpha;
            }

            m_Mesh.uv2 = m_avTextureAlpha;

            return before;
        }
		
		
		
        /// <summary>
        /// Wraps one sprite part. It creates the part's transform and attaches a BehaviourObj whose
        /// update, enable and disable callbacks drive the part. It holds the stored color, blend or
        /// alpha together with the Obj writer that applies it.
        /// </summary>
        class Part : IComparable<Part>
        {
            public Part(SsPart part, int iIndex, Action<int, bool> callback)
            {
                m_Part = part;
                m_Trans = m_Part.CreateTransform();
                // The starting z becomes the base that update adds priority depth to.
                m_fDefaultZ = m_Trans.localPosition.z;
                m_iIndex = iIndex;
                // The mesh index starts equal to the part index; initParts replaces it once all
                // parts are sorted.
                m_iMeshIndex = m_iIndex;
                m_Behaviour = GetGameObject().AddComponent<BehaviourObj>();
                m_Behaviour.SetCallback(BehaviourObj.ECallbackType.UPDATE, this.update);
                m_Behaviour.SetCallback(BehaviourObj.ECallbackType.ON_ENABLE, this.onEnable);
                m_Behaviour.SetCallback(BehaviourObj.ECallbackType.ON_DISABLE, this.onDisable);

                m_Callback = callback;

                m_ColorCallback = null;
                m_bOverWriteColor = false;
                m_BlendColor = null;
                m_BlendColorCallback = null;
                m_fTextureAlpha = 1.0f;
                m_TextureAlphaCallback = null;

                m_iUserFlag = 0;

                // Numeric user-data keys on this part set its user flag.
                m_Part.OnUserDataKey += this.userData;
            }

            /// <summary>
            /// Lower priority sorts first, and equal priorities fall back to part order, so ties
            /// always sort the same way.
            /// </summary>
            public int CompareTo(Part other)
            {
                int iPriority = this.GetPriority();
                int iOther = other.GetPriority();

                if (iPriority == iOther)
                {
                    return m_iIndex.CompareTo(other.m_iIndex);
                }

                return iPriority.CompareTo(iOther);
            }

            public Transform GetTransform()
            {
                return m_Trans;
            }

            public GameObject GetGameObject()
            {
                return m_Trans.gameObject;
            }

            public int GetPriority()
            {
                return m_Part._priority;
            }

            public int GetTriangleIndex()
            {
                return m_iMeshIndex;
            }

            public void SetTriangleIndex(int iIndex)
            {
                m_iMeshIndex = iIndex;
            }

            public bool IsNullPart()
            {
                return (m_Part._res.Type == SsPartType.Null ? true : false);
            }

            public bool HasColorBlendKey()
            {
                return m_Part._res.HasColorBlendKey();
            }

            public bool HasTransparency()
            {
                return m_Part._res.HasTrancparency;
            }

            public int GetParentID()
            {
                return m_Part._res.ParentId;
            }

            public void SetColor(Color color, SetColorCallback colorCallback)
            {
                // These setters only store values; nothing is written to the mesh until update
                // runs.
                m_Color = color;
                m_ColorCallback = colorCallback;
            }

            public void SetOverWriteColor(Color color, SetColorCallback colorCallback)
            {
                m_Color = color;
                m_ColorCallback = colorCallback;
                m_bOverWriteColor = true;
            }

            public void ResetColor()
            {
                this.ResetColor(m_DefaultColor);
            }

            public void ResetColor(Color color)
            {
                // Without a writer, no color was ever stored, so there is nothing to write back.
                if (m_ColorCallback != null)
                {
                    m_ColorCallback(m_iIndex, color, false);
                }
            }

            public void SetBlendColor(SBlendColor color, SetBlendColorCallback colorCallback)
            {
                m_BlendColor = color;
                m_BlendColorCallback = colorCallback;
            }

            public void ResetBlendColor()
            {
                this.ResetBlendColor(m_DefaultBlendColor);
            }

            public void ResetBlendColor(SBlendColor color)
            {
                if (m_BlendColorCallback != null)
                {
                    m_BlendColorCallback(m_iIndex, color);
                }
            }

            public void SetTextureAlpha(float fAlpha, SetTextureAlphaCallback alphaCallback)
            {
                m_fTextureAlpha = fAlpha;
                m_TextureAlphaCallback = alphaCallback;
            }

            public void ResetTextureAlpha()
            {
                this.ResetTextureAlpha(m_fDefaultTextureAlpha);
            }

            public void ResetTextureAlpha(float fAlpha)
            {
                if (m_TextureAlphaCallback != null)
                {
                    m_TextureAlphaCallback(m_iIndex, fAlpha);
                }
            }

            public int GetUserFlag()
            {
                return m_iUserFlag;
            }

            public void ResetUserFlag()
            {
                m_iUserFlag = 0;
            }

            public void CleanUp()
            {
                // The behaviour is destroyed at the end of the frame and gets OnDisable then, so its
                // disable callback is cleared with m_Callback. The shared-mesh callbacks in this
                // part are not cleared here.
                m_Behaviour.SetCallback(BehaviourObj.ECallbackType.ON_DISABLE, null);
                UnityEngine.Object.Destroy(m_Behaviour);
                m_Callback = null;
            }

            public void Enable(bool bEnable)
            {
                m_Behaviour.enabled = bEnable;
            }

            public void ForceUpdate()
            {
                update();
            }

            private void update()
            {
                Vector3 v3 = m_Trans.localPosition;
                // Depth is rebuilt on each update from the saved z plus priority times
                // Define.ObjectSpace. With a starting z of 0 and priority 3, the part sits at
                // three times that spacing, and a priority change moves it on the next update.
                v3.z = m_fDefaultZ + this.GetPriority() * Define.ObjectSpace;
                m_Trans.localPosition = v3;

                // Color, blend and alpha are exclusive per update, checked in that order. The
                // value each writer returns, read before writing, becomes the default the Reset
                // calls use. Color multiplies unless the overwrite flag is set.
                if (m_ColorCallback != null)
                {
                    m_DefaultColor = m_ColorCallback(m_iIndex, m_Color, (m_bOverWriteColor ? false : true));
                }
                else if (m_BlendColorCallback != null)
                {
                    // m_BlendColor has a value here because SetBlendColor sets it together with
                    // the writer.
                    m_DefaultBlendColor = m_BlendColorCallback(m_iIndex, m_BlendColor.Value);
                }
                else if (m_TextureAlphaCallback != null)
                {
                    m_fDefaultTextureAlpha = m_TextureAlphaCallback(m_iIndex, m_fTextureAlpha);
                }
            }

            private void onEnable()
            {
                // Only Normal parts marked visible change their triangles on enable or disable.
                if (m_Part._res.Type == SsPartType.Normal && m_Part._visible)
                {
                    m_Callback(m_iIndex, true);
                }
            }

            private void onDisable()
            {
                if (m_Part._res.Type == SsPartType.Normal && m_Part._visible)
                {
                    m_Callback(m_iIndex, false);
                }
            }

            private void userData(SsPart part, SsAttrValueInterface value)
            {
                // Non-numeric user data and other value types leave the flag as it was.
                SsUserDataKeyValue dataValue = value as SsUserDataKeyValue;
                if (dataValue == null)
                {
                    return;
                }

                if (dataValue.IsNum)
                {
                    m_iUserFlag = dataValue.Num;
                }
            }

            private SsPart m_Part;
            private Transform m_Trans;

            private BehaviourObj m_Behaviour;
            /// <summary>
            /// Holds ShowPart of the owning Obj; CleanUp sets it to null.
            /// </summary>
            private Action<int, bool> m_Callback;

            private int m_iIndex;
            /// <summary>
            /// This is the submesh index from priority order, while m_iIndex picks the vertex
            /// block.
            /// </summary>
            private int m_iMeshIndex;
            private float m_fDefaultZ;
            private SetColorCallback m_ColorCallback;
            private SetBlendColorCallback m_BlendColorCallback;
            private SetTextureAlphaCallback m_TextureAlphaCallback;

            private Color m_Color;
            /// <summary>
            /// The defaults hold the values update last replaced, and the Reset calls write them
            /// back.
            /// </summary>
            private Color m_DefaultColor = Color.white;
            private bool m_bOverWriteColor;
			private SBlendColor?	m_BlendColor;
			private SBlendColor		m_DefaultBlendColor;
			private float			m_fTextureAlpha;
			private float			m_fDefaultTextureAlpha;

            private int m_iUserFlag;
        }

        private GameObject m_GameObject;
        private SsSprite m_Sprite;
        /// <summary>
        /// Index i wraps sprite part i+1; initParts rebuilds the array.
        /// </summary>
        private Part[] m_aPart;
        private Mesh m_Mesh;
        private MeshRenderer m_MeshRenderer;

        /// <summary>
        /// Scratch copies of the mesh colors and uv2, sized from the mesh and reallocated with it;
        /// each writer call reuses them.
        /// </summary>
        private Color[] m_aColor;
        private Vector2[] m_avTextureAlpha;
    }
}

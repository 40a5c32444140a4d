/*
 * Runs a SpriteStudio animation object as an AppSystem task. When init runs, it either starts at
 * once with an object given through SetObjData, or requests a resource load whose callback builds
 * the object, applies any parent and position stored earlier, prepares per-part text slots, calls
 * start and marks the task active. Until then update and lateUpdate do nothing; once active,
 * update does the optional manual frame step and then exec, and lateUpdate calls lateExec. Most
 * protected helpers forward straight to m_Obj, so they throw if called before the object exists.
 * Text labels attached to parts are kept per part index, and each one recolours itself every
 * frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace SpriteStudio
{
	// 基底クラス(UnityEngine.ObjectはConstructor禁止のため、PowerTaskから派生したクラスはnewによるインスタンス化を禁止).
	public abstract class Task : AppSystem.Task, IParentObject
	{
		/// <summary>
		/// LOAD lasts until an Obj exists and start has run; ACTIVE gates IsActive, exec and
		/// lateExec.
		/// </summary>
		private enum EStep
		{
			LOAD,
			ACTIVE,
		}

		private Obj m_Obj = null;
		private EStep m_Step = EStep.LOAD;
		private GameObject m_ParentGameObj = null;
		/// <summary>
		/// Nullable so that "no position given" differs from zero. It holds a position set before
		/// the Obj exists, or the relative position used when parenting, and loadSuccess reads it.
		/// </summary>
		private Vector3? m_vPosition = null;
		/// <summary>
		/// One list per part index; a slot stays null until a text is entered for that part. The
		/// whole array is rebuilt with empty slots whenever the Obj is set or the animation is
		/// replaced.
		/// </summary>
		private List<Text>[] m_aTextList = null;

		/// <summary>
		/// When true, frameUpdate advances the frame by one per update instead of the Obj playing
		/// at its own speed.
		/// </summary>
		private bool m_bUpdateFrame = false;

		protected Task()
		{
		}

		//==============================================================
		// 呼び出し元へ公開する関数
		//==============================================================
		// 親オブジェクトのSet.
		public void SetParentGameObject(GameObject parentGameObj)
		{
			m_ParentGameObj = parentGameObj;
			// Clearing the position makes loadSuccess use plain parenting rather than a relative
			// position left over from an earlier call.
			m_vPosition = null;

			// With an Obj already present, the parent applies at once; otherwise loadSuccess
			// applies it after loading.
			if(m_Obj != null)
			{
				m_Obj.SetParentGameObject(m_ParentGameObj);
			}
		}

		public void SetParentGameObject(GameObject parentGameObj, Vector3 vPosition)
		{
			m_ParentGameObj = parentGameObj;
			m_vPosition = vPosition;

			if(m_Obj != null)
			{
				m_Obj.SetParentGameObject(m_ParentGameObj, (Vector3)m_vPosition);
			}
		}
		
		// OBJのSet.
		public void SetObjData(Obj obj)
		{
			// An Obj given here makes init skip loading and go straight to start.
			m_Obj = obj;

			// The text array is sized from this Obj's part count, so any earlier text entries are
			// no longer tracked.
			createTextInterface();
		}

		// Taskのアクティブチェック.
		public virtual bool IsActive()
		{
			// True only after start has run, whether that came from init or from loadSuccess.
			return m_Step == EStep.ACTIVE;
		}

		//==============================================================
		// 継承先から呼び出す関数
		//==============================================================
		// Get GameObject.
		protected GameObject getGameObject()
		{
			if(m_Obj == null)
			{
				return null;
			}
			return m_Obj.GetGameObject();
		}

		// アニメーションの再生.
		protected void play()
		{
			m_Obj.Play();
		}

		// アニメーションの停止.
		protected void pause()
		{
			m_Obj.Pause();
		}

		// Animationの入れ替え.
		protected void replaceAnimation(SsAnimation animation)
		{
			// Every label is revoked before the swap, because the new animation may have a
			// different part count and the array is rebuilt afterwards.
			for(int i=0, max=m_aTextList.Length; i<max; i++)
			{
				if(m_aTextList[i] == null)
				{
					continue;
				}
				for(int j=0, jmax=m_aTextList[i].Count; j<jmax; j++)
				{
					m_aTextList[i][j].Revocation();
				}
			}

			m_Obj.ReplaceAnimation(animation);

			createTextInterface();
		}

		// ループ設定.
		protected void setLoop(bool bLoop)
		{
			m_Obj.SetLoop(bLoop);
		}
		
		// ループフラグの取得.
		protected bool isLoop()
		{
			return m_Obj.IsLoop();
		}
		
		// 再生回数の設定.
		protected void setPlayCount(int iCount)
		{
			m_Obj.SetPlayCount(iCount);
		}
		
		// 再生中かどうか.
		protected bool isPlaying()
		{
			return m_Obj.IsPlaying();
		}

		// 前進再生？.
		protected void setPlayDirectionForward()
		{
			m_Obj.SetPlayDirectionForward();
		}

		// 後進再生？.
		protected void setPlayDirectionReverse()
		{
			m_Obj.SetPlayDirectionReverse();
		}

		// 再生開始フレーム取得.
		protected float getStartFrame()
		{
			return m_Obj.GetStartFrame();
		}
		
		// 再生開始フレーム設定.
		protected void setStartFrame(float fStartFrame)
		{
			m_Obj.SetStartFrame(fStartFrame);
		}
		
		// 再生終了フレーム取得.
		protected float getEndFrame()
		{
			return m_Obj.GetEndFrame();
		}
		
		// 再生終了フレーム設定.
		protected void setEndFrame(float fEndFrame)
		{
			m_Obj.SetEndFrame(fEndFrame);
		}
		
		// 再生開始/終了フレーム設定.
		protected void setStartEndFrame(float fStartFrame, float fEndFrame)
		{
			m_Obj.SetStartEndFrame(fStartFrame, fEndFrame);
		}
		
		// 再生中のフレーム数を取得.
		protected float getFrame()
		{
			return m_Obj.GetFrame();
		}

		// 再生中のフレーム数を設定.
		protected void setFrame(float fFrame)
		{
			m_Obj.SetFrame(fFrame);
		}

		// フレームをリセット(生成直後の状態に戻す).
		protected void resetFrame()
		{
			m_Obj.ResetFrame();
		}
		
		// パーツのTransformを取得.
		protected Transform getPartTransform(int iIndex)
		{
			return m_Obj.GetPartTransform(iIndex);
		}
		
		// パーツのTransformを取得.
		protected Transform getPartTransform(string name)
		{
			return m_Obj.GetPartTransform(name);
		}
		
		// 任意GameObject取得.
		protected GameObject getPartGameObject(int iIndex)
		{
			return m_Obj.GetPartGameObject(iIndex);
		}
		
		// パーツ総数取得.
		protected int getNumPart()
		{
			return m_Obj.GetNumPart();
		}

		// 座標取得.
		protected Vector3 getPosition()
		{
			// Before the Obj exists this returns the stored position, or zero if none was set, so
			// position math works during loading.
			if(m_Obj == null)
			{
				if(m_vPosition != null)
				{
					return (Vector3)m_vPosition;
				}
				return Vector3.zero;
			}

			return m_Obj.GetPosition();
		}

		// 座標設定.
		protected void setPosition(Vector3 vPosition)
		{
			// Obj生成前でも設定可能.
			if(m_Obj != null)
			{
				m_Obj.SetPosition(vPosition);
			}
			else
			{
				// loadSuccess later uses this as the relative position under a parent if one was
				// set, or as the plain position otherwise.
				m_vPosition = vPosition;
			}
		}
		
		// 座標加算.
		protected void addPosition(Vector3 vAdd)
		{
			// Example before load: with (1,2,0) stored and vAdd (0,1,0), the stored position
			// becomes (1,3,0).
			Vector3 vPosition = getPosition();
			vPosition += vAdd;
			setPosition(vPosition);
		}

		// ワールド座標取得.
		protected Vector3 getWorldPosition()
		{
			return m_Obj.GetWorldPosition();
		}

		// スケール取得.
		protected Vector3 getScale()
		{
			return m_Obj.GetScale();
		}

		// スケール設定.
		protected void setScale(Vector3 vScale)
		{
			m_Obj.SetScale(vScale);
		}

		// 水平反転設定.
		protected void setHFlip(bool bFlip)
		{
			m_Obj.SetHFlip(bFlip);
		}
		
		// 水平反転フラグの取得.
		protected bool isHFlip()
		{
			return m_Obj.IsHFlip();
		}
		
		// 垂直反転設定.
		protected void setVFlip(bool bFlip)
		{
			m_Obj.SetVFlip(bFlip);
		}
		
		// 垂直反転フラグの取得.
		protected bool isVFlip()
		{
			return m_Obj.IsVFlip();
		}
		
		// 全パーツの当たり判定枠取得.
		protected Vector2[] getBounds()
		{
			return m_Obj.GetBounds();
		}

		// 指定パーツの当たり判定枠取得.
		protected Vector3[] getBounds(int iIndex)
		{
			return m_Obj.GetBounds(iIndex);
		}
		
		// 点と矩形判定(全パーツの重なった矩形と).
		protected bool isContainsPoint(Vector2 vPoint)
		{
			return m_Obj.IsContainsPoint(vPoint);
		}

		// 点と矩形判定.
		protected bool isContainsPoint(int iIndex, Vector2 vPoint)
		{
			return m_Obj.IsContainsPoint(iIndex, vPoint);
		}

		// 頂点カラー取得.
		protected Color getColor(int iIndex)
		{
			return m_Obj.GetColor(iIndex);
		}

		// 頂点カラー設定.
		protected void setColor(int iIndex, Color color)
		{
			m_Obj.SetColor(iIndex, color);
		}

		// 全頂点カラー設定.
		protected void setColor(Color color)
		{
			m_Obj.SetColor(color);
		}

		// 全頂点カラー上書き設定.
		protected void setOverWriteColor(Color color)
		{
			m_Obj.SetOverWriteColor(color);
		}

		// 全頂点カラー変更リセット.
		protected void resetColor()
		{
			m_Obj.ResetColor();
		}

		// 全頂点カラー変更リセット.
		protected void resetColor(Color color)
		{
			m_Obj.ResetColor(color);
		}

		// ブレンドカラー取得.
		protected SBlendColor getBlendColor(int iIndex)
		{
			return m_Obj.GetBlendColor(iIndex);
		}

		// ブレンドカラー設定.
		protected void setBlendColor(SBlendColor color)
		{
			m_Obj.SetBlendColor(color);
		}

		// ブレンドカラー変更リセット.
		protected void resetBlendColor()
		{
			m_Obj.ResetBlendColor();
		}

		// テクスチャ透明度変更.
		protected void setTextureAlpha(float fAlpha)
		{
			m_Obj.SetTextureAlpha(fAlpha);
		}

		// テクスチャ透明度変更リセット.
		protected void resetTextureAlpha()
		{
			m_Obj.ResetTextureAlpha();
		}

		// ユーザーフラグ取得.
		protected int getUserFlag(int iIndex)
		{
			return m_Obj.GetUserFlag( iIndex );
		}

		// ユーザーフラグ初期化.
		protected void resetUserFlag()
		{
			m_Obj.ResetUserFlag();
		}

		// ユーザーフラグ初期化.
		protected void resetUserFlag(int iIndex)
		{
			m_Obj.ResetUserFlag(iIndex);
		}

		// 強制非表示.
		protected void show(bool bFlag)
		{
			m_Obj.Show(bFlag);
		}

		// テキスト表示.
		protected void entryText(TextManager textManager, int iIndex, int iFontId)
		{
			entryText(textManager, iIndex, Vector3.zero, Vector3.one, iFontId);
		}

		// テキスト表示.
		protected void entryText(TextManager textManager, int iIndex, Vector3 vPos, Vector3 vScale, int iFontId)
		{
			// A null manager or a part index at or beyond the part count makes the call do
			// nothing.
			if(textManager == null)
			{
				return;
			}
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			
			if(m_aTextList[iIndex] == null)
			{
				m_aTextList[iIndex] = new List<Text>();
			}

			// Each call appends a new Text, so repeated calls stack labels on one part. The iNo
			// argument of the other text helpers picks a label by its order of entry.
			m_aTextList[iIndex].Add(new Text(m_Obj, iIndex, textManager.EntryText(m_Obj.GetPartGameObject(iIndex), vPos, vScale, iFontId) ) );
		}

		// テキスト削除.
		protected void revocationText(int iIndex, int iNo = 0)
		{
			// All per-label helpers share this guard: if the part index is out of range, the part
			// has no texts, or iNo is past the count, the call is skipped (getTextSize returns
			// zero).
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].Revocation();
			// Removing by reference shifts later labels down, so each later label's iNo drops by
			// one.
			m_aTextList[iIndex].Remove(m_aTextList[iIndex][iNo]);
		}

		// テキストのサイズ取得.
		protected Vector2 getTextSize(int iIndex, string text, int iNo = 0)
		{
			if(iIndex >= m_aTextList.Length)
			{
				return Vector2.zero;
			}
			if(m_aTextList[iIndex] == null)
			{
				return Vector2.zero;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return Vector2.zero;
			}

			return m_aTextList[iIndex][iNo].GetTextSize(text);
		}
		
		// テキストセット.
		protected void setText(int iIndex, string text, int iNo = 0)
		{
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].SetText(text);
		}
		
		// テキストの色変更.
		protected void setTextColor(int iIndex, Color32 color, int iNo = 0)
		{
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].SetColor(color);
		}
		
		// テキストピボットの設定.
		protected void setTextPivot(int iIndex, TextManager.InterfaceObj.EPivot pivot, int iNo = 0)
		{
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].SetPivot(pivot);
		}
		
		// テキストエフェクト.
		// effectがTextManager.InterfaceObj.EEffect.NONE以外で使用.
		protected void setTextEffect(int iIndex, TextManager.InterfaceObj.EEffect effect, Color color, Vector2 vDistance, int iNo = 0)
		{
			
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].SetEffect(effect, color, vDistance);
		}
		
		// テキスト表示エフェクトの表示非表示設定.
		protected void showText(int iIndex, bool bFlag, int iNo = 0)
		{
			
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].Show(bFlag);
		}
		
		// 全てのテキスト表示エフェクトの表示非表示設定.
		protected void showText(bool bFlag)
		{
			// Goes through showText per label, so each label's behaviour is enabled or disabled
			// along with its visibility.
			for(int i=0, max=m_aTextList.Length; i<max; i++)
			{
				if(m_aTextList[i] == null)
				{
					continue;
				}
				for(int j=0, jmax=m_aTextList[i].Count; j<jmax; j++)
				{
					showText(i, bFlag, j);
				}
			}
		}
		
		// テキスト強制更新.
		protected void textForceUpdate(int iIndex, int iNo = 0)
		{
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].ForceUpdate();
		}

		// テキストが親オブジェクトの頂点色を反映させるかどうか.
		protected void setTextAffectParentColor(int iIndex, bool bFlag, int iNo = 0)
		{
			if(iIndex >= m_aTextList.Length)
			{
				return;
			}
			if(m_aTextList[iIndex] == null)
			{
				return;
			}
			if(iNo >= m_aTextList[iIndex].Count)
			{
				return;
			}

			m_aTextList[iIndex][iNo].SetAffectParentColor(bFlag);
		}
		
		// Taskを追加.
		protected T addSpriteStudioTask<T>(T task, GameObject parentGameObject) where T : Task
		{
			task.SetParentGameObject(parentGameObject);

			return addTask(task);
		}
		
		// Taskを追加.
		protected T addSpriteStudioTask<T>(T task) where T : Task
		{
			// Uses this task's own GameObject as the parent. Before the Obj exists, getGameObject
			// returns null and the child task gets no parent.
			return addSpriteStudioTask(task, getGameObject() );
		}
		
		// 最前面に描画させたいTaskで使用する.
		protected void setTopLayer()
		{
			// Each layer preset pairs a Define layer number with a matching Z value, because depth
			// order follows the layer.
			setLayer(Define.TopLayer, Define.TopLayerPositionZ);
		}
		
		// 前面に描画させたいTaskで使用する.
		protected void setNearLayer()
		{
			setLayer(Define.NearLayer, Define.NearLayerPositionZ);
		}
		
		// 中間に描画させたいTaskで使用する.
		protected void setMidLayer()
		{
			setLayer(Define.MidLayer, Define.MidLayerPositionZ);
		}
		
		// 背景より手前に描画させたいTaskで使用する.
		protected void setFarLayer()
		{
			setLayer(Define.FarLayer, Define.FarLayerPositionZ);
		}

		// レイヤー設定.
		protected void setLayer(int iLayer, float fPositionZ)
		{
			// getGameObject returns null before the Obj exists, so the next line would throw; call
			// this from start or later.
			GameObject obj = getGameObject();
			Vector3 pos = obj.transform.localPosition;
			pos.z = fPositionZ;
			obj.transform.localPosition = pos;	// ※子に伝搬しない(NGUIのDrawCall無効に伴い、Layerに合わせて手前・奥を制御).
			obj.layer = iLayer;

			// The true argument includes inactive children, and the result also contains the
			// root's own Transform.
			Transform [] transforms = obj.GetComponentsInChildren<Transform>(true);
			foreach(Transform transform in transforms)
			{
				transform.gameObject.layer = iLayer;
			}
		}

		// パーツ表示OFF.
		protected void showPart(int iIndex, bool bFlag)
		{
			m_Obj.ShowPart(iIndex, bFlag);
		}
		
		// マテリアル取得.
		protected Material getMaterial(int iIndex)
		{
			return 	m_Obj.GetMaterial(iIndex);
		}

		// フレームを即時反映.
		protected void forceUpdate()
		{
			m_Obj.ForceUpdate();
		}

		// SsAnimation取得.
		protected SsAnimation getSsAnimation()
		{
			// Reads the animation from the SsSprite component on the Obj's GameObject.
			return getGameObject().GetComponent<SsSprite>().Animation;
		}

		// フレーム更新フラグ設定.
		protected void setUpdateFrame(bool bFlag)
		{
			m_bUpdateFrame = bFlag;

			if(m_bUpdateFrame)
			{	// ユーザーがUpdateする.
				// Speed 0 stops the Obj's own advance so that frameUpdate steps one frame per
				// update. Turning the flag off sets speed back to 1.0, replacing any earlier
				// setSpeed value.
				m_Obj.SetSpeed(0.0f);
			}
			else
			{	// SpriteStudioに任せる.
				m_Obj.SetSpeed(1.0f);
			}
		}
		
		// 再生速度取得.
		protected float getSpeed()
		{
			return m_Obj.GetSpeed();
		}

		// 再生速度設定.
		protected void setSpeed(float fSpeed)
		{
			m_Obj.SetSpeed(fSpeed);
		}

		// Sprite描画フラグ設定.
		protected void enableSprite(bool bFlag)
		{
			m_Obj.EnableSprite(bFlag);
		}

		//==============================================================
		// 継承先で定義する関数
		//==============================================================
		// 初期化.
		protected sealed override void init()
		{
			// With no Obj the load is started, using the category and index from the overridable
			// getters, and loadSuccess finishes the setup. Otherwise start runs right away.
			if(m_Obj == null)
			{	// Load開始.
				m_Step = EStep.LOAD;
				loadResource(loadSuccess, getLoadDataCategory(), getLoadDataIndex() );
			}
			else
			{
				start();
				m_Step = EStep.ACTIVE;
			}
		}

		// 実行.
		protected sealed override void update()
		{
			switch(m_Step)
			{
			// While loading, exec is skipped, so subclass code never runs before start.
			case EStep.LOAD:
				break;
				
			case EStep.ACTIVE:
				// The manual frame step runs before exec, so exec sees the advanced frame.
				frameUpdate();
				exec();
				break;
			}
		}

		// 描画前.
		protected sealed override void lateUpdate()
		{
			switch(m_Step)
			{
			case EStep.LOAD:
				break;
				
			case EStep.ACTIVE:
				lateExec();
				break;
			}
		}

		//==============================================================
		// Overrideして使用
		//==============================================================
		// 開始.
		protected virtual void start()
		{
		}

		// 実行.
		protected virtual void exec()
		{
		}
		
		// 描画前実行.
		protected virtual void lateExec()
		{
		}

		// リソース読み込み要求(独自に実装する場合.).
		protected virtual void loadResource(AppSystem.ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
		{
			// StreamingAssetsからロードする.
			AppSystem.Control.LoadResource(successCallback, category, iIndex);
		}
		
		// 読み込み成功通知.
		protected virtual void loadSuccess(UnityEngine.Object obj)
		{
			// The parent and position recorded before loading are applied in this order of
			// preference: parent with relative position, parent alone, then position alone.
			m_Obj = new Obj(obj as SsAnimation);
			// 親オブジェクトの指定があるかチェック.
			if(m_ParentGameObj != null)
			{
				// 相対座標の指定があるかチェック.
				if(m_vPosition == null)
				{
					m_Obj.SetParentGameObject(m_ParentGameObj);
				}
				else
				{
					m_Obj.SetParentGameObject(m_ParentGameObj, (Vector3)m_vPosition);
				}
			}
			else if(m_vPosition != null)
			{
				m_Obj.SetPosition((Vector3)m_vPosition);
			}

			// Texts are prepared before start so that start can call entryText.
			createTextInterface();
			
			start();
			m_Step = EStep.ACTIVE;
		}

		// 読み込み対象となるデータカテゴリ.
		protected virtual ResourceDefine.ECategory getLoadDataCategory()
		{
			// Defaults to category TOTAL and index 0; subclasses override both to choose what
			// loads.
			return ResourceDefine.ECategory.TOTAL;
		}
		
		// 読み込み対象となるデータのインデックス.
		protected virtual int getLoadDataIndex()
		{
			return 0;
		}
		
		//==============================================================
		// 継承先では触らない関数
		//==============================================================
		// テキスト補助クラスを準備.
		private void createTextInterface()
		{
			// getNumPart dereferences m_Obj, so this needs an Obj. Every slot starts as null.
			int iNum = getNumPart();
			m_aTextList = new List<SpriteStudio.Task.Text>[iNum];
		}

		// フレーム更新.
		private void frameUpdate()
		{
			if(m_bUpdateFrame == false)
			{
				return;
			}

			// A paused Obj is not stepped, so reaching the end and pausing below stops further
			// manual stepping.
			if(isPlaying() == false)
			{
				return;
			}

			// Example going forward with start 0 and end 10: frame 10 becomes 11, which is past
			// the end, so it wraps to 0 when looping or stays at 10 and pauses otherwise. Going in
			// reverse mirrors this at the start frame.
			float fFrame = getFrame();
			int iSign;
			if(m_Obj.IsPlayDirectionForward() == true)
			{
				fFrame += 1.0f;
				if(fFrame > getEndFrame())
				{
					if(isLoop() == true)
					{
						fFrame = getStartFrame();
					}
					else
					{
						fFrame = getEndFrame();
						pause();
					}
				}
				// The sign passed to SetPrevStepSign is -1 when stepping forward and 1 when
				// stepping in reverse.
				iSign = -1;
			}
			else
			{
				fFrame -= 1.0f;
				if(fFrame < getStartFrame())
				{
					if(isLoop() == true)
					{
						fFrame = getEndFrame();
					}
					else
					{
						fFrame = getStartFrame();
						pause();
					}
				}
				iSign = 1;
			}

			setFrame(fFrame);
			m_Obj.SetPrevStepSign(iSign);
		}

		// Text情報.
		private class Text
		{
			/// <summary>
			/// One label bound to one part. A BehaviourObj added to that part's GameObject calls
			/// update every frame to recompute the label colour.
			/// </summary>
			private BehaviourObj m_Behaviour = null;
			private Obj m_Obj = null;
			private int m_iParentPartIndex;
			private TextManager.InterfaceObj m_InterfaceObj = null;
			private Color m_Color;
			private bool m_bAffectParentColor;

			public Text(Obj obj, int iParentPartIndex, TextManager.InterfaceObj interfaceObj)
			{
				m_Obj = obj;
				m_iParentPartIndex = iParentPartIndex;
				m_InterfaceObj = interfaceObj;
				m_Color = Color.white;

				// The component is hidden in the Inspector, and its UPDATE callback is this
				// instance's private update.
				m_Behaviour = m_Obj.GetPartGameObject(m_iParentPartIndex).AddComponent<BehaviourObj>();
				m_Behaviour.SetCallback(BehaviourObj.ECallbackType.UPDATE, update);
				m_Behaviour.hideFlags = HideFlags.HideInInspector;

				m_bAffectParentColor = true;
			}

			// テキストのサイズ取得.
			public Vector2 GetTextSize(string text)
			{
				return m_InterfaceObj.GetTextSize(text);
			}

			// テキスト変更.
			public void SetText(string text)
			{
				m_InterfaceObj.SetText(text);
			}

			// テキスト用意されているエリアを強制的拡張.
			public void SetSize(Vector2 vSize)
			{
				m_InterfaceObj.SetSize(vSize);
			}

			// テキストポジションの設定.
			public void SetPosition(Vector2 vPos)
			{
				m_InterfaceObj.SetPosition(vPos);
			}
			
			// テキストカラー設定.
			public void SetColor(Color32 color)
			{
				// The base colour is kept so that update can combine it with the part colour each
				// frame.
				m_Color = color;
				m_InterfaceObj.SetColor(m_Color);
			}
			
			// テキストピボット設定.
			public void SetPivot(TextManager.InterfaceObj.EPivot pivot)
			{
				m_InterfaceObj.SetPivot(pivot);
			}
			
			// テキストエフェクトの設定(effectがTextManager.InterfaceObj.EEffect.NONE以外で使用).
			public void SetEffect(TextManager.InterfaceObj.EEffect effect, Color color, Vector2 vDistance)
			{
				m_InterfaceObj.SetEffect(effect, color, vDistance);
			}
			
			// テキスト削除.
			public void Revocation()
			{
				m_InterfaceObj.Revocation();

				// Destroy takes effect only after the current frame, so disabling first stops the
				// recolour callback sooner.
				m_Behaviour.enabled = false;
				UnityEngine.Object.Destroy(m_Behaviour);
			}
			
			// テキスト表示の表示非表示設定.
			public void Show(bool bFlag)
			{
				m_InterfaceObj.Show(bFlag);

				// A hidden label's behaviour is disabled too, so it is not recoloured while
				// hidden.
				m_Behaviour.enabled = bFlag;
			}
			
			// テキスト強制更新.
			public void ForceUpdate()
			{
				// Applies the colour now instead of waiting for the next callback.
				update();
			}

			// テキストが親オブジェクトの頂点色を反映させるかどうか.
			public void SetAffectParentColor(bool bFlag)
			{
				m_bAffectParentColor = bFlag;
			}

			// 描画直前.
			private void update()
			{
				Color color;
				if(m_bAffectParentColor == true)
				{
					// Unity multiplies colours per channel: white (1,1,1,1) times a part colour of
					// (1,0.5,0.5,0.8) gives (1,0.5,0.5,0.8).
					color = m_Color * m_Obj.GetColor(m_iParentPartIndex);
				}
				else
				{
					color = m_Color;
				}
				m_InterfaceObj.SetColor(color);
			}
		}
	}
}

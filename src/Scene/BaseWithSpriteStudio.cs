/*
 * Extends the scene with a rendering setup that is built when the scene becomes active. start
 * creates an orthographic camera under the scene object, a text manager for each text layer under
 * that camera, and the root menu, then calls init for subclass setup. cleanUp hands teardown to
 * the root menu.
 */
using System;
using SpriteStudio;
using UnityEngine;
namespace Scene
{
	public abstract class BaseWithSpriteStudio : Base
	{
		private const int c_m_iDepth = 50;
		
		/////////////////////////////////
		// Variables.
		/////////////////////////////////
		private SpriteStudioMenu m_RootMenu;
		private Camera m_Camera;
		
		private TextManager[] m_TextManager = new TextManager[Define.NumTextLayer];
		
		
		
		/// <summary>
		/// Maps a render layer to the array slot start filled for it: Near to 1, Mid to 2, Far to
		/// 3, and any other value, including Top, to 0.
		/// </summary>
		public TextManager GetTextManager(int iLayer)
		{
			if(iLayer == Define.NearLayer)
			{
				return m_TextManager[1];
			}
			else if(iLayer == Define.MidLayer)
			{
				return m_TextManager[2];
			}
			else if(iLayer == Define.FarLayer)
			{
				return m_TextManager[3];
			}
			else
			{
				return m_TextManager[0];
			}
		}

		protected SpriteStudioMenu getRootMenu()
		{
			return m_RootMenu;
		}
		
		protected Camera getCamera()
		{
			return m_Camera;
		}
		
		protected sealed override void cleanUp()
		{
			if(this.getRootMenu() == null)
			{
				return;
			}
			this.getRootMenu().CleanUp();
		}

		protected sealed override void start()
		{
			// カメラ作成.
			GameObject obj = new GameObject("SpriteStudio Camera");
			obj.transform.parent = this.getGameObject().transform;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
			m_Camera = obj.AddComponent<Camera>();
			m_Camera.orthographic = true;
			m_Camera.nearClipPlane = Define.NearClip;
			m_Camera.farClipPlane = Define.FarClip;
			// カメラの映像比を横持ち固定する.
			m_Camera.orthographicSize = 0.5f * AppSystem.Define.ScreenBaseHeight;
			m_Camera.backgroundColor = Color.black;
			m_Camera.depth = Scene.BaseWithSpriteStudio.c_m_iDepth;
			// Renders only these four layers, by OR-ing one bit per layer number.
			m_Camera.cullingMask = (int)((UInt32.MaxValue) & ((1 << Define.TopLayer) | (1 << Define.NearLayer) | (1 << Define.MidLayer) | (1 << Define.FarLayer)));

			// 文字管理作成.
			var textParentTemp = new GameObject("text");
			textParentTemp.transform.parent = m_Camera.transform;
			textParentTemp.transform.localPosition = Vector3.zero;
			textParentTemp.transform.localScale = Vector3.one;
			for(int i=0; i<Define.NumTextLayer; i++)
			{
				var objTemp = new GameObject();
				objTemp.transform.parent = textParentTemp.transform;
				objTemp.transform.localPosition = Vector3.zero;
				objTemp.transform.localScale = Vector3.one;
				
				// getFontData is called once per layer, so each manager gets the array from its
				// own call.
				m_TextManager[i] = new TextManager(this.getFontData());
				m_TextManager[i].CreateBehaviour();
				m_TextManager[i].SetParentGameObject(objTemp);
				switch(i)
				{
				case 0:
					m_TextManager[i].SetLayer(Define.TopLayer, Define.TopTextLayerPositionZ);
					objTemp.name = "TopText";
					break;
				case 1:
					m_TextManager[i].SetLayer(Define.NearLayer, Define.NearTextLayerPositionZ);
					objTemp.name = "NearText";
					break;
				case 2:
					m_TextManager[i].SetLayer(Define.MidLayer, Define.MidTextLayerPositionZ);
					objTemp.name = "MidText";
					break;
				// Any index beyond 2 is set up as the far layer.
				default:
					m_TextManager[i].SetLayer(Define.FarLayer, Define.FarTextLayerPositionZ);
					objTemp.name = "FarText";
					break;
				}
			}
			
			// 描画用メニューの作成.
			m_RootMenu = this.createRootMenu();
			if(m_RootMenu != null)
			{
				m_RootMenu.CreateBehaviour();
				// The root menu is placed under the camera object, not the scene object.
				m_RootMenu.SetParentGameObject(obj);
			}
			
			// init runs last, so overrides can rely on the camera and text managers; the root menu
			// may be null.
			this.init();
		}

		protected virtual void init()
		{
		}
		
		
		
		// protected or private:
		
		protected abstract UnityEngine.Object[] getFontData();

		protected abstract SpriteStudioMenu createRootMenu();
	}
}

/*
 * Scrolls a child object inside a fixed root, driven once per frame by Update. A touch inside a
 * four-corner touch area starts HOLD, and a swipe or flick then starts MOVE, which follows the
 * finger. On release, the last per-frame delta passes to INERTIA, which keeps sliding with decay.
 * Every movement goes through move, which clamps the position to a two-corner scroll area. Without
 * a touch area scrolling never starts, and without a scroll area nothing moves.
 */
using UnityEngine;
using AppSystem;

namespace App
{
	public class ScrollArea
	{
		private enum EStep
		{
			IDLE = 0,							// 操作待ち
			HOLD,								// 触っている
			MOVE,								// 移動中
			INERTIA,							// 慣性中
		};
		/// <summary>
		/// Each inertia frame keeps 90% of the previous delta.
		/// </summary>
		private const float c_m_fResistance = 0.9f;			// 抵抗
		private const float c_m_fStopMagnitude = 5.0f;		// 停止する大きさ
		/// <summary>
		/// Squared so the stop check can compare sqrMagnitude directly. It stops once the delta's
		/// length is at most 5 world units.
		/// </summary>
		private const float c_m_fSqrStopMagnitude = c_m_fStopMagnitude * c_m_fStopMagnitude;	// 停止する大きさの2乗

		private GameObject m_RootGameObject;
		private GameObject m_GameObject;
		private Vector2 m_vTouchPosition;
		private Vector2 m_vMove;
		private Vector2[] m_avScrollArea;
		private Vector3[] m_avTouchArea;
		/// <summary>
		/// Set by move when clamping hit an edge on an axis whose min and max differ. Inertia ends
		/// early when it is set.
		/// </summary>
		private bool m_bAreaEnd;

		// 状態
		private EStep m_Step;

		/// <summary>
		/// Builds the root under the parent with the parent's layer, then builds the moving object
		/// under the root. Content to scroll goes under GetGameObject.
		/// </summary>
		public ScrollArea(GameObject parentGameObject)
		{
			m_RootGameObject = new GameObject("area root");
			m_RootGameObject.transform.parent = parentGameObject.transform;
			m_RootGameObject.layer = parentGameObject.layer;
			m_RootGameObject.transform.localPosition = Vector3.zero;
			m_RootGameObject.transform.localScale = Vector3.one;

			m_GameObject = new GameObject("area top");
			m_GameObject.transform.parent = m_RootGameObject.transform;
			m_GameObject.layer = m_RootGameObject.layer;
			m_GameObject.transform.localPosition = Vector3.zero;
			m_GameObject.transform.localScale = Vector3.one;

			m_avScrollArea = null;
			m_avTouchArea = null;

			m_Step = EStep.IDLE;
		}

		// ゲームオブジェクト取得
		public GameObject GetGameObject()
		{
			return m_GameObject;
		}

		// 状態リセット
		public void ResetState()
		{
			m_bAreaEnd = false;
			m_Step = EStep.IDLE;
		}

		// 位置リセット
		public void ResetPosition()
		{
			m_GameObject.transform.localPosition = Vector3.zero;
		}

		// 情報をリセット
		public void Reset()
		{
			ResetState();
			ResetPosition();
		}

		// スクロールエリア設定
		public void SetScrollArea(Vector2[] avScrollArea)
		{
			// Expects a min corner then a max corner. A null or wrongly sized array is ignored,
			// and the previous area stays.
			if (avScrollArea == null)
			{
				return;
			}
			if (avScrollArea.Length != 2)
			{
				return;
			}
			m_avScrollArea = avScrollArea;
		}

		// 触り判定エリア設定
		public void SetTouchArea(Vector3[] avTouchArea)
		{
			if (avTouchArea == null)
			{
				return;
			}
			// Expects exactly four corners, ordered so they wind clockwise around points inside,
			// as isTuouch requires.
			if (avTouchArea.Length != 4)
			{
				return;
			}
			m_avTouchArea = avTouchArea;
		}

		// 移動中
		public bool IsMove()
		{
			return (m_Step == EStep.MOVE || m_Step == EStep.INERTIA);
		}

		// 停止中
		public bool IsIdle()
		{
			return m_Step == EStep.IDLE;
		}

		// 更新
		public void Update()
		{
			switch (m_Step)
			{
			case EStep.IDLE:
				if (isTuouch() == false)
				{
					break;
				}
				// Records the touch point as the baseline for the first delta measured in hold.
				m_vTouchPosition = getTouchWorldPosition();
				m_Step = EStep.HOLD;
				break;
			case EStep.HOLD:
				hold();
				break;
			case EStep.MOVE:
				Vector2 vTouchWorldPosition = getTouchWorldPosition();
				// The delta is measured from the previous frame's point, because m_vTouchPosition
				// is advanced after each move.
				Vector2 vMove = vTouchWorldPosition - m_vTouchPosition;
				// 指が離れた
				if (Control.IsPressKey(EInputKey.TOUCH) == false)
				{
					// The release frame's delta is not applied here; it becomes the first inertia
					// step.
					m_vMove = vMove;
					m_Step = EStep.INERTIA;
					break;
				}
				move(vMove);
				m_vTouchPosition = vTouchWorldPosition;
				break;
			case EStep.INERTIA:
				// 指が触れていれば触っている状態へ移行
				if (isTuouch() == true)
				{
					// A new touch inside the area stops the glide and restarts from HOLD.
					m_vTouchPosition = getTouchWorldPosition();
					m_Step = EStep.HOLD;
					break;
				}

				move(m_vMove);
				m_vMove *= c_m_fResistance;
				// Example: releasing at a delta of 20 moves 20, 18, 16.2 and so on. After 14 moves
				// the delta is about 4.6, which is below 5, so scrolling stops.
				if (m_bAreaEnd == true || m_vMove.sqrMagnitude <= c_m_fSqrStopMagnitude)
				{
					m_Step = EStep.IDLE;
				}
				break;
			}
		}

		private bool isTuouch()
		{
			if (Control.IsPressKey(EInputKey.TOUCH) == false)
			{
				return false;
			}
			// エリア指定がなければ判定しない
			if (m_avTouchArea == null)
			{
				return false;
			}

			Vector2 vTouchPosition = getTouchWorldPosition();

			// 当たっているか
			Vector3 vTouchPosition3 = new Vector3(vTouchPosition.x, vTouchPosition.y, 0.0f);
			// Point-in-quad test: each cross product of consecutive corner vectors must have z at
			// most 0, so the corners wind clockwise around the point. Example: corners (-1,1),
			// (1,1), (1,-1), (-1,-1) with a touch at (0,0) give z = -2 for every pair, so it hits.
			// Points on an edge count as inside.
			Vector3[] avVector =
			{
				m_avTouchArea[0] - vTouchPosition3,
				m_avTouchArea[1] - vTouchPosition3,
				m_avTouchArea[2] - vTouchPosition3,
				m_avTouchArea[3] - vTouchPosition3
			};
			Vector3 vCross = Vector3.Cross(avVector[0], avVector[1]);
			if (vCross.z <= 0.0f)
			{
				vCross = Vector3.Cross(avVector[1], avVector[2]);
				if (vCross.z <= 0.0f)
				{
					vCross = Vector3.Cross(avVector[2], avVector[3]);
					if (vCross.z <= 0.0f)
					{
						vCross = Vector3.Cross(avVector[3], avVector[0]);
						if (vCross.z <= 0.0f)
						{
							return true;
						}
					}
				}
			}
			return false;
		}

		private Vector2 getTouchWorldPosition()
		{
			// The Vector2 conversion drops the world z.
			Vector3 vTwoTochPosition = Control.GetCamera().ScreenToWorldPoint(AppSystem.Control.GetTouchPosition());
			return vTwoTochPosition;
		}

		private void hold()
		{
			Vector2 vTouchWorldPosition = getTouchWorldPosition();
			// Only a swipe or flick turns a hold into scrolling, so a plain tap and release
			// returns to IDLE without moving.
			if (	Control.IsPushKey(EInputKey.SWIPE_RIGHT) == true ||
					Control.IsPushKey(EInputKey.SWIPE_LEFT) == true ||
					Control.IsPushKey(EInputKey.SWIPE_UP) == true ||
					Control.IsPushKey(EInputKey.SWIPE_DOWN) == true ||
					Control.IsPushKey(EInputKey.FLICK_RIGHT) == true ||
					Control.IsPushKey(EInputKey.FLICK_LEFT) == true ||
					Control.IsPushKey(EInputKey.FLICK_UP) == true ||
					Control.IsPushKey(EInputKey.FLICK_DOWN) == true)
			{
				Vector2 vMove = vTouchWorldPosition - m_vTouchPosition;
				// 指が離れた
				if (Control.IsPressKey(EInputKey.TOUCH) == false)
				{
					m_vMove = vMove;
					m_Step = EStep.INERTIA;
				}
				else
				{
					move(vMove);
					m_vTouchPosition = vTouchWorldPosition;
					m_Step = EStep.MOVE;
				}
			}
			else if (Control.IsPressKey(EInputKey.TOUCH) == false)
			{
				m_Step = EStep.IDLE;
			}
		}

		private void move(Vector2 vMove)
		{
			// エリア指定がなければ移動しない
			if (m_avScrollArea == null)
			{
				return;
			}

			m_bAreaEnd = false;
			// エリアからはみ出たか
			Vector2 vPosition = m_GameObject.transform.localPosition;
			// Clamps each axis so position plus delta stays within the two corners. Example: x
			// range -100 to 0, position -90, delta -20: -110 is 10 past the edge, so the delta
			// becomes -10 and the object lands at -100.
			if (vPosition.x + vMove.x < m_avScrollArea[0].x)
			{
				vMove.x -= vPosition.x + vMove.x - m_avScrollArea[0].x;
				// 左右の移動エリアが同じならエンドフラグは立てない
				if (m_avScrollArea[0].x != m_avScrollArea[1].x)
				{
					m_bAreaEnd = true;
				}
			}
			else if (vPosition.x + vMove.x > m_avScrollArea[1].x)
			{
				vMove.x -= vPosition.x + vMove.x - m_avScrollArea[1].x;
				// 左右の移動エリアが同じならエンドフラグは立てない
				if (m_avScrollArea[0].x != m_avScrollArea[1].x)
				{
					m_bAreaEnd = true;
				}
			}
			if (vPosition.y + vMove.y < m_avScrollArea[0].y)
			{
				vMove.y -= vPosition.y + vMove.y - m_avScrollArea[0].y;
				// 上下の移動エリアが同じならエンドフラグは立てない
				if (m_avScrollArea[0].y != m_avScrollArea[1].y)
				{
					m_bAreaEnd = true;
				}
			}
			else if (vPosition.y + vMove.y > m_avScrollArea[1].y)
			{
				vMove.y -= vPosition.y + vMove.y - m_avScrollArea[1].y;
				// 上下の移動エリアが同じならエンドフラグは立てない
				if (m_avScrollArea[0].y != m_avScrollArea[1].y)
				{
					m_bAreaEnd = true;
				}
			}
			// The Vector2 sum drops z, so every move sets the object's local z to 0.
			m_GameObject.transform.localPosition = vPosition + vMove;
		}
	}
}

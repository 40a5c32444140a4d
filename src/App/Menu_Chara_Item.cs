/*
 * Spawns and animates coin, star and heart pickups in the character menu. Each drop creates an
 * ItemObj child menu that builds its own animation tasks; Item holds it in a pending list and
 * starts it in lateExec once it reports not ready. A finished pickup destroys its game object, and
 * ItemObj's onDestroy hands it back to Item's remove so the menu is detached. Coins add their
 * amount to the scene's DrawCoin total, and stars credit theirs through Control.
 */
using UnityEngine;
using System.Collections.Generic;
using SpriteStudio;

namespace App
{
	namespace Game
	{
		public partial class Menu : MenuObj
		{
			private partial class Chara
			{
				private partial class Item : MenuObj
				{
					private List<ItemObj>	m_ObjList = new List<ItemObj>();

					public Item()
					{
					}

					public void DropCoin( Vector3 vPosition, Vector3 vTarget, int iAmount )
					{
						m_ObjList.Add( addMenu<Coin>( new Coin( vPosition, vTarget, iAmount, remove ) ) );
					}

					public void DropStar( Unit parentUnit, Vector3 vPosition, Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo )
					{
						m_ObjList.Add( addMenu<Star>( new Star( parentUnit, vPosition, vTarget, vSpeed, iAmount, attribute, iLineNo, remove ) ) );
					}

					public void DropHeart( Vector3 vPosition, GameObject parentGameObject, int iGrade )
					{
						m_ObjList.Add( addMenu<Heart>( new Heart( vPosition, parentGameObject, iGrade, remove ) ) );
					}

					public void DropHeart( GameObject parentGameObject, int iGrade )
					{
						m_ObjList.Add( addMenu<Heart>( new Heart( parentGameObject, iGrade, remove ) ) );
					}

					protected override string getObjName()
					{
						return "item";
					}

					protected override void lateExec()
					{
						// Walks backwards so removing the current entry does not shift the entries
						// still to visit.
						for ( int i = m_ObjList.Count - 1; i >= 0; --i )
						{
							if ( false == m_ObjList[i].IsReady() )
							{
								m_ObjList[i].StartUp();
								m_ObjList.Remove( m_ObjList[i] );
							}
						}
					}

					private void remove( MenuObj obj )
					{
						removeMenu<MenuObj>( obj );
					}

					/// <summary>
					/// All item tasks load from the ITEM category at index 0, and cleanUp destroys
					/// the task's own game object.
					/// </summary>
					private abstract class BaseTask : MenuObj.SsaListBaseTask
					{
						protected BaseTask()
						{
						}

						protected override void cleanUp()
						{
							UnityEngine.Object.Destroy( getGameObject() );
						}

						protected override ResourceDefine.ECategory getLoadDataCategory()
						{
							return ResourceDefine.ECategory.ITEM;
						}

						protected override int getLoadDataIndex()
						{
							return 0;
						}
					}

					/// <summary>
					/// onDestroy calls the callback given at construction, which is Item's remove,
					/// so destroying a pickup's object is what detaches it from the Item menu.
					/// </summary>
					private class ItemObj : MenuObj
					{
						private System.Action<MenuObj> m_RemoveCallback;

						public ItemObj( System.Action<MenuObj> removeCallback )
						{
							m_RemoveCallback = removeCallback;
						}

						protected override void onDestroy()
						{
							m_RemoveCallback( this );
						}
					}

					private class Coin : ItemObj
					{
						private Vector3	m_vPosition;
						private Vector3	m_vTarget;
						private int		m_iAmount;
						private int		m_iNum;
						private bool	m_bAdd;

						public Coin( Vector3 vPosition, Vector3 vTarget, int iAmount, System.Action<MenuObj> removeCallback )
						:	base( removeCallback )
						{
							m_vPosition = vPosition;
							m_vPosition.z = 0f;
							m_vTarget = vTarget;
							m_vTarget.z = 0f;
							m_iAmount = iAmount;
						}

						protected override string getObjName()
						{
							return "coin";
						}

						/// <summary>
						/// The world target is converted into the coin's local space. One CoinTask
						/// is spawned per 100 of the amount, at least one and at most ten, each
						/// starting 0.05 s after the previous one. Example: 250 gives 2 tasks
						/// delayed 0 and 0.05 s; 50 gives 1; 1500 gives 10.
						/// </summary>
						protected override void awake()
						{
							Transform transform = getGameObject().transform;
							transform.localPosition = m_vPosition;
							Vector3 vTarget = transform.worldToLocalMatrix.MultiplyPoint3x4( m_vTarget );
							m_bAdd = false;
							m_iNum = m_iAmount / 100;
							if ( 0 == m_iNum )
							{
								m_iNum = 1;
							}
							else if ( 10 < m_iNum )
							{
								m_iNum = 10;
							}
							for ( int i = 0; i < m_iNum; ++i )
							{
								addMenuTask<CoinTask>( new CoinTask( vTarget, remove, i * 0.05f ) );
							}
						}

						/// <summary>
						/// Runs from each CoinTask's cleanUp. Only the first call adds the whole
						/// amount to DrawCoin, and every call plays sound effect 218, whose end
						/// runs removeSE.
						/// </summary>
						private void remove()
						{
							if ( false == m_bAdd )
							{
								Data temporaryData = (Data)App.Data.GetSceneTemporaryData();
								temporaryData.DrawCoin += m_iAmount;
								m_bAdd = true;
							}
							playSE( 218, null, 1.0f, removeSE );
						}

						private void removeSE()
						{
							// Counts down one task per finished sound; the last one destroys the
							// coin object, which removes the coin from Item through onDestroy.
							if ( 0 >= --m_iNum )
							{
								UnityEngine.Object.Destroy( getGameObject() );
							}
						}

						private class CoinTask : BaseTask
						{
							private enum EStep
							{
								COME_OUT = 0,
								MOVE,
								END
							}
							
							private const float	c_m_fCoefficientOfRestitution	= 0.6f;
							private const float	c_m_fGravity					= 300f;
							private const float	c_m_fBoundTime					= 0.5f;
							private const float	c_m_fMoveTime					= 0.3f;

							private EStep			m_Step = EStep.COME_OUT;
							private Vector3			m_vSpeed = Vector3.zero;
							private Vector3			m_vTarget;
							private System.Action	m_Callback;
							private float			m_fGravity;
							private float			m_fWaitTime;
							private int				m_iBound;

							public CoinTask( Vector3 vTarget, System.Action callback, float fDelayTime )
							{
								m_vTarget		= vTarget;
								m_Callback		= callback;
								m_fWaitTime		= fDelayTime;
							}

							public override bool IsEnd()
							{
								return ( m_Step == EStep.END ) ? true : false;
							}

							protected override void cleanUp()
							{
								m_Callback();
								base.cleanUp();
							}

							protected override void initialize()
							{
								setMidLayer();
								replaceAnimation( 0 );
								// Horizontal speed is 0 to 100, left or right by a coin flip, and
								// upward speed is 800 to 1300.
								m_vSpeed.x = ( 0 >= Random.Range( 0, 2 ) ? -1 : 1 ) * Random.Range( 0f, 100f );
								m_vSpeed.y = Random.Range( 0f, 500f ) + 800f;
								m_vSpeed.z = 0f;
								// The gravity is chosen so that the first hop lasts
								// c_m_fBoundTime. At speed v and gravity g, the coin returns to
								// its start height after -2v/g seconds. Example: v = 1000 gives g
								// = -4000 and a 0.5 s hop.
								m_fGravity = -2f * m_vSpeed.y / c_m_fBoundTime;
								m_iBound = 0;
								m_Step = EStep.COME_OUT;
							}

							protected override void exec()
							{
								switch ( m_Step )
								{
								case EStep.COME_OUT:
									comeOut();
									break;
								case EStep.MOVE:
									m_fWaitTime -= Time.deltaTime;
									addPosition( m_vSpeed * Time.deltaTime );
									if ( 0f >= m_fWaitTime )
									{
										m_Step = EStep.END;
									}
									break;
								}
							}

							private void comeOut()
							{
								if ( 0f >= m_fWaitTime )
								{
									Vector3 vStep = m_vSpeed * Time.deltaTime;
									float fGravity = m_fGravity * Time.deltaTime;
									m_vSpeed.y += fGravity;
									// The vertical step uses the average of the speeds before and
									// after gravity, which is exact under constant gravity.
									vStep.y += ( ( m_vSpeed.y * Time.deltaTime ) - vStep.y ) * 0.5f;
									Vector3 vPos = getPosition();
									vPos += vStep;
									// Height 0 is the floor: on landing, vertical speed is
									// reversed and scaled by 0.6 and the coin is clamped to the
									// floor.
									if ( 0f >= vPos.y )
									{
										m_vSpeed.y *= -c_m_fCoefficientOfRestitution;
										vPos.y = 0f;
										// The post-increment lets the first landing bounce. On the
										// second landing the coin switches to MOVE at a speed that
										// reaches the target in c_m_fMoveTime. Example: 300 units
										// away gives 1000 units per second.
										if ( 0 < m_iBound++ )
										{
											m_fWaitTime = c_m_fMoveTime;
											m_vSpeed = ( m_vTarget - vPos ) / m_fWaitTime;
											m_Step = EStep.MOVE;
										}
									}
									setPosition( vPos );
								}
								else
								{
									// Until its stagger delay from Coin runs out, the coin neither
									// moves nor falls.
									m_fWaitTime -= Time.deltaTime;
								}
							}
						}
					}

					private class Star : ItemObj
					{
						private const float	c_m_fOffsetY	= 130f;
						private const float	c_m_fSpeedRate	= 4.0f;

						private Unit			m_ParentUnit;
						private Vector3			m_vPosition;
						private Vector3			m_vTarget;
						private Vector2			m_vSpeed;
						private int				m_iAmount;
						private Define.EAttribute	m_Attribute;
						private int				m_iLineNo;
						private bool			m_bStop;
						private StarTask		m_Task = null;
						
						public Star( Unit parentUnit, Vector3 vPosition, Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo, System.Action<MenuObj> removeCallback )
						:	base( removeCallback )
						{
							m_ParentUnit = parentUnit;
							m_vPosition = vPosition;
							m_vTarget = vTarget;
							m_vSpeed = vSpeed;
							m_iAmount = iAmount;
							m_Attribute = attribute;
							m_iLineNo = iLineNo;
							m_bStop = m_ParentUnit.IsStop();
						}

						protected override string getObjName()
						{
							return "star";
						}

						protected override void initialize()
						{
							m_vPosition.z = 0f;
							m_vTarget.z = 0f;
							// The target is raised by c_m_fOffsetY, and the speed is scaled by
							// c_m_fSpeedRate when the task is built.
							m_vTarget.y += c_m_fOffsetY;
							Transform transform = getGameObject().transform;
							transform.localPosition = m_vPosition;
							m_Task = addMenuTask<StarTask>( new StarTask( m_ParentUnit, m_bStop, m_vTarget, m_vSpeed * c_m_fSpeedRate, m_iAmount, m_Attribute, m_iLineNo ) );
						}

						protected override void exec()
						{
							// Plays sound effect 220 once the task ends and clears m_Task so it is
							// not replayed; the sound's end destroys the star.
							if ( null != m_Task && false != m_Task.IsEnd() )
							{
								playSE( 220, null, 1.0f, seEnd );
								m_Task = null;
							}
						}

						private void seEnd()
						{
							UnityEngine.Object.Destroy( getGameObject() );
						}

						private class StarTask : BaseTask, IMoveObj
						{
							/// <summary>
							/// Row picked by the attribute's int value; column 0 is the start frame
							/// and column 1 the end frame.
							/// </summary>
							static private readonly float[,] s_m_afAnimationFrame = new float[,]
							{
								{   0f,   0f },
								{   0f,  44f },
								{  45f,  89f },
								{  90f, 134f },
								{ 135f, 179f },
								{ 135f, 179f }
							};
							
							private Unit			m_ParentUnit;
							private Vector3			m_vTarget;
							private Vector2			m_vSpeed;
							private int				m_iAmount;
							private Define.EAttribute	m_Attribute;
							private int				m_iLineNo;
							private float			m_fWaitTime;
							private bool			m_bEnd;
							private bool			m_bStop;

							public StarTask( Unit parentUnit, bool bStop, Vector3 vTarget, Vector2 vSpeed, int iAmount, Define.EAttribute attribute, int iLineNo )
							{
								m_ParentUnit = parentUnit;
								m_vTarget = vTarget;
								m_vSpeed = vSpeed;
								m_iAmount = iAmount;
								m_Attribute = attribute;
								m_iLineNo = iLineNo;
								m_bStop = bStop;
							}

							public void Play()
							{
								play();
								m_bStop = false;
							}

							public void Stop()
							{
								pause();
								m_bStop = true;
							}

							public void Erasure()
							{
							}

							public override bool IsEnd()
							{
								return m_bEnd;
							}

							protected override void initialize()
							{
								setMidLayer();
								replaceAnimation( 2 );
								setStartEndFrame( s_m_afAnimationFrame[(int)m_Attribute, 0], s_m_afAnimationFrame[(int)m_Attribute, 1] );
								forceUpdate();
								float fHeight;
								Matrix4x4 matrix = getGameObject().transform.worldToLocalMatrix;
								Vector3 vPos = matrix.MultiplyPoint3x4( m_vTarget );
								fHeight = vPos.y;
								// Travel time is the target's local height over the vertical
								// speed. Example: a target 400 units up at 200 units per second
								// takes 2 s. Only y sets the time, and x just drifts over it.
								m_fWaitTime = fHeight / m_vSpeed.y;
								// Registering lets the parent unit pause and resume the star
								// through Stop and Play; cleanUp unregisters it.
								m_ParentUnit.AddMoveObj( this );
								if ( false != m_bStop )
								{
									Stop();
								}
							}

							protected override void exec()
							{
								// While stopped, neither position nor timer advances, so a paused
								// star arrives later by the paused time.
								if ( true == m_bStop )
								{
									return;
								}
								addPosition( m_vSpeed * Time.deltaTime );
								m_fWaitTime -= Time.deltaTime;
								// On arrival the star is hidden, its amount and attribute are
								// credited to its line, and an item effect is spawned at its world
								// position; m_bEnd lets Star play its closing sound.
								if ( 0f >= m_fWaitTime )
								{
									m_vSpeed = Vector2.zero;
									m_bEnd = true;
									getGameObject().SetActive( false );
									Menu.Chara.Control.AddStar( m_iLineNo, m_iAmount, m_Attribute );
									Menu.Chara.Control.GetItemEffect( getWorldPosition() );
								}
							}

							protected override void cleanUp()
							{
								m_ParentUnit.RemoveMoveObj( this );
								base.cleanUp();
							}
						}
					}

					private partial class Heart : ItemObj
					{
						private Vector3			m_vPosition;
						private GameObject			m_ParentGameObject;
						private int				m_iGrade;
						private HeartTask		m_Task = null;
						private bool			m_bDirect;
						
						public Heart( Vector3 vPosition, GameObject parentGameObject, int iGrade, System.Action<MenuObj> removeCallback )
						:	base( removeCallback )
						{
							m_vPosition = vPosition;
							m_ParentGameObject = parentGameObject;
							m_iGrade = iGrade;
							m_bDirect = false;
						}

						/// <summary>
						/// With no position the heart sits at its parent's origin, and m_bDirect
						/// records which constructor built it.
						/// </summary>
						public Heart( GameObject parentGameObject, int iGrade, System.Action<MenuObj> removeCallback )
						:	base( removeCallback )
						{
							m_vPosition = Vector3.zero;
							m_ParentGameObject = parentGameObject;
							m_iGrade = iGrade;
							m_bDirect = true;
						}

						protected override string getObjName()
						{
							return "heart";
						}

						protected override void initialize()
						{
							m_vPosition.z = 0f;
							m_Task = addMenuTask<HeartTask>( new HeartTask( m_vPosition, m_ParentGameObject, m_iGrade, m_bDirect ) );
						}

						protected override void exec()
						{
							// Closes like Star, but with sound effect 218.
							if ( null != m_Task && false != m_Task.IsEnd() )
							{
								playSE( 218, null, 1.0f, seEnd );
								m_Task = null;
							}
						}

						private void seEnd()
						{
							UnityEngine.Object.Destroy( getGameObject() );
						}
					}
				}
			}
		}
	}
}

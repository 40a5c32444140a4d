/*
 * One slot in the character grid: a button whose content SetChara swaps as pages change. The slot
 * creates a nested CharaIcon task for each character and removes it on the next SetChara or on
 * CleanUp. It also drives three overlay parts (party, expulsion, evolution), which SetIcon must
 * supply before initialize or SetChara runs, because both touch them. The outer Icon keeps the
 * overlays in step with the CharaData flags. CharaIcon holds level, text, tone-down and new-mark
 * values until it is active, then applies them in its initialize. It also places its accessory in
 * depth and reports that position through a callback that moves the expulsion overlay.
 */
using static ResourceDefine;
using System;
using UnityEngine;

namespace App.MyPage
{
    public partial class MenuChara : MenuBaseObj
    {
        private partial class CommonFrameTask : MenuTask
        {
            private class Icon : MenuObj.MenuBaseTask.ButtonBaseTask
            {
                /// <summary>
                /// Null while the slot is empty; every method that forwards to it checks for that
                /// first.
                /// </summary>
                private CharaIcon m_CharaIcon = null;
                private CharaData m_CharaData = null;
                private MenuObj.MenuBaseTask.MenuPartTask m_PartyIcon;
                private MenuObj.MenuBaseTask.MenuPartTask m_ExpulsionIcon;
                private MenuObj.MenuBaseTask.MenuPartTask m_EvolutionIcon;

                public Icon() { }

                public CharaData GetCharaData()
                {
                    if(m_CharaData == null)
                    {
                        return null;
                    }
                    
                    return m_CharaData;
                }

                /// <summary>
                /// The previous CharaIcon is always removed first, so a slot never holds two. A
                /// null argument empties the slot: all overlays are hidden and the button is
                /// disabled.
                /// </summary>
                public void SetChara(CharaData charaData)
                {
                    removeTask(m_CharaIcon);

                    if (charaData == null)
                    {
                        m_CharaIcon = null;
                        m_CharaData = null;
                        m_PartyIcon.SetActiveGameObject(false);
                        m_ExpulsionIcon.SetActiveGameObject(false);
                        m_EvolutionIcon.SetActiveGameObject(false);
                        Disable();
                        return;
                    }

                    m_CharaData = charaData;
                    // The expulsion overlay's SetPosition is passed as the callback, so that
                    // overlay follows the accessory once CharaIcon has placed it.
                    m_CharaIcon = addTask(new CharaIcon(m_CharaData, getGameObject(), m_ExpulsionIcon.SetPosition));

                    if(m_CharaData.GetData().party_f)
                    {
                        m_PartyIcon.SetActiveGameObject(true);
                    }
                    else
                    {
                        m_PartyIcon.SetActiveGameObject(false);
                    }
                    // Expulsion and evolution overlays start hidden; the menu turns them on
                    // afterwards according to its mode.
                    m_ExpulsionIcon.SetActiveGameObject(false);
                    m_EvolutionIcon.SetActiveGameObject(false);
                    
                    // Enable reaches the enable override, which in turn enables the new CharaIcon.
                    Enable();
                }

                public void SetIconNormal()
                {
                    playAnimation((int)EAnimationMultiple.NORMAL);
                }

                public void SetIconToneDown()
                {
                    playAnimation((int)EAnimationMultiple.TONEDOWN);
                }

                public void SetIcon(MenuObj.MenuBaseTask.MenuPartTask partyIcon, MenuObj.MenuBaseTask.MenuPartTask expulsionIcon, MenuObj.MenuBaseTask.MenuPartTask evolutionIcon)
                {
                    m_PartyIcon = partyIcon;

                    m_ExpulsionIcon = expulsionIcon;

                    m_EvolutionIcon = evolutionIcon;
                }

                /// <summary>
                /// Reads evo_f and returns false for an empty slot.
                /// </summary>
                public bool IsEvolution()
                {
                    if (m_CharaData == null)
                    {
                        return false;
                    }
                    return m_CharaData.GetData().evo_f;
                }

                public void SetEvolutionIcon(bool bFlag)
                {
                    m_EvolutionIcon.SetActiveGameObject(bFlag);
                }

                /// <summary>
                /// The picked state is read from CharaData rather than the slot, so a pick survives
                /// page changes and reappears when its page is shown again.
                /// </summary>
                public bool IsExpulsion()
                {
                    if(m_CharaData == null)
                    {
                        return false;
                    }
                    return m_CharaData.IsToneDown();
                }

                /// <summary>
                /// Toggles the pick flag in CharaData, then shows or hides the overlay and sets the
                /// icon's tone-down to match. The CharaIcon step is skipped when no icon exists.
                /// </summary>
                public void SwitchExpulsionIcon()
                {
                    if (m_CharaData == null)
                    {
                        return;
                    }

                    m_CharaData.SwitchToneDown();

                    if (m_CharaData.IsToneDown())
                    {
                        m_ExpulsionIcon.SetActiveGameObject(true);
                    }
                    else
                    {
                        m_ExpulsionIcon.SetActiveGameObject(false);
                    }

                    if (m_CharaIcon == null)
                    {
                        return;
                    }

                    m_CharaIcon.SetToneDown(m_CharaData.IsToneDown());
                }

                public void SetExpulsionIcon(bool bFlag)
                {
                    m_ExpulsionIcon.SetActiveGameObject(bFlag);

                    if (m_CharaIcon == null)
                    {
                        return;
                    }

                    m_CharaIcon.SetToneDown(bFlag);
                }

                /// <summary>
                /// Writes the pick order into text part 1 of the overlay, but only for picked
                /// characters. For unpicked ones the old text stays, and the overlay is hidden
                /// anyway.
                /// </summary>
                public void UpdateExpulsionNo()
                {
                    if (m_CharaData == null)
                    {
                        return;
                    }

                    if (m_CharaData.IsToneDown())
                    {
                        m_ExpulsionIcon.SetText(1, m_CharaData.GetExpulsionNo().ToString());
                    }
                }

                public void UpdatePartyIcon()
                {
                    if(m_CharaData == null)
                    {
                        return;
                    }

                    if(m_CharaData.GetData().party_f)
                    {
                        m_PartyIcon.SetActiveGameObject(true);
                    }
                    else
                    {
                        m_PartyIcon.SetActiveGameObject(false);
                    }
                }

                public void ClearNewIcon()
                {
                    if (m_CharaIcon == null)
                    {
                        return;
                    }

                    m_CharaIcon.ClearNewIcon();
                }

                public void SetLv(int iLv)
                {
                    if(m_CharaIcon == null)
                    {
                        return;
                    }

                    m_CharaIcon.SetLv(iLv);
                }

                public void SetText(string str)
                {
                    if(m_CharaIcon == null)
                    {
                        return;
                    }

                    m_CharaIcon.SetText(str);
                }

                public void CleanUp()
                {
                    removeTask(m_CharaIcon);
                    m_CharaIcon = null;
                }

                /// <summary>
                /// The evolution overlay's animation is started and set to loop now, so it is
                /// already running whenever that overlay is shown.
                /// </summary>
                protected override void initialize()
                {
                    base.initialize();

                    m_PartyIcon.SetActiveGameObject(false);
                    m_ExpulsionIcon.SetActiveGameObject(false);
                    m_EvolutionIcon.SetActiveGameObject(false);
                    m_EvolutionIcon.PlayAnimation();
                    m_EvolutionIcon.SetAnimationLoop(true);

                    Show(false);
                }

                /// <summary>
                /// Only the party overlay follows show; the other two are controlled by the flag
                /// methods.
                /// </summary>
                protected override void show(bool bFlag)
                {
                    m_PartyIcon.SetActiveGameObject(bFlag);
                }

                protected override int getPushAnimation() { return 0; }
                protected override int getButtonPartNo() { return 0; }

                /// <summary>
                /// An empty slot refuses to be enabled and disables itself again.
                /// </summary>
                protected override void enable()
                {
                    if (m_CharaIcon == null)
                    {
                        Disable();
                    }
                    else
                    {
                        m_CharaIcon.Enable();
                    }
                }

                protected override void disable()
                {
                    if (m_CharaIcon != null)
                    {
                        m_CharaIcon.Disable();
                    }
                }

                /// <summary>
                /// Built with the character's pic_id, which GetId later returns for resource
                /// release.
                /// </summary>
                private class CharaIcon : CharaIconBaseTask
                {
                    /// <summary>
                    /// -1 means no level is waiting to be applied.
                    /// </summary>
                    private int m_iLv = -1;
                    private CharaData m_CharaData;
                    private GameObject m_ParentGameObject;
                    private int m_iLayer;
                    private Action<Vector3> m_SetIconPositionCallback;
                    private bool m_bNew = false;
                    private string m_Text = null;
                    /// <summary>
                    /// Set by cleanUp. If initialize runs afterwards, the icon cleans up again
                    /// instead of showing itself.
                    /// </summary>
                    private bool m_bDestroy = false;
                    private bool m_bToneDown = false;

                    public CharaIcon(CharaData charaData, GameObject parentGameObject, Action<Vector3> setIconPositionCallback) : base(charaData.GetId())
                    {
                        m_CharaData = charaData;
                        m_ParentGameObject = parentGameObject;
                        m_iLayer = m_ParentGameObject.layer;
                        m_SetIconPositionCallback = setIconPositionCallback;
                        m_bNew = m_CharaData.GetData().new_f;
                    }

                    /// <summary>
                    /// The flag is always stored, but applied now only when the icon is active;
                    /// otherwise initialize applies it.
                    /// </summary>
                    public void SetToneDown(bool bFlag)
                    {
                        m_bToneDown = bFlag;
                        if(IsActive())
                        {
                            setToneDown(m_bToneDown);
                        }
                    }

                    public void ClearNewIcon()
                    {
                        m_bNew = false;
                        showNewIcon(m_bNew);
                    }

                    /// <summary>
                    /// While the icon is inactive, the value is kept for initialize. There a
                    /// pending level takes priority over pending text, so only the level is shown
                    /// when both were set.
                    /// </summary>
                    public void SetLv(int iLv)
                    {
                        if (IsActive())
                        {
                            setLv(iLv);
                        }
                        else
                        {
                            m_iLv = iLv;
                        }
                    }

                    /// <summary>
                    /// Same deferral as SetLv. Text set while inactive is dropped if a level was
                    /// also set.
                    /// </summary>
                    public void SetText(string str)
                    {
                        if (IsActive())
                        {
                            setLvText(str);
                        }
                        else
                        {
                            m_Text = str;
                        }
                    }

                    /// <summary>
                    /// The icon is parented first because adjustPosition reads its accessory's
                    /// world position. Pending level or text and the tone-down flag are applied
                    /// afterwards.
                    /// </summary>
                    protected override void initialize()
                    {
                        base.initialize();

                        if (m_bDestroy)
                        {
                            cleanUp();
                            return;
                        }

                        SetParentGameObject(m_ParentGameObject, new Vector3(0, 0, SpriteStudio.Define.ObjectSpace));
                        adjustPosition();
                        showNewIcon(m_bNew);

                        if (m_iLv != -1)
                        {
                            setLv(m_iLv);
                        }
                        else if (m_Text != null)
                        {
                            setLvText(m_Text);
                        }

                        setToneDown(m_bToneDown);
                    }

                    /// <summary>
                    /// Destroys the icon's GameObject and releases the CHARAICON resource held for
                    /// this pic_id.
                    /// </summary>
                    protected override void cleanUp()
                    {
						UnityEngine.Object.Destroy(getGameObject());
                        MenuChara.Control.ReleaseResource(ECategory.CHARAICON, GetId());

                        m_bDestroy = true;
                    }
                    
                    /// <summary>
                    /// Uses the parent's layer as captured in the constructor, not the layer at
                    /// call time.
                    /// </summary>
                    protected override void setLayer()
                    {
                        setLayer(m_iLayer);
                    }

                    protected override System.Action getLongTapCallback()
                    {
                        return showDetail;
                    }
                    
                    /// <summary>
                    /// The text depth is chosen by the root layer: Near, Mid, or Top for anything
                    /// else. The accessory is then placed at x = 0, y = 0 and z = textZ - worldZ +
                    /// 2 * ObjectSpace. For example, text depth 10, world z 4 and ObjectSpace 1
                    /// give z = 8, and the callback receives z = 9.
                    /// </summary>
                    private void adjustPosition()
                    {
                        GameObject root = getGameObject();
                        int iLayer = root.layer;
                        float fTextPositionZ;
                        if (iLayer == SpriteStudio.Define.NearLayer)
                        {
                            fTextPositionZ = SpriteStudio.Define.NearTextLayerPositionZ;
                        }
                        else if(iLayer == SpriteStudio.Define.MidLayer)
                        {
                            fTextPositionZ = SpriteStudio.Define.MidTextLayerPositionZ;
                        }
                        else
                        {
                            fTextPositionZ = SpriteStudio.Define.TopTextLayerPositionZ;
                        }
                        CharaIconAccessoryTask cAccessory = getAccessory();
                        Vector3 cIconPos = cAccessory.GetWorldPosition();
                        cIconPos.x = 0;
                        cIconPos.y = 0;
                        cIconPos.z = fTextPositionZ - cIconPos.z + (SpriteStudio.Define.ObjectSpace * 2);
                        cAccessory.SetPosition(cIconPos);
                        m_SetIconPositionCallback(cIconPos + new Vector3(0, 0, SpriteStudio.Define.ObjectSpace));
                    }

                    /// <summary>
                    /// Opens the detail view with a null first argument, the character's chara_id
                    /// and the icon's pic_id.
                    /// </summary>
                    private void showDetail()
                    {
                        App.MyPage.Control.ShowCharaDetail(null, m_CharaData.GetData().chara_id, GetId());
                    }
                }
            }
        }
    }
}

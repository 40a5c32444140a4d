/*
 * Routes menu drawing and task-creation requests from anywhere in the program to one registered
 * MenuCommon object through static methods. SetInstance stores that object in a single static
 * field, and every other method reads it. Until an instance is set, or after null is set, the Copy
 * methods do nothing and the Create methods return null. Arguments are passed through unchanged,
 * and the instance does the work.
 */
using System;
using UnityEngine;
using SpriteStudio;
using UnityEngine.UI;

namespace App.MyPage
{
    public static class MenuCommonControl
    {
        /// <summary>
        /// The only state here, shared by every caller; each SetInstance call replaces it, and it
        /// stays null until the first call.
        /// </summary>
        private static MenuCommon s_m_Instance;

        /// <summary>
        /// There is no null or duplicate check: passing null turns every forwarder into a no-op,
        /// and a later call redirects all later requests to the new object.
        /// </summary>
        public static void SetInstance(MenuCommon instance)
        {
            s_m_Instance = instance;
        }

        /// <summary>
        /// Each Copy method hands the destination task and layer index to the instance; with no
        /// instance, dest is left untouched and no error is raised.
        /// </summary>
        public static void CopyParameterBoard(SpriteStudio.Task dest, int iLayer)
        {
            if (null == s_m_Instance)
                return;
            s_m_Instance.CopyParameterBoard(dest, iLayer);
        }

        public static void CopyLvBoard(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyLvBoard(dest, iLayer);
        }

        public static void CopyPresentationCharaBoard(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyPresentationCharaBoard(dest, iLayer);
        }

        public static void CopyStatusBoard(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyStatusBoard(dest, iLayer);
        }

        public static void CopySkillBoard(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopySkillBoard(dest, iLayer);
        }

        public static void CopyAffectionBoard(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyAffectionBoard(dest, iLayer);
        }

        /// <summary>
        /// Same guard-then-forward pattern as the board copies above.
        /// </summary>
        public static void CopyPartyStatus(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyPartyStatus(dest, iLayer);
        }
        public static void CopyCharaIconAccessory(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyCharaIconAccessory(dest, iLayer);
        }
        public static void CopyRarityIcon(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyRarityIcon(dest, iLayer);
        }
        public static void CopyItemIcon(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyItemIcon(dest, iLayer);
        }
        public static void CopyPartyIcon(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyPartyIcon(dest, iLayer);
        }
        public static void CopyAttributeIcon(SpriteStudio.Task dest, int iLayer)
        {
            if ((null == s_m_Instance))
                return;
            s_m_Instance.CopyAttributeIcon(dest, iLayer);
        }
        /// <summary>
        /// A null result means either no instance is registered or the instance returned null, so
        /// callers must check it before use.
        /// </summary>
        public static Task CreatePurchaseItemTask(int iItemId, int iImageId, Action<int, int> successCallback)
        {
            if ((null == s_m_Instance))
                return null;
            return s_m_Instance.CreatePurchaseItemTask(iItemId, iImageId, successCallback);
        }
        public static Task CreatePurchaseCoinTask(Action<int, int> successCallback)
        {
            if ((null == s_m_Instance))
                return null;
            return s_m_Instance.CreatePurchaseCoinTask(successCallback);
        }
        /// <summary>
        /// The uri is forwarded as given and is not checked here.
        /// </summary>
        public static Task CreateWebViewTask(string uri)
        {
            if ((null == s_m_Instance))
                return null;
            return s_m_Instance.CreateWebViewTask(uri);
        }
    }
}

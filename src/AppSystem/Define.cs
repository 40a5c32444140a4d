/*
 * Fixed app settings held as constants and read-only properties, used elsewhere for frame rate,
 * screen base size, render layer and asset locations. Only the asset base URI and the asset list
 * file name have setters. The composed URIs are rebuilt from them on every read, so changing
 * either takes effect immediately.
 */
using UnityEngine;

namespace AppSystem
{
    public static class Define
    {
        public enum EPlatformId
        {
            /// <summary>
            /// NONE is 0, UNITY, iOS and ANDROID follow as 1 to 3, and MANAGE is fixed at 100.
            /// </summary>
            NONE = 0,
            UNITY,
            iOS,
            ANDROID,
            MANAGE = 100,
        }

        private const int c_m_iFPS = 30;

        private const string c_m_FQDN = "203.0.113.10:49206/";

        private static string s_m_AssetBundleUri = "http://203.0.113.10:49206/app06user/AssetBundles/";

        /// <summary>
        /// Virtual screen size that Director.screenSettings scales against to fit the real aspect
        /// ratio.
        /// </summary>
        private const float c_m_vBaseScreenWidht  = 640.0f;
        private const float c_m_vBaseScreenHeight = 1136.0f;

        /// <summary>
        /// Returned by Fade.getLayer as the fade overlay's layer.
        /// </summary>
        private const int c_m_iLayer = 20;

        private static string s_m_AssetListFileName = "AssetList.txt";

        private const string c_m_RemoteNotificationSenderID = "YOUR_PUSH_SENDER_ID";

        public static int FPS
        {
            get { return c_m_iFPS; }
        }

        public static string AssetURI
        {
            get { return s_m_AssetBundleUri; }
            set { s_m_AssetBundleUri = value; }
        }

        public static string AssetListURI
        {
            // Concatenates the current AssetURI and AssetListName at each read, so no separator is
            // added between them.
            get { return AssetURI + AssetListName; }
        }

        public static string AssetListName
        {
            get { return s_m_AssetListFileName; }
            set { s_m_AssetListFileName = value; }
        }

        public static string AssetPlatformURI
        {
            // Always appends the Android folder, whatever platform is running.
            get { return AssetURI + "Android/"; }
        }

        public static string ResourcesAssetList
        {
			get { return "Resource"; }
        }

        public static bool IsDownLoad
        {
            // Constant true; no condition is checked.
            get { return (true); }
        }

        public static float ScreenBaseWidth
        {
            get { return c_m_vBaseScreenWidht; }
        }

        public static float ScreenBaseHeight
        {
            get { return c_m_vBaseScreenHeight; }
        }

        public static int Layer
        {
            get { return c_m_iLayer; }
        }

        public static string RemotNotificationSenderID
        {
            get { return c_m_RemoteNotificationSenderID; }
        }
    }
}

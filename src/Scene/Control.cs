/*
 * Forwards scene requests to one stored scene instance, so callers need no reference to it.
 * SetSceneInstance must run first; until then calls return null, zero or default, or do nothing.
 */
using System;
using AppSystem;

namespace Scene
{
	public static class Control
    {
        /// <summary>
        /// Shared by every method and replaced by each SetSceneInstance call.
        /// </summary>
        private static Base s_m_SceneInstance;

        public static void SetSceneInstance(Base sceneInstance)
        {
            s_m_SceneInstance = sceneInstance;
        }

        public static void LoadResource(ResourceLoadSuccessCallback successCallback, ResourceDefine.ECategory category, int iIndex)
        {
            if (s_m_SceneInstance == null)
            {
                return;
            }
            s_m_SceneInstance.LoadResource(successCallback, category, iIndex);
        }

        public static int GetTotalLoadedResources()
        {
            return (s_m_SceneInstance == null) ? 0 : s_m_SceneInstance.GetTotalLoadedResources();
        }

        public static T RequestNetwork<T>(T obj) where T : Network.ObjBase
        {
            return (s_m_SceneInstance == null) ? default(T) : s_m_SceneInstance.RequestNetwork<T>(obj);
        }

        public static object RunMethod(string methodName, params object[] aParam)
        {
            if (s_m_SceneInstance == null)
            {
                return null;
            }
            Type type = s_m_SceneInstance.GetType();
            // Only public methods are found; a missing name yields null, so Invoke throws inside
            // the try and the error is logged.
            System.Reflection.MethodInfo method = type.GetMethod(methodName);
            object ret = null;
            try
            {
                // Failures inside the called method arrive wrapped, and ret stays null on any
                // caught error.
                ret = method.Invoke(s_m_SceneInstance, aParam);
            }
            catch (Exception e)
            {
                DebugLog.PrintError("type.GetMethod error " + methodName + " " + e.Message, DebugLog.ECategory.ALL);
            }
            return ret;
        }
    }
}

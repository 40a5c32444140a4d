/*
 * Caches the first non-null AndroidBinding.GetAndroidId result statically; a null result is
 * fetched again on the next call.
 */
using UnityEngine;

namespace Common {
	public static class Device {

		private static string s_m_cacheDeviceId;

	    public static string getDeviceId()
		{
	        if( s_m_cacheDeviceId != null ) return s_m_cacheDeviceId;
	        s_m_cacheDeviceId = AndroidBinding.GetAndroidId();
	        return s_m_cacheDeviceId;
	    }
	}
}

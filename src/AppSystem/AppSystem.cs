/*
 * Callback signatures for the IO and resource layer, plus its error codes. The error callbacks
 * take bRetry by ref, so a handler can assign whether the operation is retried, and they also
 * return a bool.
 */
using System;

using OBVEVIO;

using UnityEngine;
using Object = UnityEngine.Object;

namespace AppSystem
{
	public delegate	void	IOSuccessCallback( params object[] aArg );
	public delegate	bool	IOErrorCallback( ref bool bRetry, EIOErrorCode errorCode );

	/// <summary>
	/// Written as System.Object because this file aliases Object to UnityEngine.Object. The
	/// lowercase object in IOSuccessCallback is unaffected by that alias.
	/// </summary>
	public delegate void ResourceDownLoadSuccessCallback( System.Object obj );
	
	public delegate	bool ResourceDownLoadErrorCallback( ref bool bRetry, EIOErrorCode errorCode );
	
	public delegate	void ResourceLoadSuccessCallback( UnityEngine.Object obj );
	
	public delegate	bool IODataCheckCallback( WWW www );
	
	public enum EIOErrorCode
	{
		UNKNOWN,
		DISC_FULL,
	}		
}

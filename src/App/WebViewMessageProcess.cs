/*
 * Delegate for web view message handlers; bClose is passed by ref so a handler can set it.
 */
using UnityEngine;

namespace App
{
	public delegate bool WebViewMessageProcess(ref bool bClose, WebMediatorMessage message);
}

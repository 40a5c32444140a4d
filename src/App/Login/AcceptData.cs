/*
 * Payload type for the login scene, adding no members to SceneAcceptData.
 */
using UnityEngine;

namespace App.Login
{
	public class AcceptData : SceneAcceptData
	{	
	}
}

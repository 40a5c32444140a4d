/*
 * Scene data that always gives its successor, whatever the kind, a new Title payload.
 */
using UnityEngine;

namespace App.Inherit
{
	public class Data : TemporaryData
    {
		protected override SceneAcceptData getAcceptData(Define.ESceneKind kind)
        {
			return new App.Title.AcceptData();
        }
    }
}

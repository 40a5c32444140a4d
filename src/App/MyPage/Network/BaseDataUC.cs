/*
 * Response base whose uc field UCObjBase saves after each successful call.
 */
using UnityEngine;

namespace App.MyPage.Network{
	public class BaseDataUC{
		public string uc;
	}
}

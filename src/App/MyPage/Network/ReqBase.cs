/*
 * Base classes for every request in these files. ObjBase keeps optional success and error
 * callbacks and handles response 1020 in two rounds: it shows a window first, then forces a
 * transition. UCObjBase posts uc before each subclass's fields and, on success, stores the uc from
 * the BaseDataUC reply in the scene data for the next call.
 */
using UnityEngine;
using System;
using Network;

namespace App.MyPage.Network{
	public abstract class ObjBase : App.Network.UserDataObj {

		private Action m_SuccessCallback;
		private Action<bool> m_ErrorCallback;

		public ObjBase(){
			m_SuccessCallback = null;
			m_ErrorCallback = null;
			m_DownLoadStep = EDownLoadStep.NONE;
		}

		public void SetSuccessCallback (Action successCallback){
			m_SuccessCallback = successCallback;
		}

		public void SetErrorCallback (Action<bool> errorCallback){
			m_ErrorCallback = errorCallback;
		}

		/// <summary>
		/// The callback set by SetSuccessCallback runs before successFunc, so for UCObjBase
		/// subclasses it fires before the new uc is stored.
		/// </summary>
		protected sealed override void success () {
			if(m_SuccessCallback != null){
				m_SuccessCallback();
			}
			successFunc ();
		}

		/// <summary>
		/// Ids other than 1020 go to errorFunc. The final bRetry is passed to the error callback,
		/// except on the forced-transition path, which returns before the callback runs.
		/// </summary>
		protected sealed override bool errorProcess ( ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId ){
			bool bErrorRedAdd = false;
			EResId e_res_id = (EResId)iResponseId;
			switch (e_res_id) {
			case EResId.ERROR_DOWNLOAD: {

					bErrorRedAdd = true;

					// The first 1020 opens the window and keeps the incoming flags; while the step
					// is WAIT, a repeat does nothing more.
					switch (m_DownLoadStep) {
					case EDownLoadStep.NONE: {
							openWindow ();
						}
						break;

					// Once the window has closed, a further 1020 clears all three flags and forces
					// the transition.
					case EDownLoadStep.TRANSITION: {
							bOpenWindow = false;
							bOpenSelectWindow = false;
							bRetry = false;

							Control.ForceTransition ();
							return false;
						}
					}

					break;
				}

			default:{
					bErrorRedAdd = errorFunc(ref bOpenWindow,ref bOpenSelectWindow,ref bRetry,iResponseId);
			
					break;
				}
				
			}
			
			if (m_ErrorCallback != null) {
				m_ErrorCallback(bRetry);
			}
			
			return bErrorRedAdd;
		}

		protected override void returnTitleFunc (){
			Control.ForceTransition ();
		}

		protected	virtual		void	successFunc	(){
		}

		protected	virtual	bool	errorFunc	( ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId ){
			return false;
		}

		private enum EDownLoadStep : int {
			NONE = 0,
			WAIT,
			TRANSITION,
		}
		
		private EDownLoadStep m_DownLoadStep;
		
		/// <summary>
		/// The ids after 2100 count up by one: 2101, 2102 and 2103.
		/// </summary>
		protected enum EResId : int {
			ERROR_DOWNLOAD		= 1020,
			APP_RET_NOT_DELETE_CHARA = 2100,
			APP_RET_COST_SHORTAGE,
			APP_RET_IS_END,
			APP_RET_LIMIT_NUM,
		}

		private void openWindow() {
			
			string head = App.Control.GetMessage(257);
			string message = App.Control.GetMessage(258);
			
			openWindow (head,message, ()=>{
				closeWindow();
			});

			m_DownLoadStep = EDownLoadStep.WAIT;
		}
		
		private void closeWindow() {
			
			m_DownLoadStep = EDownLoadStep.TRANSITION;
		}
		
	}

	public abstract class UCObjBase : ObjBase {

		private enum EResustId : int {
			ERROR_CONNECTION_UC		= 310,
		}

		private enum EErrorStep : int {
			NONE = 0,
			WAIT,
			TRANSITION,
		}
		
		private EErrorStep m_ErrorStep;


		protected UCObjBase() : base() {
		}

		/// <summary>
		/// Sealed so that uc always goes first; subclasses add their fields in createPostData. The
		/// cast requires the scene data to be an App.MyPage.Data.
		/// </summary>
		protected sealed override void createPostDataContents () {
			
			addPostData("uc", ((App.MyPage.Data)App.Data.GetSceneTemporaryData ()).NetworkUniqueCode);
			
			createPostData();
		}
		
		protected sealed override void successFunc (){

			((App.MyPage.Data)App.Data.GetSceneTemporaryData ()).NetworkUniqueCode = GetResponseData<BaseDataUC>( ).uc;
			
			success();
		}

		/// <summary>
		/// Handles 310 with the same window-then-transition steps used for 1020 above, and
		/// m_ErrorStep starts at NONE as the enum default. Other ids go to error, and a 310 that
		/// opens the window or waits returns true.
		/// </summary>
		protected sealed override bool errorFunc ( ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId ){
			EResustId e_res_id = (EResustId)iResponseId;
			switch (e_res_id) {
			case EResustId.ERROR_CONNECTION_UC:{
					switch (m_ErrorStep) {
					case EErrorStep.NONE: {
							openWindow ();
						}
						break;
						
					case EErrorStep.TRANSITION: {
							
							bOpenWindow = false;
							bOpenSelectWindow = false;
							bRetry = false;
							
							Control.ForceTransition ();
							
							return false;
						}
					}
					
					break;
				}
				
			default:{
					return error(ref bOpenWindow, ref bOpenSelectWindow, ref bRetry, iResponseId);
			
				}
				
			}
			
			return true;
		}

		protected	virtual	void	success	(){
		}

		protected	virtual	bool	error	( ref bool bOpenWindow, ref bool bOpenSelectWindow, ref bool bRetry, int iResponseId  ){
			return false;
		}

		protected	virtual	void	createPostData	(){
			
		}

		private void openWindow() {
			
			string head = AppSystem.Control.GetMessage(0);
			string message = AppSystem.Control.GetMessage(5);
			
			openWindow (head,message, ()=>{
				closeWindow();
			});
			
			m_ErrorStep = EErrorStep.WAIT;
		}
		
		private void closeWindow() {
			
			m_ErrorStep = EErrorStep.TRANSITION;
		}
	}
}

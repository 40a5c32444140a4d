/*
 * Holds the outcome of one login run in private fields. Subclasses fill them through protected
 * setters, and callers read them through the getters. setResult only marks the task ended and does
 * not store its argument, so IsEnd turns true on ERROR as well as SUCCESS. Success must be read
 * from IsLogin.
 */
namespace OBVEVIO
{
	/// <summary>
	/// RNFのログイン処理の基底. LoginSystem runs one task and reads its result when IsEnd.
	/// </summary>
	public abstract class LoginTask : App.Task
	{
		protected enum EResult
		{
			SUCCESS,
			ERROR,
		}

		private bool m_bEnd;
		private bool m_bLogin;
		private string m_LoginId;
		private string m_ObvevioNickname;
		private string m_AccountName;
		private string m_AccountPass;

		public abstract string GetLoginType();
		public abstract void Start();
		public abstract void StartFromSession(string name = null, string pass = null);

		public override bool IsEnd() { return m_bEnd; }
		public bool IsLogin() { return m_bLogin; }
		public string GetLoginId() { return m_LoginId; }
		public string GetObvevioNickname() { return m_ObvevioNickname; }
		public string GetAccountName() { return m_AccountName; }
		public string GetAccountPass() { return m_AccountPass; }

		/// <summary>
		/// The result value is not kept, so SUCCESS and ERROR end the task alike.
		/// </summary>
		protected void setResult(EResult result) { m_bEnd = true; }
		protected void setLoginFlag(bool bLogin) { m_bLogin = bLogin; }
		protected void setLoginId(string loginId) { m_LoginId = loginId; }
		protected void setObvevioNickname(string nickname) { m_ObvevioNickname = nickname; }

		/// <summary>
		/// The account name and password are always replaced as a pair.
		/// </summary>
		protected void setLoginUser(string name, string pass)
		{
			m_AccountName = name;
			m_AccountPass = pass;
		}
	}
}

namespace OBVEVIO
{
	/// <summary>
	/// RNFのTwitterログイン処理. Twitter sign-in is a service that is not here, so the task ends
	/// without a login, as a cancelled sign-in does.
	/// </summary>
	public class LoginTwitterTask : LoginTask
	{
		public const string LoginType = "tw";

		public override string GetLoginType()
		{
			return LoginType;
		}

		public override void Start()
		{
		}

		public override void StartFromSession(string name = null, string pass = null)
		{
		}

		protected override void exec()
		{
			setResult(EResult.ERROR);
		}
	}
}

namespace OBVEVIO
{
	/// <summary>
	/// RNF(プラットフォーム)サーバーへのリクエスト. JSON bodies, sent to OBVEVIO.Define.URI.
	/// </summary>
	public abstract class NetWorkObj : Network.ObjJson
	{
		protected override string getBaseAddress() { return Define.URI; }

		protected override void createPostData()
		{
			createPostDataContents();
		}

		protected virtual void createPostDataContents() {}
	}
}

namespace App.Prologue
{
	/// <summary>
	/// プロローグシーンのコントロール.
	/// </summary>
	public static class Control
	{
		// BGM停止.
		public static void StopBGM(float fStopTime)
		{
			AppSystem.Control.StopBGM(fStopTime);
		}
	}
}

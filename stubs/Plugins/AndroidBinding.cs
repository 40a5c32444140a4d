// Stand-in for the AndroidBinding plug-in (calls into the Android activity). The device id is
// made once and kept in the data folder; the soft-input setting is only recorded.
using System.IO;

public static class AndroidBinding
{
	public static bool s_m_bSoftInputAdjustNothing;

	public static string GetAndroidId()
	{
		string path = Path.Combine(UnityEngine.Application.persistentDataPath, "android_id.txt");
		if (!File.Exists(path)) File.WriteAllText(path, System.Guid.NewGuid().ToString("N").Substring(0, 16));
		return File.ReadAllText(path);
	}

	public static void SetSoftInputAdjustNothingEnable(bool bEnable) { s_m_bSoftInputAdjustNothing = bEnable; }
}

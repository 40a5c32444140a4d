/*
 * Static access point that forwards panel and cage wipe calls to one registered Wipe instance.
 */
namespace App
{
	public static class WipeControl
	{
		private static Wipe s_m_WipeInstance;
		
		public static void SetInstance(Wipe wipeInstance)
		{
			// Every other member uses this field without a null check, so SetInstance must run
			// before any wipe call.
			s_m_WipeInstance = wipeInstance;
		}
		public static void PanelWipeIn()
		{
			s_m_WipeInstance.PanelWipeIn();
		}
		public static void PanelWipeOut()
		{
			s_m_WipeInstance.PanelWipeOut();
		}
		public static void CageWipeIn()
		{
			s_m_WipeInstance.CageWipeIn();
		}
		public static void CageWipeOut()
		{
			s_m_WipeInstance.CageWipeOut();
		}
		public static bool IsPlaying()
		{
			return s_m_WipeInstance.IsPlaying();
		}
		public static void PanelDisable()
		{
			s_m_WipeInstance.PanelDisable();
		}
		public static void CageDisable()
		{
			s_m_WipeInstance.CageDisable();
		}
		public static void ForceWipeIn()
		{
			s_m_WipeInstance.ForceWipeIn();
		}
	}
}

/*
 * Static entry points that game code calls without holding a scene reference. Scene actions are
 * sent as a method name through Scene.Control.RunMethod, and these names match Director's public
 * methods for all but OutputData. Timing goes straight to App.Control and music to
 * AppSystem.Control.
 */
namespace App.Game
{
	public static class Control
	{
		public static void	Clear()
		{
			// The call is made by string, so renaming a Director method needs this string changed
			// too.
			Scene.Control.RunMethod("Clear");
		}

		public static void	GameOver()
		{
			Scene.Control.RunMethod("GameOver");
		}

		public static void	Resign()
		{
			Scene.Control.RunMethod("Resign");
		}

		public static void TimeStart()
		{
			App.Control.TimeStart();
		}

		public static void TimeStop()
		{
			App.Control.TimeStop();
		}

		public static void	PlayBGM()
		{
			AppSystem.Control.PlayBGM();
		}

		public static void	StopBGM()
		{
			AppSystem.Control.StopBGM();
		}

		public static void	ChangeBossBGM()
		{
			Scene.Control.RunMethod("ChangeBossBGM");
		}

		public static void OutputData(OutputBase data)
		{
			Scene.Control.RunMethod("OutputData", data);
		}

		public static void	ClearComebackData()
		{
			Scene.Control.RunMethod("ClearComebackData");
		}

		public static void	TransitionTitle()
		{
			Scene.Control.RunMethod("TransitionTitle");
		}

		public static void	ReturnQuest()
		{
			Scene.Control.RunMethod("ReturnQuest");
		}

		public static void	ReturnEventQuest()
		{
			Scene.Control.RunMethod("ReturnEventQuest");
		}

		public static void	ReturnHome()
		{
			Scene.Control.RunMethod("ReturnHome");
		}
	};
}

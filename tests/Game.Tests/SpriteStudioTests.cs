/*
 * Tests SpriteStudio.Obj playback by building a ten-frame, two-part animation, starting it, and
 * stepping Engine.Frame until it stops playing. framesUntilEnd counts those steps and stops at
 * 100, so a stuck animation fails an assertion instead of hanging. The tests check the final frame
 * after one and two loops, reverse play down to frame 0, and the user-data value appearing at
 * frame 3.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>The project's SpriteStudio.Obj driving a stand-in sprite through the engine's frames.</summary>
	public class SpriteStudioTests
	{
		// 10 frames at 30 fps: one frame of the animation per engine frame; part 0 has a user-data key of 7 at frame 3.
		static SpriteStudio.Obj newObj()
		{
			var anim = new SsAnimation { m_iFrameCount = 10, m_iFPS = 30, m_aPart = new[] {
				new SsPartRes { m_Name = "root", Type = SsPartType.Root },
				new SsPartRes { m_Name = "part", ParentId = 0, m_Rect = new Rect(-10, -10, 20, 20),
					m_aUserData = new[] { new SsUserDataKey { m_iFrame = 3, m_Value = new SsUserDataKeyValue { IsNum = true, Num = 7 } } } } } };
			var obj = new SpriteStudio.Obj(anim);
			// The range 0 to 9 spans all ten frames, so forward play is expected to stop on 9.
			obj.SetStartEndFrame(0, 9);
			return obj;
		}

		static int framesUntilEnd(SpriteStudio.Obj obj)
		{
			int i = 0;
			for (; obj.IsPlaying() && i < 100; i++) Engine.Frame();
			return i;
		}

		[Fact]
		public void ForwardPlayEndsAtItsEndFrameAfterPlayCountLoops()
		{
			var once = newObj();
			once.SetPlayCount(1);
			once.Play();
			int iOnce = framesUntilEnd(once);
			Assert.Equal(9f, once.GetFrame());

			var twice = newObj();
			twice.SetPlayCount(2);
			twice.Play();
			// Two loops should take about twice the frames of one; the range allows one engine
			// frame either way.
			Assert.InRange(framesUntilEnd(twice), 2 * iOnce - 1, 2 * iOnce + 1);
			Assert.Equal(9f, twice.GetFrame());
		}

		[Fact]
		public void ReversePlayRunsBackwards()
		{
			var obj = newObj();
			obj.SetPlayCount(1);
			obj.SetPlayDirectionReverse();
			// Reverse play starts from the end frame, so one step must lower it and the run ends
			// on frame 0.
			obj.SetFrame(9);
			obj.Play();
			Engine.Frame();
			float fAfterOne = obj.GetFrame();
			Assert.True(fAfterOne < 9f);
			framesUntilEnd(obj);
			Assert.Equal(0f, obj.GetFrame());
		}

		[Fact]
		public void UserDataKeyFiresAtItsFrame()
		{
			var obj = newObj();
			obj.SetLoop(false);
			obj.Play();
			while (obj.GetFrame() < 3f)
			{
				// Until frame 3 is reached, part 0's flag must still read 0.
				Assert.Equal(0, obj.GetUserFlag(0));
				Engine.Frame();
			}
			Assert.Equal(7, obj.GetUserFlag(0));
		}
	}
}

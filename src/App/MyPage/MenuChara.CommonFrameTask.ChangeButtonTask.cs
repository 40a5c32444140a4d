/*
 * A page-change button whose animation 1 loops while the button is usable. Pressing stops the
 * loop, starting or enabling restarts it, and disabling pauses it; it plays the page-move system
 * sound and gives the base button part 0 and push animation 0.
 */
using UnityEngine;

namespace App.MyPage
{
    public partial class MenuChara : MenuBaseObj
    {
        private partial class CommonFrameTask : MenuTask
        {
            private class ChangeButtonTask : MenuObj.MenuBaseTask.ButtonBaseTask
            {
                public ChangeButtonTask() { }

                protected override int getPushAnimation() { return 0; }
                protected override int getSEIndex() { return (int)PartsDefine.EPartVoice.SYS_MOVE_PAGE; }

                protected override void press()
                {
                    setLoop(false);
                }

                protected override void startUp()
                {
                    reset();
                }

                /// <summary>
                /// startUp and enable both call this, so the button comes back to the same looping
                /// animation whichever way it becomes usable.
                /// </summary>
                protected override void reset()
                {
                    playAnimation(1);
                    setLoop(true);
                }

                protected override void enable()
                {
                    reset();
                }

                protected override void disable()
                {
                    pause();
                }

                protected override int getButtonPartNo()
                {
                    return 0;
                }
            }
        }
    }
}

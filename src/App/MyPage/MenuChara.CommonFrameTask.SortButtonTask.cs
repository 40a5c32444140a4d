/*
 * The sort button of the character menu; it only sets its label to the FILTER_ARRANGEMENT message
 * on initialize, on top of the shared sort button.
 */
using UnityEngine;

namespace App.MyPage
{
    public partial class MenuChara : MenuBaseObj
    {
        private partial class CommonFrameTask : MenuTask
        {
            private class SortButtonTask : MenuObj.MenuBaseTask.CommonSortButtonTask
            {
                public SortButtonTask() { }

                private string getMessage(EMessage eIndex) { return getMessage((int)eIndex); }

                protected override void initialize()
                {
                    base.initialize();

                    SetText(getMessage(EMessage.FILTER_ARRANGEMENT));
                }
            }
        }
    }
}

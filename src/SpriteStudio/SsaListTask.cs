/*
 * Task base for sprite animations taken from an animation list. Setting a list or loading one
 * starts with its first animation, and replaceAnimation switches to another by its index in the
 * list.
 */
using UnityEngine;

namespace SpriteStudio
{
    public abstract class SsaListTask : Task
    {
        protected SsaListTask()
        {
        }

        public void SetAnimationList(SpriteStudioAnimationList animationList)
        {
            m_AnimationList = animationList;
            this.SetObjData(new Obj(m_AnimationList.GetAnimation(0)));
        }

        public void SetActiveGameObject(bool bFlag)
        {
            this.getGameObject().SetActive(bFlag);
        }

        protected void replaceAnimation(int iIndex)
        {
            SsAnimation animation = m_AnimationList.GetAnimation(iIndex);
            // A null animation from the list leaves the current one in place.
            if (animation == null)
            {
                return;
            }

            this.replaceAnimation(animation);
        }

        protected override void loadSuccess(UnityEngine.Object obj)
        {
            // The loaded object must be an animation list; base.loadSuccess receives its first
            // animation.
            m_AnimationList = obj as SpriteStudioAnimationList;
            obj = m_AnimationList.GetAnimation(0);

            base.loadSuccess(obj);
        }

        protected SpriteStudioAnimationList m_AnimationList;
    }
}

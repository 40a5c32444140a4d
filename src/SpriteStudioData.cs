/*
 * Serializable description of a combined display, held as a component on a GameObject. Each
 * OutputParameter is one part: its SsAnimation, local position and scale, draw priority, Unity
 * layer, clip frame ranges and text entries. CombineTask reads m_OutputParamList in order, so list
 * positions become part indices, and each part's animation list order becomes its animation
 * numbers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpriteStudioData : MonoBehaviour
{
	[System.Serializable]
	public class OutputTextParameter
	{
        public Color32 m_FontColor;
        public String m_Text;
        public Vector3 m_vPos;
        public Vector3 m_vScale;
        public SpriteStudio.TextManager.InterfaceObj.EPivot m_Pivot;
        public SpriteStudio.TextManager.InterfaceObj.EEffect m_Effect;
        public Color m_EffectColor;
        public Vector2 m_vEffectDistance;
        /// <summary>
        /// Part the text attaches to. EntryText also uses it as the index for every later text
        /// setting.
        /// </summary>
        public int m_iParentPartNo;
        public int m_iFontId;
    };
    
	[System.Serializable]
	public class OutputAnimationParameter
	{
        public string m_DefineName = null;
		public float m_fStartFrame;
		public float m_fEndFrame;
	};

	[System.Serializable]
	public class OutputParameter
	{
		public SsAnimation m_SsAnimation;
		public Vector3 m_vPos;
		public Vector3 m_vScale;
        public int m_iPriority;
        public int m_iLayer;
		public List<OutputAnimationParameter> m_AnimationParamList;
		public List<OutputTextParameter> m_TextParamList;

		public OutputParameter()
		{
			m_AnimationParamList = new List<OutputAnimationParameter>();
			m_TextParamList = new List<OutputTextParameter>();
		}

		public OutputParameter( SsAnimation animation, Vector3 vPos, Vector3 vScale, int iPriority, int iLayer, List<OutputAnimationParameter> animationParamList, List<OutputTextParameter> textParamList )
		{
			m_SsAnimation = animation;
			m_vPos = vPos;
            m_vScale = vScale;
            m_iPriority = iPriority;
            m_iLayer = iLayer;
			m_AnimationParamList = animationParamList;
			m_TextParamList = textParamList;
		}
	};

	public List<OutputParameter> m_OutputParamList = new List<OutputParameter>();
};

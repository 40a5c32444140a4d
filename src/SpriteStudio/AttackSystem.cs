/*
 * Index constants for SpriteStudio animation lists, with one static class per animation set, plus
 * an interface for placing objects under a parent. Each constant numbers an entry of its set's
 * list, counting from 0. The classes are independent, so the same name can carry different
 * numbers: c_m_attack00 is 2 in AnimationListDefine_CharaS but 0 in AnimationListDefine_Enemy.
 */
using UnityEngine;

#region SpriteStudio
namespace SpriteStudio
{
	//----------------------------------------------------------------
	//
    // AnimationList列挙
	//
	public static class AnimationListDefine_AttackEffect
	{
		/// <summary>
		/// The atk00001 to atk00004 entries take indices 0 to 3, and the hit entries follow at 4 to
		/// 6, so hit number n sits at n+3 (hit00002 is 5).
		/// </summary>
		public const int c_m_atk00001 = 0;
		public const int c_m_atk00002 = 1 ;
		public const int c_m_atk00003 = 2 ;
		public const int c_m_atk00004 = 3 ;
		public const int c_m_hit00001 = 4 ;
		public const int c_m_hit00002 = 5 ;
		public const int c_m_hit00003 = 6 ;
	}


	//----------------------------------------------------------------
	//
    // AnimationList列挙
	//
	public static class AnimationListDefine_Chara
	{
		/// <summary>
		/// Footwork and evolution entries interleave: the footwork entries sit at 0 and 3 with the
		/// two evolution entries between them, so the suffix digits do not give the index.
		/// </summary>
		public const int c_m_footwork000 = 0;
		public const int c_m_evolution000 = 1 ;
        public const int c_m_evolusion001 = 2 ;
		public const int c_m_footwork001 = 3 ;
	}


	//----------------------------------------------------------------
	//
    // AnimationList列挙
	//
	public static class AnimationListDefine_CharaB
	{
		/// <summary>
		/// Only two entries, so the valid indices here are 0 and 1.
		/// </summary>
		public const int c_m_footwork = 0;
		public const int c_m_evolution000 = 1 ;
	}
	

	//----------------------------------------------------------------
	//
    // AnimationList列挙
	//
	public static class AnimationListDefine_CharaS
	{
		/// <summary>
		/// The attack variants are not adjacent: attack00 is 2, attack01 is 6 and attack_melee is
		/// 8, with enter, leave, blowoff and clear between them.
		/// </summary>
		public const int c_m_footwork00 = 0;
        public const int c_m_damage = 1;
        public const int c_m_attack00 = 2 ;
        public const int c_m_enter = 3 ;
        public const int c_m_leave = 4 ;
        public const int c_m_blowoff = 5 ;
        public const int c_m_attack01 = 6 ;
        public const int c_m_clear = 7 ;
        public const int c_m_attack_melee = 8 ;
	}
	
	//----------------------------------------------------------------
	//
    // AnimationList列挙
	//
	public static class AnimationListDefine_Effect
	{
        /// <summary>
        /// Fifteen consecutive entries, from 0 to 14, with no gaps.
        /// </summary>
        public const int c_m_start = 0;
        public const int c_m_get = 1;
        public const int c_m_twinkle = 2;
        public const int c_m_attackup = 3;
        public const int c_m_coinup = 4;
        public const int c_m_damagedown = 5;
        public const int c_m_allattack = 6;
        public const int c_m_cure = 7;
        public const int c_m_skill = 8;
        public const int c_m_invocationskill = 9;
        public const int c_m_friendbonus = 10;
        public const int c_m_birthdaybonus = 11;
        public const int c_m_specialbonus = 12;
        public const int c_m_powerup = 13;
        public const int c_m_sealed = 14;
	}
	

	//----------------------------------------------------------------
	//
    // AnimationList列挙
	//
	public static class AnimationListDefine_Enemy
	{
		/// <summary>
		/// attack01 to attack14 sit at their number plus 3 (attack03 is 6, attack14 is 17).
		/// footwork01 to footwork14 sit at their number plus 17 (footwork01 is 18, footwork14 is
		/// 31). attack00 at 0 and footwork00 at 3 break the pattern.
		/// </summary>
		public const int c_m_attack00 = 0;
        public const int c_m_damage = 1 ;
        public const int c_m_dead = 2 ;
        public const int c_m_footwork00 = 3 ;
        public const int c_m_attack01 = 4 ;
        public const int c_m_attack02 = 5 ;
		public const int c_m_attack03 = 6;
		public const int c_m_attack04 = 7;
		public const int c_m_attack05 = 8;
		public const int c_m_attack06 = 9;
		public const int c_m_attack07 = 10;
		public const int c_m_attack08 = 11;
		public const int c_m_attack09 = 12;
		public const int c_m_attack10 = 13;
		public const int c_m_attack11 = 14;
		public const int c_m_attack12 = 15;
		public const int c_m_attack13 = 16;
		public const int c_m_attack14 = 17;
        public const int c_m_footwork01 = 18 ;
        public const int c_m_footwork02 = 19 ;
        public const int c_m_footwork03 = 20 ;
        public const int c_m_footwork04 = 21 ;
        public const int c_m_footwork05 = 22 ;
        public const int c_m_footwork06 = 23 ;
        public const int c_m_footwork07 = 24 ;
        public const int c_m_footwork08 = 25 ;
        public const int c_m_footwork09 = 26 ;
        public const int c_m_footwork10 = 27 ;
        public const int c_m_footwork11 = 28 ;
        public const int c_m_footwork12 = 29 ;
        public const int c_m_footwork13 = 30 ;
        public const int c_m_footwork14 = 31 ;
	}
	

	//----------------------------------------------------------------
	//
    // AnimationList列挙
	//
	public static class AnimationListDefine_Item
	{
		/// <summary>
		/// Three entries, from 0 to 2.
		/// </summary>
		public const int c_m_coin = 0;
		public const int c_m_heart = 1 ;
		public const int c_m_star = 2;
	}

	#region Parent
	//----------------------------------------------------------------
	//
    // 配置用関数定義(IF)
	//
	public interface IParentObject
	{
		/// <summary>
		/// Implementers must provide both overloads. The second one takes a Vector3 in vPosition in
		/// addition to the parent.
		/// </summary>
		void SetParentGameObject( GameObject parentGameObj);
		void SetParentGameObject( GameObject parentGameObj, Vector3 vPosition);
	}
	#endregion

}
#endregion

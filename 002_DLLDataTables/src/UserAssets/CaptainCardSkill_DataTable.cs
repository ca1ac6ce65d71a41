using System.Collections.Generic;

namespace DLL_DataTables.UserAssets
{
	/// <summary>
	/// Skill effect row shared by the captain, crew and ship skill tables.
	/// </summary>
	public class CardSkillEffectDesc : DLL_DataTables._CommonClasses.SkillEffectDesc
	{	// sid	effect_type	clv	as_value1	as_value2	as_value3	as_value4	turn	icon1	icon2	desc	t_desc	c_skill_desc	c_ingame_skill_desc
		public int 		sid;
		public string 	icon1;
		public string 	icon2;
		public string 	desc;
		public string 	c_skill_desc;
		public string 	c_ingame_skill_desc;
	}

	public class CaptainCard_Skill_Effects_DataTable
	{
		public List<CardSkillEffectDesc> skilleffectlist = new List<CardSkillEffectDesc>();		// '발동방식/특수발동..공격수에 따른 데미지 감소 스킬

		protected bool bOpti = false;
		
		/// <summary>
		/// Only marks the table optimized. It builds no index and checks nothing.
		/// </summary>
		public void Optimize()
		{
			if(bOpti==true)	return;
			bOpti = true;
		}
	}
}

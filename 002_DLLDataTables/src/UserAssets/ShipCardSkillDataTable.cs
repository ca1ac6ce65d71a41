using System.Collections.Generic;

namespace DLL_DataTables.UserAssets
{
	public class ShipCardSkillDataTable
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

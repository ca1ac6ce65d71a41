/*
 * Holds card rows for lobby loading, each with card id, name, bundle, icons, grade, level, hp and
 * two skill descriptions.
 */
using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.UserAssets
{
	public class LoadingDesc
	{
		public int type;
		public int rarity;
		public string type_band;
		public string c_band;
		public int cidx;
		public string c_name;
		public string bundle;
		public string icon;
		public int grade;
		public int bb_id;
		public int clv;
		public int chp;
		public string icon1;
		public string icon2;
		public string c_skill_desc1;
		public string c_skill_desc2;
	}

	//로비 로딩시 참조할 카드정보...
	public class LoadingDataTable
	{
		public List<LoadingDesc>	contents = new List<LoadingDesc>();

		protected	bool			bOpti = false;
		protected	bool			bValid = false;
		
		/// <summary>
		/// Optimize does nothing, so there is no index and contents must be searched directly.
		/// </summary>
		public void Optimize()
		{
		}
	}
}

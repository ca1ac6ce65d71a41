/*
 * Holds client-side display rows for dice options. Each row pairs an option type with a min and
 * max range plus caption, icon, effect and description strings.
 */
using System.Collections.Generic;

namespace DLL_DataTables.UserAssets
{
	public class OptCaptionDesc
	{
		public DLL_Common.Enums.eDiceOpt dice_opt;
		public int min;							// 50
		public int max;							// 100
		public string opt_min;					// 최소 50%
		public string opt_max;					// 최대 100%
		public string opt_name;					// Share More
		public string opt_icon;
		public string opt_icon_mini;
		public string opt_effect;
		public string opt_desc;
	}

	public class DiceOptsClientDataTable
	{
		public List<OptCaptionDesc> opt_range_list = new List<OptCaptionDesc>();

		protected bool bOpti = false;
		protected bool bValid = false;

		/// <summary>
		/// Optimize has no body, so bOpti and bValid stay false and no lookup is built.
		/// </summary>
		public void Optimize()
		{
		}
	}
}

/*
 * Holds a min and max range per eDiceOpt value as a plain list, with no lookup or checks.
 */
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;

namespace DLL_DataTables.Clients
{
	// 기존 시퀀스에서 관리되는 타입
	public class OptMinMaxRange
	{
		public eDiceOpt dice_opt;
		public int min;
		public int max;
	}

	public class DiceOptClientTable
	{
        public List<OptMinMaxRange> opt_range_list = new List<OptMinMaxRange>();
	}
}

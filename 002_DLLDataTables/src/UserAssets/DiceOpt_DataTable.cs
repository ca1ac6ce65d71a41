using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_DataTables.UserAssets
{
	public class OptRate
	{
		public DLL_Common.Enums.eDiceOpt dice_opt;
		public int rate;
	}

	// 재굴림시 사용하는 퀄리티의 비율
	public class RangeQualityRate
	{
		public int cnt_total_slot;		// 행성의 총 보상슬롯 갯수에 따라서 최소~최대로 구분
		public int ref_slot_range_list;	// 각 옵션의 구간 퀄리티의 옵션셋
		public int rate;				// 각 구간 퀄리티별 적용률 {90,60,30,0}
	}

	public class SlotQualityDesc
	{
		public int idx;
		public DLL_Common.Enums.eSlotType opt_type;
		public int opt_slot_idx;
		public DLL_Common.Enums.eOptRange range_type;
	}

	/// <summary>
	/// min and max are kept as loaded. Unlike the dice gauge bands, nothing here orders them.
	/// </summary>
	public class OptValueDesc
	{
		public eOptRange range_type;					// 옵션 구분
		public eDiceOpt dice_opt;						// 옵션 타입
		public int min;									// 옵션 최소값
		public int max;									// 옵션 최대값
	}

	public class DiceOptDataTable
	{		
		public List<OptRate>				reroll_opt_rate		= new List<OptRate>();			// 재굴림할 시 옵션 타입별 확률표
		public List<RangeQualityRate>		reroll_quality_rate	= new List<RangeQualityRate>();
		public List<SlotQualityDesc>		slot_quality_list	= new List<SlotQualityDesc>();
		public List<OptValueDesc>			opt_value_list		= new List<OptValueDesc>();

		protected bool bOpti = false;
		protected bool bValid = false;
		
		/// <summary>
		/// Empty body: nothing is indexed or checked, so repeated rows load unchanged and bOpti and
		/// bValid stay false.
		/// </summary>
		public void Optimize()
		{
		}
	}
}

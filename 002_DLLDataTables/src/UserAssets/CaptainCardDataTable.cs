using System.Collections.Generic;
using DLL_DataTables._CommonClasses;
using DLL_Common.Enums;

namespace DLL_DataTables.UserAssets
{
	// 선장 카드 특성 치트표
	public class CaptainCardLevelStatDesc
	{
		//cidx	clv	maxhp	fb_dodge	u_cnt	u_gold	as_id	as_chargeup	ingame_gold	[TTL]캡틴타입별 레벨별 스텟표
		public int cidx;
		public int clv;
		public int maxhp;
		public double fb_dodge;
		public int u_cnt;
		public int u_gold;
		public int as_id;
		public int as_chargup;
		public int ingame_gold;
	}

	public class CaptainCardDataTable
	{
		public List<CaptainCardDesc>				card_list		= new List<CaptainCardDesc>();			// 선장 카드 특성 레벨 치트시트
		public List<CaptainCardLevelStatDesc>		card_lvlist		= new List<CaptainCardLevelStatDesc>();	
		public List<CardLevelupCaptionDesc>			levelupcaption	= new List<CardLevelupCaptionDesc>();	// 카드 레벨의 캡션들의 익셀시트

		protected	bool								bOpti = false;
		
		/// <summary>
		/// Only sets the flag. This table builds no index, so captain rows are reached through the
		/// lists.
		/// </summary>
		public void Optimize()
		{
			// Later calls return at once, so rows added after the first call get no further work.
			if(bOpti == true)	return;

			bOpti = true;
		}
	}
}

using System.Collections.Generic;
using DLL_DataTables._CommonClasses;

namespace DLL_DataTables.UserAssets
{
	//선장카드, 기본형 구분 없이 1곳에 모아서 따로 관리
	public class ShipCardDesc
	{	// cidx	name c_name grade icon gold bb_id bb_id bb_id bb_id bb_id_rate bb_id_rate bb_id_rate bb_id_rate 	loading_img idle_img skill_icon skill_anim c_skill_name c_skill_type count_type
		public int cidx;
		public string c_name;
		public string c_desc;
		public int grade;
		public string icon;
        public int gold;
		public int bb_id;

		public string c_skill_name;
        public string c_skill_type;
        public string get_card_anim_name;
		
		public int bot_pool;								// 봇에게 배분해줄 시 카드의 성격군 idx
		public string bot_conditon;							// 봇에게 배분해줄 시 카드의 사용가능 확률

		public int extra_count;								// 선장 고유 횟수
		public DLL_Common.Enums.GameRoom.eCrewTemplate template_type;		// 캐릭터 템플릿 정보
	}

	public class ShipCardLevelStatDesc
	{
		public int cidx; // 공통아이디
		/// <summary>
		/// Named lv here, while the captain and crew level stat tables use clv.
		/// </summary>
		public int lv; // 기본스텟표는 1레벨
		
		public int u_cnt; // 스텟2
		public int u_gold; // 스텟3 - 업그레이드에 필요한 소모량
		public int cap_gold; // 스텟4 - 캡틴에 필요한 소모량
		public int cap_cost; // 스텟5 - 캡틴에 필요한 코스트			

		public int as_id; // 스텟6 - 스킬 스텟 인덱스
		public int as_chargup; // 스텟7 - 스킬 스텟 증가량

		public int start_charge; // 스텟8
		public int ingame_gold; // 스텟9
	}

	// 승선원책의 카드
	public class ShipCardDataTable
	{
		public List<ShipCardDesc>		card_list		= new List<ShipCardDesc>();			// 선원 카드 특성 레벨 치트시트
		public List<ShipCardLevelStatDesc>	card_lvlist		= new List<ShipCardLevelStatDesc>();	

		public List<CardLevelupCaptionDesc>	levelupcaption	= new List<CardLevelupCaptionDesc>();// 카드 레벨의 캡션들의 익셀시트

		protected	bool bOpti = false;
		
		/// <summary>
		/// Only marks the table optimized. Unlike CrewCardDataTable, it builds no cidx dictionary
		/// and has no duplicate check.
		/// </summary>
		public void Optimize()
		{
			if(bOpti==true)	return;

			bOpti = true;
		}
	}
}

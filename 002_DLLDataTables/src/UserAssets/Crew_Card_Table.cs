using System.Collections.Generic;
using DLL_DataTables._CommonClasses;
using DLL_Common.Enums;

namespace DLL_DataTables.UserAssets
{
	// 승선원책의 카드 1
	public class CrewCardDesc
	{	// cidx	name c_name c_desc	rarity grade grade bb_id bb_id bb_id bb_id bb_id_rate bb_id_rate bb_id_rate bb_id_rate loading_img idle_img skill_icon skill_anim c_skill_name c_skill_type
		public int cidx;
		public string c_name;
		public string c_desc;
		public int grade;
		public string icon;
        public string portrait;

        public int gold;
		public int bb_id;
		public string c_skill_name;
        public string c_skill_type;
        public string get_card_anim_name;
        
        public int bot_pool;									// 봇에게 배분해줄 시 카드의 성격군 idx
        public string bot_conditon;								// 봇에게 배분해줄 시 카드의 사용가능 확률

        public DLL_Common.Enums.GameRoom.eCrewTemplate template_type;					// 캐릭터 템플릿 정보
		public int extra_count;									// 선장 고유 횟수

        public int bot_before_use;                              // 봇의 '전투시작'때 카드 사용 확률
        public int bot_after_use;                               // 봇의 '전투종료'때 카드 사용 확률

 		public string bundle;					// 캐릭터 정보 번들 이름
	}

	// 승선원 레벨별 스텟 표
	public class CrewCardLevelStatDesc
	{
		public int cidx; // 공통아이디
		public int clv; // 기본스텟표는 1레벨
		public int maxhp; // 스텟1
		public int u_cnt; // 스텟2
		public int u_gold; // 스텟3 - 업그레이드에 필요한 소모량
		public int as_id; // 스텟4
		public int ingame_gold; // 스텟6
	}

    //레어별 카드 교체할 카드 리스트 
    public class CrewCardChangeDesc
    {
        public int cardidx;
        public int rarity;
        public int change_cardidx;
    }

	// 모든 승선원책의 카드
	public class CrewCardDataTable
	{
		public List<CrewCardDesc> card_list = new List<CrewCardDesc>();							// 선원 카드 특성 레벨 치트시트
		public List<CrewCardLevelStatDesc> card_lvlist = new List<CrewCardLevelStatDesc>();		

		public List<CardLevelupCaptionDesc> levelupcaption = new List<CardLevelupCaptionDesc>();	// 카드 레벨의 캡션들의 익셀시트
        public List<CrewCardChangeDesc> change_card_list = new List<CrewCardChangeDesc>();          // 인게임 레어별 교체 카드 리스트

        /// <summary>
        /// Filled by Optimize and keyed by cidx. It is empty until Optimize runs.
        /// </summary>
        public Dictionary<int, CrewCardDesc> dic_card_list = new Dictionary<int, CrewCardDesc>();

        protected bool bOpti = false;
        protected bool bValid = false;

        /// <summary>
        /// Runs once. On a repeated cidx the first card stays in dic_card_list and bValid is set,
        /// so Valid throws.
        /// </summary>
        public void Optimize()
        {
            if (bOpti == true) return;

            foreach (CrewCardDesc node in card_list) {
                if (dic_card_list.ContainsKey(node.cidx))
                    bValid = true;
                else
                    dic_card_list.Add(node.cidx, node);
            }

            bOpti = true;
        }

        /// <summary>
        /// Only reports what Optimize found. Called before Optimize, it never throws.
        /// </summary>
        public void Valid()
        {
            if (bValid)
                throw new System.Exception("CrewCardDataTable Valid");
        }
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using DLL_Common;
using DLL_Common.Enums;
using GameRoom = DLL_Common.Enums.GameRoom;

namespace DLL_DataTables.Bot
{
    // 기존 시퀀스에서 관리되는 타입
    public class BotLevelDesc
    {
        public int idx;						// index
        public int bbid;
        public int group;                     // botdeck 그룹 id,  dkRace당 login1,2 2개
        public int match_idx;				// 패치순서			1/8(1,2,3,4,5,6,7,8)

        public string streakwin;				// 연승조건 : 2,4,5(이어서 연승 조건달성시)
        public List<int> streakwin_list = new List<int>();

        public int btpt_min;					// 유저보드 보드점수 하한선
        public int btpt_max;					// 유저보드 보드점수 상한선

        public int bot_league_grade;			// 봇의 리그승급 or 강등 / 승리, 패배 or 승리, 패배 : 4(승,패),3,1,2
        public int bot_btpt_min;				// 봇 점수 최소값
        public int bot_btpt_max;				// 봇 점수 최대값

        public int gold_base;
        public int gold_min;
        public int gold_max;

        public int round_usingskill;          // 조건 추가됨 봇의 스킬연속 사용하는 회수
        public int rateusingskill;            // 조건 추가됨 봇의 스킬사용하는 확률

        public int dice_fake_round;			// 회피 최소실행 라운드(1보정)
        public int dice_rate_fake;			// 회피사용 확률(10000 분의)

        public int dice_lowhigh_rate;			// 고 주사위로 회피확률 (10000 분의)

        public int dice_smart_round;			// 고/저 최소실행 라운드(1보정)
        public int dice_smart_rate;			// 고/저 사용확률(10000 분의)

        public int cb_rate;					// 함포확률(10000 분의)

        public int enemy_tile_rate;			// 상대딱지에 대한 비율(10000 분의)
        public int empty_tile_rate;			// 빈칸에 대한 비율(10000 분의)
        public int my_tile_rate;              // 내딱지에 대한 비율(10000 분의)

        public int ref_mdice_idx;               // reference mdice_desc index

        public int bdice_idx;					// 사용주사위
        public int isfix;						// 확정여부
        public int ref_bot_idx;               // 수동봇덱 참조하는 경우 참조 인덱스



    }

    // 수동봇덱
    public class BotRandomDeck
    {
        public int idx;                       // index		
        public int mincaptinlv;               // 캡틴 레벨 최수1~
        public int maxcaptinlv;               // 캡틴 레벨 최대1~
        public int mincrewlv;                 // 크류 레벨 최수1~
        public int maxcrewlv;                 // 크류 레벨 최대1~
        public int minshiplv;                 // 쉽 레벨 최수1~
        public int maxshiplv;                 // 쉽 레벨 최대1~
        public int bot_level;                 // 봇덱 레벨
        public int crewgrade1;                // 크류 랜덤확률 희귀도1
        public int crewgrade1_minlv;          // 클류 랜덤확룔 희귀도1 : 크류 최소 레벨
        public int crewgrade1_maxlv;          // 클류 랜덤확룔 희귀도1 : 크류 최대 레벨
        public int crewgrade2;                // 크류 랜덤확률 희귀도2
        public int crewgrade2_minlv;          // 클류 랜덤확룔 희귀도2 : 크류 최소 레벨
        public int crewgrade2_maxlv;          // 클류 랜덤확룔 희귀도2 : 크류 최대 레벨
        public int crewgrade3;                // 크류 랜덤확률 희귀도3
        public int crewgrade3_minlv;          // 클류 랜덤확룔 희귀도3 : 크류 최소 레벨
        public int crewgrade3_maxlv;          // 클류 랜덤확룔 희귀도3 : 크류 최대 레벨
        public int crewgrade4;                // 크류 랜덤확률 희귀도4
        public int crewgrade4_minlv;          // 클류 랜덤확률 희귀도4 : 크류 최소 레벨
        public int crewgrade4_maxlv;          // 크류 랜덤확률 희귀도4 : 크류 최대 레벨
    }

    // 수동배치된 봇덱 타입
    public class BotFixDeck
    {
        public int idx;						// captin_idx

        public int captin_idx;
        public int captin_lv;

        public int ship_idx;
        public int ship_lv;

        public int crew1_idx;
        public int crew1_lv;

        public int crew2_idx;
        public int crew2_lv;

        public int crew3_idx;
        public int crew3_lv;

        public int crew4_idx;
        public int crew4_lv;

        public int crew5_idx;
        public int crew5_lv;

    }

    // 기존에서 관리되던 콘솔 파일
    public class BotCaptureDesc
    {
        public int idx;						// index 14
        public int bbid;						// 타일번호

        public int round;						// 최소라운드

        public int fortress_min;				// 성계보유수 최소
        public int fortress_max;				// 성계보유수 최대

        public int under_hp;					// 기준 HP

    }

    // 스킬사용유무를 결정하는 함수
    // 조건: 체크 변수만 받아온다.
    // 즉, 여기서 특정값들을 체크해서 유무를 결정
    public class UsingSkillHelper
    {
        public int idx;
        public string conditions;
        public int v1;
        public int v2;
    }

    // bbid로 match_idx 범위 계산 테이블(봇덱 인식범위 계산)
    public class BotMatchLeveling
    {
        public int bbid;
        public int min;
        public int max;
    }

    public class BotName
    {
        public int min_bbid;
        public int max_bbid;
        public string name;
    }

    // bbid 당 bdice_idx별 위험도 처리
    public class BotMdiceDesc
    {
        public int bbid;
        public int rate;
        public int mdice_idx;
    }

    public class LowHighScoreNode
    {
        public string score_type;
        public int score;
    }

    public class LowHighConsts
    {
        public int my;
        public int enemy;
        public int boss;
        public int empty;
    }


    public class BotTemplate
    {
        // index
        public int idx;

        // 봇의 레벨
        public int bot_level;

        // 출현 확률 
        public int apear_rate;

        // 캡틴
        public GameRoom.eCrewTemplate captain;
        public GameRoom.eCrewTemplate ship;
        public GameRoom.eCrewTemplate crew1;
        public GameRoom.eCrewTemplate crew2;
        public GameRoom.eCrewTemplate crew3;
        public GameRoom.eCrewTemplate crew4;
        public GameRoom.eCrewTemplate crew5;
    }

    // 노드
    public class BotTemplateNode
    {
        // 셀렉 해야할 봇
        public BotTemplate m_select_bot = null;
        public int m_nBegin = 0;
        public int m_nEnd = 0;
    }

    // 보드
    public abstract class BotTemplateBoard
    {
        public abstract BotTemplate Select(Random ran);

        protected readonly int m_nRate = 1;
        protected int m_nMinVal = 0;
        /// <summary>
        /// Select draws from [m_nMinVal, m_nMaxVal), so the upper bound itself is never drawn.
        /// </summary>
        protected int m_nMaxVal = 0;
        protected List<BotTemplateNode> m_listBoard = new List<BotTemplateNode>();
    }

    // 확장 보드 - 비율
    public class BotTemplateBoardEX : BotTemplateBoard
    {
        // 생성자
        public BotTemplateBoardEX(List<BotTemplate> datas)
        {
            // Each template with a nonzero rate gets the half-open range [begin, end). For
            // example, rates 30 and 70 give [0,30) and [30,100).
            foreach (var data in datas)
            {
                // A zero rate would produce an empty range, so the template is skipped and can
                // never be picked.
                if (0 == data.apear_rate)
                {
                    continue;
                }
                int nValue = data.apear_rate * m_nRate;
                BotTemplateNode node = new BotTemplateNode();
                node.m_select_bot = data;
                node.m_nBegin = m_nMaxVal;
                node.m_nEnd = m_nMaxVal + nValue;
                m_listBoard.Add(node);
                m_nMaxVal += nValue;
            }
        }

        // 셀렉
        public override BotTemplate Select(Random ran)
        {
            // Random.Next returns the lower bound when both bounds are equal, so when no template
            // has a nonzero rate, no range matches and Select returns null.
            int rand_value = ran.Next(m_nMinVal, m_nMaxVal);
            foreach (var bot in m_listBoard)
            {
                // The ranges are contiguous and ordered, so exactly one node matches any drawn
                // value.
                if (bot.m_nBegin <= rand_value && rand_value < bot.m_nEnd)
                {
                    return bot.m_select_bot;
                }
            }
            return null;
        }
    }

    public class Bot_Datatable
    {
        // 스킬사용유무 테이블
        public List<UsingSkillHelper> skillhelper_list = new List<UsingSkillHelper>();

        // 봇기준 정의 테이블
        public List<BotLevelDesc> bot_level_list = new List<BotLevelDesc>();

        // 그룹별 딕셔너리
        public Dictionary<int, List<BotLevelDesc>> dic_botdeck_list = new Dictionary<int, List<BotLevelDesc>>();

        // 자동봇 정의 테이틀
        public List<BotCaptureDesc> bot_capture = new List<BotCaptureDesc>();


        // bbid별 matchid 범위계산 딕셔너리
        public Dictionary<int, BotMatchLeveling> dic_botmatchlevel = new Dictionary<int, BotMatchLeveling>();

        public List<BotTemplate> bot_template = new List<BotTemplate>();
        protected Dictionary<int, BotTemplateBoardEX> dic_bot_template = new Dictionary<int, BotTemplateBoardEX>();

        // 클라 스코어보드
        public List<BotRandomDeck> bot_randomdeck_list = new List<BotRandomDeck>();
        public List<BotFixDeck> bot_fixdeck_list = new List<BotFixDeck>();
        public List<LowHighScoreNode> lowhigh_scoreboard = new List<LowHighScoreNode>();
        public LowHighConsts const_lowhigh_scoreboard = new LowHighConsts();
        public List<BotName> bot_name_list = new List<BotName>();
        public List<BotMdiceDesc> bot_mdice_list = new List<BotMdiceDesc>();

        protected bool bOpti = false;
        /// <summary>
        /// Builds the lookup dictionaries from the loaded lists. It runs only once, and later calls
        /// return at once.
        /// </summary>
        public void Optimize()
        {
            if (bOpti) return;

            // 봇 템플릿
            foreach (var node in bot_template)
            {
                // Each bot_level gets a single board, built from every template at that level the
                // first time the level is seen.
                if (false == dic_bot_template.ContainsKey(node.bot_level))
                {
                    var todaylist = bot_template.Where(x => x.bot_level == node.bot_level).ToList();

                    dic_bot_template.Add(node.bot_level, new BotTemplateBoardEX(todaylist));
                }
            }

            // 봇 셋
            foreach (var node in bot_level_list)
            {
                if (false == dic_botdeck_list.ContainsKey(node.group))
                    dic_botdeck_list.Add(node.group, new List<BotLevelDesc>());
                dic_botdeck_list[node.group].Add(node);

                // streakwin must be a comma-separated list of integers. A null or empty value, or
                // any non-numeric part, throws here.
                foreach (var str in node.streakwin.Split(','))
                {
                    int r = int.Parse(str);
                    node.streakwin_list.Add(r);
                }
            }

            foreach (var node in dic_botdeck_list)
            {
                // Records the lowest and highest match_idx of each group. The group id is stored
                // as the bbid key.
                var min = node.Value.OrderBy(x => x.match_idx).FirstOrDefault();
                var max = node.Value.OrderByDescending(x => x.match_idx).FirstOrDefault();

                if (min == null || null == max) throw new Exception("bot deck error min max null");

                BotMatchLeveling betw = new BotMatchLeveling();
                betw.bbid = node.Key;
                betw.min = min.match_idx;
                betw.max = max.match_idx;
                if (dic_botmatchlevel.ContainsKey(node.Key)) throw new Exception("bot deck error duplicate key");
                dic_botmatchlevel.Add(node.Key, betw);
            }


            // Score types other than my, enemy, boss and empty are ignored. When a type repeats,
            // the last row wins.
            foreach (var node in lowhigh_scoreboard)
            {
                if (node.score_type.Equals("my"))
                    const_lowhigh_scoreboard.my = node.score;
                else if (node.score_type.Equals("enemy"))
                    const_lowhigh_scoreboard.enemy = node.score;
                else if (node.score_type.Equals("boss"))
                    const_lowhigh_scoreboard.boss = node.score;
                else if (node.score_type.Equals("empty"))
                    const_lowhigh_scoreboard.empty = node.score;
            }



            bOpti = true;
        }
        protected bool bValid = false;
        public void Valid()
        {
            if (bValid) throw new Exception("Bot_Datatable Valid");
        }

        /// <summary>
        /// Returns false only for a level with no templates. It can return true with a null
        /// template when every rate at that level is zero.
        /// </summary>
        public bool TrySelectBotTemplate(Random rand, int level, out BotTemplate template)
        {
            template = null;
            if (false == dic_bot_template.ContainsKey(level))
                return false;
            template = dic_bot_template[level].Select(rand);
            return true;
        }

    }
}

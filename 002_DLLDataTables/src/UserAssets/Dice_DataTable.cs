/*
 * Loads movement and battle dice tables, and Optimize turns them into per-die lookups. It first
 * parses each move die's four gage strings into DiceGageDesc ranges and groups movedice_numlist
 * numbers by section for the die's ref_type. It then links each move die to the price row with the
 * same idx and builds idx dictionaries for move dice, battle dice and battle dice numbers. Missing
 * price rows and duplicate idx values only set bValid. Valid, run after Optimize, throws for these
 * and for battle dice whose number list is absent or does not match side.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using DLL_Common.Enums;
using DLL_Common.UserAssets;

namespace DLL_DataTables.UserAssets
{
    /// <summary>
    /// 주사위 구간
    /// </summary>
    public enum DiceSection
    {
        /// <summary>
        /// 낮은 구간
        /// </summary>
        Low,
        /// <summary>
        /// 중간 구간
        /// </summary>
        Middle,
        /// <summary>
        /// 높은 구간
        /// </summary>
        High,
        /// <summary>
        /// 스페셜 구간
        /// </summary>
        Special,
        /// <summary>
        /// 전체
        /// </summary>
        All
    }

    /// <summary>
    /// 이동형 주사위 타입
    /// </summary>
    public enum MoveDiceType
    {
        /// <summary>
        /// 기본 주사위
        /// </summary>
        MDBasic,
        /// <summary>
        /// 투 섹션 주사위
        /// </summary>
        MDTwoSection,
        /// <summary>
        /// 트리플 섹션 주사위
        /// </summary>
        MDThreeSection,
        /// <summary>
        /// 싱글 넘버 주사위
        /// </summary>
        MDOneNumber,
        /// <summary>
        /// 더블업 주사위
        /// </summary>
        MDDoubleUp,
        /// <summary>
        /// 홀짝 주사위
        /// </summary>
        MDEvenOdd
    }

    /// <summary>
    /// 주사위 구간
    /// </summary>
    public class DiceGageDesc
    {
        public DiceSection section;
        /// <summary>
        /// ParseGageData sets min and max so that min &lt;= max, even when the sheet writes the
        /// range backwards.
        /// </summary>
        public int min;
        public int max;
    }

    /// <summary>
    /// 주사위 구간별 숫자
    /// </summary>
    public class MoveDiceSectionDesc
    {
        /// <summary>
        /// This is matched against MoveDiceDesc.ref_type, so one row feeds every move die of that
        /// type.
        /// </summary>
        public MoveDiceType type;
        /// <summary>
        /// 구간
        /// </summary>
        public DiceSection section;
        /// <summary>
        /// 숫자
        /// </summary>
        public int number;
    }

    /// <summary>
    /// 이동형 주사위 정보
    /// </summary>
    public class MoveDiceDesc
    {
        //////////////////////////////////////////////////////

        public int idx;

        /// <summary>
        /// 주사위 등급
        /// </summary>
        public int grade;

        /// <summary>
        /// Selects which movedice_numlist rows fill dic_numberRange; several dice can share one
        /// type.
        /// </summary>
        public MoveDiceType ref_type;			// 인게임구간 치트표, 이동형 돈됨 참조

        public int side;						// 6면체
        /// <summary>
        /// Each gage string is read as "a~b". Any other shape, including an empty string, adds no
        /// range for that section. A null string makes ParseGageData throw on Split.
        /// </summary>
        public string gageLow;
        public string gageMiddle;
        public string gageHigh;
        public string gageSpecial;

        public int sectionRate;
        public int doubleRate;
        public int specialRate;

        public DLL_Common.Enums.eDiceOpt base_opt;
        public int cnt_add_opt;

        public string name;
        public string desc;
        public string icon;
        public string icon_result;

        public string dice_mesh;
        public string dice_material;
        public string dice_tail;
        public string dice_texture;
        /// <summary>
        /// Optimize fills this from movedice_price_list by matching idx; it stays null when no
        /// price row matches.
        /// </summary>
        public MoveDicePriceDesc price_desc;

        /// <summary>
        /// ParseGageData builds this, with at most one entry per section, in Low, Middle, High,
        /// Special order.
        /// </summary>
        public List<DiceGageDesc> gage_list = new List<DiceGageDesc>();
        /// <summary>
        /// ParseNumberRangeData builds this. A section with no numbers for ref_type has no key, so
        /// readers should check ContainsKey first.
        /// </summary>
        public Dictionary<DiceSection, List<int>> dic_numberRange = new Dictionary<DiceSection, List<int>>();
    }

    /// <summary>
    /// 코인 가격 타입
    /// </summary>
    public class MoveDicePriceDesc
    {
        public int idx;
        public DLL_Common.Enums.RewardType reroll_type;
        public int reroll_value;
        public DLL_Common.Enums.RewardType trans_type;
        public int trans_value;
    }

    /// <summary>
    /// 전투 주사위 정보
    /// </summary>
    public class BattleDiceDesc
    {
        public int idx;
        
        public int bbid;
        public int side;

        public int minGageEven;
        public int maxGageEven;

        public string name;
        public string desc;
        public string icon;

        public string c_script;
    }


    /// <summary>
    /// 전투 주사위 숫자 정보
    /// </summary>
    public class BattleDiceNum
    {
        /// <summary>
        /// This idx is not unique. Several rows share one idx, one per face, and Optimize groups
        /// them in dic_battledicenums.
        /// </summary>
        public int idx;
        public int diceNum;
        public int rate;
    }

    /// <summary>
    /// 주사위 정보 TABLE
    /// </summary>
    public class DiceDataTable
    {
        /// <summary>
        /// 주사위 구간 별 숫자 LIST
        /// </summary>
        public List<MoveDiceSectionDesc> movedice_numlist = new List<MoveDiceSectionDesc>();		// idx,ref_type,section,number
        /// <summary>
        /// 이동형 주사위 정보 LIST
        /// </summary>
        public List<MoveDiceDesc> movedice_list = new List<MoveDiceDesc>();
        /// <summary>
        /// 주사위 리롤 가격 LIST
        /// </summary>
        public List<MoveDicePriceDesc> movedice_price_list = new List<MoveDicePriceDesc>();
        /// <summary>
        /// 전투 주사위 정보 LIST
        /// </summary>
        public List<BattleDiceDesc> battledice_list = new List<BattleDiceDesc>();
        /// <summary>
        /// 전투 주사위 숫자 LIST
        /// </summary>
        public List<BattleDiceNum> battledice_numlist = new List<BattleDiceNum>();			// 전투 6면체 인덱스마다 숫자와 비율

        /// <summary>
        /// idx를 KEY로 주사위 DIC
        /// </summary>
        public Dictionary<int, MoveDiceDesc> dic_movedice = new Dictionary<int, MoveDiceDesc>();

        /// <summary>
        /// Keyed by BattleDiceDesc.idx; when an idx repeats, only the first row is kept.
        /// </summary>
        public Dictionary<int, BattleDiceDesc> dic_battledicedesc	= new Dictionary<int, BattleDiceDesc>();
        /// <summary>
        /// idx를 KEY로 전투 주사위 숫자 LIST DIC
        /// </summary>
        public Dictionary<int, List<BattleDiceNum>>	dic_battledicenums	= new Dictionary<int, List<BattleDiceNum>>();

        /// <summary>
        /// Set once Optimize finishes, so a second call returns at once and does not re-append gage
        /// ranges or numbers.
        /// </summary>
        protected bool bOpti = false;
        /// <summary>
        /// Set when a move die has no price row or an idx repeats; only Valid reads it.
        /// </summary>
        protected bool bValid = false;

        /// <summary>
        /// 최적화
        /// </summary>
        public void Optimize()
        {
            // The guard matters because the parse steps append to per-die lists. A rerun would
            // duplicate those entries, and the dictionary loops would mark every row as a
            // duplicate.
            if (bOpti == true) return;

            ParseGageData();
            ParseNumberRangeData();

            MoveDicePriceDesc mdpd;
            foreach (MoveDiceDesc node in movedice_list)
            {
                // This is a linear search per die, so the cost grows with dice times price rows.
                // The first price row with the same idx wins.
                mdpd = movedice_price_list.FirstOrDefault(x => (x.idx == node.idx));

                // A die with no price row keeps price_desc null and the table is marked invalid.
                if (null != mdpd)
                    node.price_desc = mdpd;
                else
                    bValid = true;
            }

            foreach (MoveDiceDesc node in movedice_list)
            {
                // A repeated idx keeps the first die and marks the table invalid, rather than
                // letting Dictionary.Add throw.
                if (dic_movedice.ContainsKey(node.idx))
                    bValid = true;
                else
                    dic_movedice.Add(node.idx, node);
            }

            foreach (BattleDiceDesc node in battledice_list)
            {
                if (dic_battledicedesc.ContainsKey(node.idx))
                    bValid = true;
                else
                    dic_battledicedesc.Add(node.idx, node);
            }

            // Groups battle number rows by idx in list order. For example, six rows with idx 3
            // give dic_battledicenums[3] six entries, which matches a die with side 6.
            foreach (BattleDiceNum node in battledice_numlist)
            {
                if (!dic_battledicenums.ContainsKey(node.idx))
                {
                    dic_battledicenums.Add(node.idx, new List<BattleDiceNum>());
                }

                dic_battledicenums[node.idx].Add(node);
            }

            // Set only after every step succeeds. If a parse throws, bOpti stays false, and a
            // retry would re-append the gage ranges already added.
            bOpti = true;
        }

        /// <summary>
        /// 주사위 구간 파싱
        /// </summary>
        protected void ParseGageData()
        {
            string[] ss;
            int length;
            DiceGageDesc gdNode;

            int v1, v2;
            // All four sections are parsed the same way. A string that splits into other than two
            // parts is skipped with no error.
            foreach (MoveDiceDesc dice in movedice_list)
            {
                ss = dice.gageLow.Split('~');
                length = ss.Length;
                // v1~v2 형식의 데이터 파싱
                if (length == 2)
                {
                    gdNode = new DiceGageDesc();
                    gdNode.section = DiceSection.Low;

                    // int.Parse throws on a non-numeric part. For example, "1~" splits into "1"
                    // and an empty string, and the empty part throws.
                    v1 = int.Parse(ss[0]);
                    v2 = int.Parse(ss[1]);

                    // Orders the pair: "6~2" gives min 2 and max 6.
                    gdNode.min = (v1 < v2) ? (v1) : (v2);
                    gdNode.max = (v1 > v2) ? (v1) : (v2);

                    dice.gage_list.Add(gdNode);
                }

                ss = dice.gageMiddle.Split('~');
                length = ss.Length;
                // v1~v2 형식의 데이터 파싱
                if (length == 2)
                {
                    gdNode = new DiceGageDesc();
                    gdNode.section = DiceSection.Middle;

                    v1 = int.Parse(ss[0]);
                    v2 = int.Parse(ss[1]);

                    gdNode.min = (v1 < v2) ? (v1) : (v2);
                    gdNode.max = (v1 > v2) ? (v1) : (v2);

                    dice.gage_list.Add(gdNode);
                }

                ss = dice.gageHigh.Split('~');
                length = ss.Length;
                // v1~v2 형식의 데이터 파싱
                if (length == 2)
                {
                    gdNode = new DiceGageDesc();
                    gdNode.section = DiceSection.High;

                    v1 = int.Parse(ss[0]);
                    v2 = int.Parse(ss[1]);

                    gdNode.min = (v1 < v2) ? (v1) : (v2);
                    gdNode.max = (v1 > v2) ? (v1) : (v2);

                    dice.gage_list.Add(gdNode);
                }

                // Special uses the same "a~b" form and is added last, so when present it is the
                // final gage_list entry.
                ss = dice.gageSpecial.Split('~');
                length = ss.Length;
                // v1~v2 형식의 데이터 파싱
                if (length == 2)
                {
                    gdNode = new DiceGageDesc();
                    gdNode.section = DiceSection.Special;

                    v1 = int.Parse(ss[0]);
                    v2 = int.Parse(ss[1]);

                    gdNode.min = (v1 < v2) ? (v1) : (v2);
                    gdNode.max = (v1 > v2) ? (v1) : (v2);

                    dice.gage_list.Add(gdNode);
                }
            }
        }

        /// <summary>
        /// 주사위 숫자 파싱
        /// </summary>
        protected void ParseNumberRangeData()
        {
            // Scans every section row for every die. Each die gets its own lists, even when dice
            // share a ref_type.
            foreach (MoveDiceDesc node in movedice_list)
            {
                foreach (MoveDiceSectionDesc numNode in movedice_numlist)
                {
                    if (node.ref_type == numNode.type)
                    {
                        // Creates the section list the first time that section appears; repeated
                        // numbers in the sheet are all kept.
                        if (false == node.dic_numberRange.ContainsKey(numNode.section))
                            node.dic_numberRange.Add(numNode.section, new List<int>());

                        // Numbers keep sheet order. For example, rows (MDBasic, Low, 1) and
                        // (MDBasic, Low, 2) give [1, 2] under Low.
                        node.dic_numberRange[numNode.section].Add(numNode.number);
                    }
                }
            }
        }

        /// <summary>
        /// 최적화여부
        /// </summary>
        public void Valid()
        {
            // Optimize must run first, because dic_battledicenums is empty until then and every
            // battle die would fail the check.
            foreach (BattleDiceDesc node in battledice_list)
            {
                if (false == dic_battledicenums.ContainsKey(node.idx)) throw new Exception(string.Format("battledice_desc idx : {0} no exits in dic_battledicenums", node.idx));
                // Each die needs exactly side number rows; side 6 with five rows throws.
                if (false == (dic_battledicenums[node.idx].Count == node.side)) throw new Exception(string.Format("battledice_desc idx : {0} side [{1}] no match dic_battledicenums [{2}]", node.idx, node.side, dic_battledicenums[node.idx].Count));
            }

            // The per-die checks run before this one, so a count mismatch is reported ahead of any
            // duplicate or missing-price problem.
            if (bValid) throw new Exception("movedice without a price row, or duplicate movedice or battledice idx");
        }
    }
}

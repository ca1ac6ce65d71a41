/*
 * Describes shop products by corner (common items, daily cards, treasure boxes and stable
 * packages), plus daily card pricing, rotation, package contents and IAP codes. Optimize puts all
 * four corner lists into one dic_shopcorner keyed by SICODE and parses each package's arr_dp_bbid
 * into bbid_list. GetCornerDesc reads that dictionary, so it finds nothing before Optimize runs.
 * Valid then throws if no package is a BeginnerPack or if any SICODE was repeated.
 */
using System.Collections.Generic;
using System;
using DLL_Common.Enums;

namespace DLL_DataTables.Shops
{
    /// <summary>
    /// Base of every corner row. Its SICODE is the key that all corners share in dic_shopcorner.
    /// </summary>
    public class IShopCornerDesc
    {
        public ShopCorner corner;
        public long SICODE;
        public string givemode;
    }

    public class CommonProductDesc : IShopCornerDesc
    {
        public RewardType itm_type;
        public int itm_v1;
        public int itm_v2;
        public int iapcode;

        public RewardType price_type = RewardType.None;
        public int price_v1;
        public string item_name;
        public string icon_name;
    };

    public class DailyCardDesc : IShopCornerDesc
    {
        public int orderid;
        public long SICODE_multi;
        public int ref_itm_list_idx;
    }

    public class TreasureBoxDesc : IShopCornerDesc
    {
        public int orderid;
        public int bb_id;
        public int look_tcbox_idx;
        public RewardType price_t;
        public int price_a;
        public int tcbox_idx;
    }

    //스테이블프로덕트 패키지구성
    public class StablePackageDesc : IShopCornerDesc
    {
        public ePackType pack_type;
        public int bbid;
        public string bundle;
        public string imgprefab;
        public string bn_bundle;
        public string bn_prefeb;
        public int iapcode;
        public RewardType price_t;
        public int price_a;
        public int ref_itm_list_idx;
        public int canbuy_cnt;
        public string desc;
        //팩 생길 포지션 캐릭터,카드슬롯, 도감 ez,normal,epic,legend,card의 위치
        public int pk_display;
        //노출 보드 id
        public string arr_dp_bbid;
        /// <summary>
        /// Filled by Optimize from arr_dp_bbid; repeated ids in the string collapse into one entry.
        /// </summary>
        public HashSet<int> bbid_list = new HashSet<int>();
    }


    // 데일리 카드가 구매할 수 있는 20개의 상품 
    public class DailyCard_Product_ShuffleDesc
    {
        public int gidx;
        public int bb_id;
        public int rarity;
        public RewardType type;
        public int card_id;
    }

    //스테이블 패키지에 넣을 상품
    public class ItemOnPackageDesc
    {
        public int gidx;
        public RewardType type;
        public int v1;
        public int v2;
    }

    //일반 상품에는 로테이션이 없다. 데일리 카드에서만 사용한다.
    public class DailyCardRotation
    {
        public int index;
        /// <summary>
        /// Uses System.DayOfWeek, so Sunday is 0 and Saturday is 6.
        /// </summary>
        public System.DayOfWeek dayofweek;
        public int cnt;
        public int extar_cnt;
    }

    /// <summary>
    /// One price row: the nth card bought costs default_price plus (n-1) times inc_price.
    /// </summary>
    public class DailycardPrice
    {
        //키와 카드정보 및 가격 정보
        public int idx;
        //데일리 상품 종류
        public RewardType card_type;
        //등급
        public int card_grade;
        //화폐,기본가의 기준,올라가는 값,최대수
        public RewardType price_t;
        public long default_price;
        public long inc_price;
        public int max_cnt;

        /// <summary>
        /// Uses the arithmetic series sum n*(2a+(n-1)d)/2 for the first n buys. With a=100, d=10,
        /// bought 2 and multi_cnt 5: 600 - 210 = 390. multi_cnt is the total count after buying,
        /// not the number bought now.
        /// </summary>
        public long GetMultiCardPrice(int bought_cnt, int multi_cnt)
        {
            // Multiplying by the long prices makes each product a long. The division by 2 is
            // exact, because 2*a*n is even and n*(n-1) is even.
            long startPrice = bought_cnt * (2 * default_price + (bought_cnt - 1) * inc_price) / 2;
            long endPrice = multi_cnt * (2 * default_price + (multi_cnt - 1) * inc_price) / 2;
            return endPrice - startPrice;
        }

        /// <summary>
        /// Price of the next single card: the base price plus one step for each card already
        /// bought. With default 100 and inc 10, a bought count of 2 gives 120, which matches
        /// GetMultiCardPrice(2, 3).
        /// </summary>
        public long GetOneCardPrice(int bought_cnt)
        {
            int ncal = bought_cnt + 1;
            return default_price + inc_price * (ncal - 1);
        }
    }

    // IAP 아이템코드 교체용 테이블
    public class StableIAPCode
    {
        public int iapcode;
        public string ProductId_ios;
        public string ProductId_google;
        public long mmr_price;
        public string desc;
    }

    public class Shop_StableProductsDataTable
    {
        public List<CommonProductDesc> corner_common = new List<CommonProductDesc>();
        public List<DailyCardDesc> corner_dailycard = new List<DailyCardDesc>();
        public List<TreasureBoxDesc> corner_treasurebox = new List<TreasureBoxDesc>();
        public List<StablePackageDesc> corner_stablepackage = new List<StablePackageDesc>();

        public Dictionary<long, IShopCornerDesc> dic_shopcorner = new Dictionary<long, IShopCornerDesc>();

        // 데일리 카드가 구매할 수 있는 20개의 상품 
        public List<DailyCard_Product_ShuffleDesc> dailycard_products_itm_list = new List<DailyCard_Product_ShuffleDesc>();

        //스테이블 패키지에 넣을 상품
        public List<ItemOnPackageDesc> stablepackage_products_itm_list = new List<ItemOnPackageDesc>();
        public List<DailyCardRotation> dailycard_rotation = new List<DailyCardRotation>();

        // 데일리카드
        public List<DailycardPrice> dailycard_price = new List<DailycardPrice>();
        /// <summary>
        /// These iapcode rows are not cross-checked here against the iapcode fields of products.
        /// </summary>
        public List<StableIAPCode> iapcode_list = new List<StableIAPCode>();

        /// <summary>
        /// Returns null when SICODE is unknown or when its row is not a T, since the as cast yields
        /// null on a type mismatch.
        /// </summary>
        public T GetCornerDesc<T>(long SICODE) where T : IShopCornerDesc
        {
            if (dic_shopcorner.ContainsKey(SICODE)) return dic_shopcorner[SICODE] as T;
            return null;
        }


        public void Optimize()
        {
            if (bOpti) return;
            foreach (var x in corner_common)
            {
                // All four corners share one key space: a SICODE reused in any corner keeps the
                // first row and sets bValid.
                if (dic_shopcorner.ContainsKey(x.SICODE)) bValid = true;
                else dic_shopcorner.Add(x.SICODE, x);
            }

            foreach (var x in corner_dailycard)
            {
                if (dic_shopcorner.ContainsKey(x.SICODE)) bValid = true;
                else dic_shopcorner.Add(x.SICODE, x);
            }

            foreach (var x in corner_treasurebox)
            {
                if (dic_shopcorner.ContainsKey(x.SICODE)) bValid = true;
                else dic_shopcorner.Add(x.SICODE, x);
            }

            foreach (var x in corner_stablepackage)
            {
                if (dic_shopcorner.ContainsKey(x.SICODE)) bValid = true;
                else dic_shopcorner.Add(x.SICODE, x);

                // Strips the brackets and splits on commas, so "[1,2,3]" yields 1, 2 and 3. Every
                // part must parse as an int, or int.Parse throws and Optimize stops before bOpti
                // is set.
                string value_str = x.arr_dp_bbid;
                value_str = value_str.Replace("[", "");
                value_str = value_str.Replace("]", "");

                string[] values = value_str.Split(',');

                for (int i = 0; i < values.Length; i++)
                    x.bbid_list.Add(int.Parse(values[i]));
            }

            bOpti = true;
        }

        /// <summary>
        /// The BeginnerPack check runs first, so its message is the one seen when both checks fail.
        /// </summary>
        public void Valid()
        {
            bool beginner_pack_valid = false;
            foreach (var x in corner_stablepackage)
            {
                if (x.pack_type == ePackType.BeginnerPack)
                    beginner_pack_valid = true;
            }

            if (!beginner_pack_valid)
                throw new System.Exception($"do not have BeginnerPack");
            if (bValid) throw new System.Exception("Shop_StableProductsDataTable Valid");
        }

        protected bool bOpti = false;
        protected bool bValid = false;
    }
}

/*
 * Stores drop item rows and, through Optimize, groups them by idx into a dictionary so all rows
 * sharing an idx come back together.
 */
using System.Collections.Generic;
using System.Linq;
using DLL_Common.Enums;

namespace DLL_DataTables.DropContainers
{
	// 기존 시퀀스에서 관리되는 타입
	public class DropItemInfo
	{
		public int idx;
		public int rarity;
		public RewardType type;
		public int v1;
		public int v2;
		public int v3;
	}

	public class DropList_DataTable
	{
		public Dictionary<int, List<DropItemInfo>> dic_drop_item_list;
        public List<DropItemInfo> drop_item_list = new List<DropItemInfo>();
        protected bool bOpti = false;
        public void Optimize()
        {
            if (bOpti) return;
            // The dictionary stays null until this runs; rows keep their list order within a
            // group, so idx 4 rows A then B give 4 -> [A, B].
            dic_drop_item_list = drop_item_list.GroupBy(row => row.idx).ToDictionary(row => row.Key, row => row.ToList());
            bOpti = true;
        }
	}
}

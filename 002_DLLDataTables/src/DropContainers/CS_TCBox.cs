/*
 * Describes a nested drop box: a box holds drop classes whose DCType selects either a direct drop
 * list or booster sets, and each set splits into counted drop lists. Group nodes and popup entries
 * point at boxes through tcbox_idx. The types carry data only; nothing here fills the nested
 * lists, so they stay null until set elsewhere.
 */
using System.Collections.Generic;

namespace DLL_DataTables.DropContainers
{
	// 기존 시퀀스에서 관리되는 타입
	public class TCBoxPrimeInfo
	{
		public int tcbox_idx;
		public int tcboxgroup_idx;
		public string name;
		public string desc;
		public string icon;
		public string box_open;
		public int bbid;
		public int ref_idx;

		public List<TCBoxDropClassInfo> dropclass;	
		public List<TCBoxGroupNode> grouplist;
	}

	public class TCBoxDropClassInfo
	{
		public enum DCType
		{
			Fix,		// 고정드랍
			Booster,	// 부스터
		}

		public int idx;
		public DCType type;
		public int chance;
		public int ref_idx;

		public List<DropItemInfo> droplist;
		public List<TCBoxBoost_SetInfo> setlist;
	}

	public class TCBoxBoost_SetInfo
	{
		public int idx;
		public int setidx;
		public int rarity;
		public int ref_idx;

		public List<TCBoxBoost_CountInfo> countlist;
	}

	public class TCBoxBoost_CountInfo
	{
		public int gidx;
		public int count;
		public int ref_idx;

		public List<DropItemInfo> droplist;
	}

	// 기존에서 관리되던 콘솔 파일
	public class TCBoxGroupNode
	{
		public int refidx;
		public int bbid;
		public int tcbox_idx;
	}

	public class TCBoxPopupList
	{
		public int tcbox_idx;
		public int popup_location;
		public string icon;
		public string desc;
	}
}

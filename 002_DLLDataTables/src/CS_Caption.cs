/*
 * Holds localized caption rows, each keyed by idx and caption_id with one string per supported
 * language. Optimize only sets a once-only flag and builds no index, so lookups must scan
 * caption_list.
 */
using DLL_Common;
using System.Collections.Generic;

namespace DLL_DataTables
{
	// 기존 시퀀스에서 관리되는 타입
	public class CaptionData
	{
		public int idx;
		public string caption_id;
		public string korean;
		public string english;
		public string portuguese;
		public string spanish;
		public string german;
		public string french;
		public string russian;
		public string ch_simplified;
		public string ch_traditional;
		public string indonesian;
		public string vietnamese;
		public string thai;
		public string japanese;
	}

	public class CaptionTable
	{
        public List<CaptionData> caption_list = new List<CaptionData>();
        protected bool bOpti = false;
        /// <summary>
        /// Later calls return at once; the first call does no work beyond setting the flag.
        /// </summary>
        public void Optimize()
        {
            if (bOpti) return;
            
            bOpti = true;
        }
	}
}

/*
 * Holds system caption rows keyed by caption_id, each with one string per supported language.
 * Optimize only sets a once-only flag and builds no index, so any lookup must scan caption_system
 * directly.
 */
using DLL_Common;
using System.Collections.Generic;

namespace DLL_DataTables
{
	// 기존 시퀀스에서 관리되는 타입
	public class CaptionSystemData
	{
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

	public class CaptionSystemDataTable
	{
        // 스토어 시스템 캡션
        public List<CaptionSystemData> caption_system = new List<CaptionSystemData>();

        protected bool bOpti = false;
        public void Optimize()
        {
            if (bOpti) return;
            
            bOpti = true;
        }

	}
}

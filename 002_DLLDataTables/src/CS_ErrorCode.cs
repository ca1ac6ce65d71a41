/*
 * Keeps error captions as idx and text rows in a plain list; Optimize only sets its flag once.
 */
using DLL_Common;
using System.Collections.Generic;

namespace DLL_DataTables
{
	// 기존 시퀀스에서 관리되는 타입
	public class ErrorCodeData
	{
		public int idx;
		public string caption;
	}

	public class ErrorCodeTable
	{
        public List<ErrorCodeData> erlist = new List<ErrorCodeData>();

        protected bool bOpti = false;
        public void Optimize()
        {
            if (bOpti) return;
            
            bOpti = true;
        }

	}
}

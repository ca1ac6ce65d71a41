/*
 * Holds nickname filter words, each tagged with a nation code. Optimize only marks the table as
 * processed and builds no index, and Valid can throw only if bValid is set, which nothing in this
 * class does.
 */
using System;
using System.Collections.Generic;
using DLL_Common.FlatData;
using DLL_Common;

namespace DLL_DataTables.Filter
{
    /// <summary>
    /// 닉네임 필터링 단어
    /// </summary>
    public class TabooWord
    {
        public int idx;
        public string word;
        public string nation;   //국가코드
    }

    /// <summary>
    /// 닉네임 필터링 데이터테이블
    /// </summary>
    public class NickFilter_DataTable
    {
        public List<TabooWord> word_list = new List<TabooWord>();

        protected bool bOpti = false;
        protected bool bValid = false;
        public void Optimize()
        {
            if (bOpti) return;
            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new Exception("NickFilter_DataTable duplicate idx");

        }
    }
}

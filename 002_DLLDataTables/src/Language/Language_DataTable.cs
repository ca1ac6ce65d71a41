/*
 * Lists the supported languages with a display name and font name for each. Optimize only flags
 * the table as processed and builds no index. Valid throws only if bValid is set, which nothing in
 * this class does.
 */
using System;
using System.Collections.Generic;
using DLL_Common;
using DLL_Common.Enums;
using DLL_Common.FlatData;

namespace DLL_DataTables.Language
{
    public class LanguageConsts
    {
        public SystemLanguage language;
        public string languagename;
        public string fontname;
    }

    public class Language_DataTable
    {
        public List<LanguageConsts> language = new List<LanguageConsts>();

        protected bool bOpti = false;
        protected bool bValid = false;
        public void Optimize()
        {
            if (bOpti) return;
            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new Exception("Language_DataTable Valid");
        }
    }
}

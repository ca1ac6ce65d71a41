/*
 * Holds sound rows, each an idx and sound_id with up to three file names. Optimize builds no
 * index, so callers search sound_list directly.
 */
using System.Collections.Generic;
using System;

namespace DLL_DataTables.Sound
{
    public class SoundDataDesc
    {
        public int idx;
        public string sound_id;
        public string filename1;
        public string filename2;
        public string filename3;
    }

    public class Sound_DataTable
    {
        public List<SoundDataDesc> sound_list = new List<SoundDataDesc>();

        public void Optimize()
        {
            if (bOpti) return;

            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new System.Exception("Sound_DataTable Valid");
        }

        protected bool bOpti = false;
        protected bool bValid = false;
    }
}

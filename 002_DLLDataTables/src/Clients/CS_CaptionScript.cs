/*
 * Holds boss script captions for three separate contexts (battle board, loading, in-game), each
 * row tied to a board grade and a script number, plus numbered game tips. Optimize only sets its
 * once-only flag, so every list is read as loaded.
 */
using DLL_Common;
using System.Collections.Generic;

namespace DLL_DataTables.Clients
{
	// 기존 시퀀스에서 관리되는 타입
	public class BossCaptionDesc
	{
		public int bbgrade;
		public int boss_script;
		public string caption;
	}

	// 게임팁
	public class GameTipDesc
	{
		public int index;
		public string game_tip;
	}

	public class CaptionScriptDataTable
	{
        public List<BossCaptionDesc> battleboard_boss_script = new List<BossCaptionDesc>();
        public List<BossCaptionDesc> loading_boss_script = new List<BossCaptionDesc>();
        public List<BossCaptionDesc> ingame_boss_script = new List<BossCaptionDesc>();

        public List<GameTipDesc> gametip = new List<GameTipDesc>();

        protected bool bOpti = false;
        public void Optimize()
        {
            if (bOpti) return;
           
            bOpti = true;
        }

	}
}

/*
 * Describes one captain card: names, icon, gold, board and grade, skill text and audio, bot pool
 * settings and a crew template type. The type holds data only.
 */
using DLL_Common.Enums;
using DLL_Common.Enums.GameRoom;

namespace DLL_DataTables.UserAssets
{
    public class CaptainCardDesc
    {
        public int cidx;
        public string c_name;
        public string c_desc;
        public string icon;
        public int gold;
        public int bb_id;
        public int grade;
        public string c_skill_name;
        public string c_skill_type;
        public string skill_voice;
        public string skill_sfx;
        public string get_card_anim_name;
        public int bot_pool;
        public string bot_conditon;
        public eCrewTemplate template_type;
    }
}

/*
 * Groups integer combat counters and skill-effect values, all initialised to zero; the class holds
 * data only and has no methods.
 */
namespace DLL_Common.InGames
{
	public class CombatStats_Desc
	{
		public int ST			= 0;
		public int ST_Same_Num  = 0;
		public int ST_Nodecide_WinAtk = 0;
		
		// Skill Effect
        // 골드 적 탈환 변수
		public int Seal_FC      = 0;
        public int imDMG        = 0;
        public int reduceDMG    = 0;
        public int takeMoreDMG  = 0;
        public int imEquipSkill = 0;
        public int arrivedDemolish = 0;
        public int reversedMoveDice = 0;
        public int moveDiceAtEmenyPos = 0;
        public int avoidCaptainBattle = 0;
    }
}

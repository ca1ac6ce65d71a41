/*
 * Holds the same fields as Snotice_Client_Captin_Move, the acting player and a tile, but its
 * constructor sets pID to -4.
 */
namespace DLL_Common.Protocol.GameRoom.SkillEffectNotifications
{
    public class Snotice_Client_Ninja_Move : SkillEffectNotification
    {
        public long who;     // 누가 
        public int tile;

        public Snotice_Client_Ninja_Move() : base()
        {
            pID = -4;
        }
    }
}

/*
 * Notification data holding the acting player's id and a tile; the constructor sets the inherited
 * pID to 0.
 */
namespace DLL_Common.Protocol.GameRoom.SkillEffectNotifications
{
    public class Snotice_Client_Captin_Move : SkillEffectNotification
    {
        public long who;     // 누가 
        public int tile;

        public Snotice_Client_Captin_Move() : base()
        {
            pID = 0;
        }
    }
}

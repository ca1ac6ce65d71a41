/*
 * Tutorial notifications sent during a game; each subclass constructor sets pID to a fixed value
 * identifying its kind.
 */
namespace DLL_Common.Protocol.GameRoom.Tutorial
{
    public class TutorialNotification
    {
        /// <summary>
        /// Stays 0 unless a subclass constructor assigns it.
        /// </summary>
        public int pID;
    }

    //more..
    //튜토리얼 팝업
    public class SNotice_Tutorial_PopUp : TutorialNotification
    {
        /// <summary>
        /// tuto_step, instep and popup_step match the fields of TutoStepDesc.
        /// </summary>
        public int tuto_step;
        public int instep;
        public int popup_step;
        public int timeout;

        public SNotice_Tutorial_PopUp()
        {
            pID = 2000002;
        }
    }

    //튜토리얼 크루카드
    public class SNtoice_Tutorial_GiveCrew : TutorialNotification
    {
        public int tuto_step;
        public int instep;
        public int cardidx;//화기창.
        public int lv;
        public SNtoice_Tutorial_GiveCrew()
        {
            pID = 2000004;
        }
    }

}

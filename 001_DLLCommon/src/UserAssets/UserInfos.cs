namespace DLL_Common.UserAssets
{
    public class UserPrimeInfo
    {
        public long uid;
        public string nick;
        public int nick_chg;        // nickname changes left
        public int isRecvPush;      // 1: receives pushes
    }

    public class TicketAssets
    {
    }

    /// <summary>
    /// remaincnt views left; remainsec of maxsec seconds to wait. timesec is stamped by the client
    /// with its own clock when the info arrives.
    /// </summary>
    public class ViewAdInfo
    {
        public ViewAdType type;
        public int remaincnt;
        public long remainsec;
        public long maxsec;
        public float timesec;
    }

    public class TutorialInfo
    {
        public int tuto_step;
        public bool bDone;
    }

    public class GuideModeInfo
    {
        public int guide_step;
        public bool bDone;
        public bool bTake;          // reward taken
    }
}

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// One reward item: type holds a RewardType value as int, v1/v2 its id or amount and count.
    /// </summary>
    public class ItemCommonDesc
    {
        public int type;
        public int v1;
        public int v2;
        public int GoldTrans;       // gold paid instead for cards beyond the maximum held
    }
}

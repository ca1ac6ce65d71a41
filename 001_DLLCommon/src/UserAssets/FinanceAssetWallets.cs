namespace DLL_Common.UserAssets
{
    /// <summary>
    /// Currency is what the client shows and checks prices against; it is the free_cur the client
    /// lowers at once when it spends.
    /// </summary>
    public class FinanceAsset
    {
        public long free_cur;
        public long Currency { get { return free_cur; } }
    }

    /// <summary>
    /// Built with () as an update pack, a null GOLD or GEM means "unchanged"; built with (v) both
    /// currencies exist and hold v.
    /// </summary>
    public class FinanceAssetWallets
    {
        public FinanceAsset GOLD;
        public FinanceAsset GEM;

        public FinanceAssetWallets() { }
        public FinanceAssetWallets(int v)
        {
            GOLD = new FinanceAsset() { free_cur = v };
            GEM = new FinanceAsset() { free_cur = v };
        }
    }
}

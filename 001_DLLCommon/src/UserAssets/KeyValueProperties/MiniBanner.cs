namespace DLL_Common.UserAssets.KeyValueProperties
{
    /// <summary>
    /// Property KeyValuePropertiesKeyID.MiniBanner: the lobby banner prefab, and when isExpire,
    /// the seconds it stays.
    /// </summary>
    public class MiniBanner
    {
        public string bundle;
        public string prefab;
        public bool isExpire;
        public int remainsec;
    }
}

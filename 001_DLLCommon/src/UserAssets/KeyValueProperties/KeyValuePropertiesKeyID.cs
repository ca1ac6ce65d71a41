namespace DLL_Common.UserAssets.KeyValueProperties
{
    /// <summary>
    /// 속성에 대한 Key ID 정의
    /// </summary>
    public enum KeyValuePropertiesKeyID
    {
        /// <summary>
        /// 덱 환경
        /// </summary>
        DeckEnvironment = 1,

        /// <summary>
        /// 미니 배너 제목
        /// </summary>
        MiniBanner = 100
    }
}

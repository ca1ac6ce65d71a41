namespace DLL_Common.Enums
{
    /// <summary>
    /// Credential type of an account (LogInRequest.CD_Type).
    /// </summary>
    public enum CDType
    {
        NONE = 0,
        Guest = 1,
        GooglePlay = 2,
        GameCenter = 3,
    }

    /// <summary>
    /// None = 0 is success, the value of ResponseHeader.rt when nothing went wrong.
    /// </summary>
    public enum ErrorCode
    {
        None = 0,
        Unknown = 1,
        HttpException = 2,
    }

    /// <summary>
    /// Numbered as UnityEngine.SystemLanguage, so Application.systemLanguage casts onto it.
    /// </summary>
    public enum SystemLanguage
    {
        English = 10,
        French = 14,
        German = 15,
        Indonesian = 20,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Thai = 36,
        Vietnamese = 39,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
        English_USA = 100,
        Phillipine = 101,
    }
}

namespace DLL_Common.UserAssets.KeyValueProperties
{
    /// <summary>
    /// Property KeyValuePropertiesKeyID.DeckEnvironment of the player.
    /// </summary>
    public class DeckEnvironment
    {
    }
}

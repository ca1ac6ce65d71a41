namespace DLL_Common.Protocol
{
    /// <summary>
    /// rt values of a game-room error response that end the client's stay in the room.
    /// </summary>
    public enum ReturnType
    {
        ExitServerAndException = 1,
        NotFoundGameRoom = 2,
    }
}

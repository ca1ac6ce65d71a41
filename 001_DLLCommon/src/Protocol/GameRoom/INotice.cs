namespace DLL_Common.Protocol.GameRoom
{
    /// <summary>
    /// Marks a message that the game-room server pushes unasked.
    /// </summary>
    public interface INotice
    {
    }
}

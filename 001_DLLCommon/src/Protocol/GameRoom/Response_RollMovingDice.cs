/*
 * Reply to a moving-dice roll; adds no fields beyond ResponseHeader.
 */
namespace DLL_Common.Protocol.GameRoom
{
    public class Response_RollMovingDice : ResponseHeader
    {
    }
}

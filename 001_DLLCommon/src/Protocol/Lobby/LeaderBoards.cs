/*
 * Defines lobby leaderboard tab kinds and league states as enums, each reserving zero for None.
 */
namespace DLL_Common.Protocol.Lobby
{
    /// <summary>
    /// 리더보드 탭
    /// </summary>
    public enum LeaderBoardTabType
    {
        None=0,
        BTPT=1,
        League=2,
        KOWins=3,
        StraightWins=4,
        BossKill=5

    }

    public enum LeagueState
    {
        None=0,
        Normal=1,
        Calculate=2,
    }
}

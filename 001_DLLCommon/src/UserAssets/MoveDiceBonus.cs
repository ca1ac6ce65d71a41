using System.Collections.Generic;
using DLL_Common.Enums;

namespace DLL_Common.UserAssets
{
    /// <summary>
    /// Bonuses that the move dice mdiceidx added to a game result.
    /// </summary>
    public class MoveDiceBonus
    {
        public class BonusNode
        {
            public RewardType type;
            public int value;
        }
        public int mdiceidx;
        public List<BonusNode> list = new List<BonusNode>();
    }

    /// <summary>
    /// The medal kinds of BonusNode.type under the names the game states use.
    /// </summary>
    public static class PowerTypes
    {
        public const RewardType Boss = RewardType.MEDAL_BOSS;
        public const RewardType Combo = RewardType.MEDAL_COMBO;
        public const RewardType Ko = RewardType.MEDAL_KO;
    }

    /// <summary>
    /// The same three kinds under the names the other game state uses.
    /// </summary>
    public static class BignumberEnum
    {
        public const RewardType GAME_BONUS_BOSS_MEAL_ADDITIONAL = PowerTypes.Boss;
        public const RewardType GAME_BONUS_CONTINUOUS_TRAVEL_MEDAL = PowerTypes.Combo;
        public const RewardType GAME_BONUS_ADDITIONAL_MATCH = PowerTypes.Ko;
    }
}

/// <summary>
/// What a fortress built on a tile does: attacks invaders, heals its owner, or both.
/// </summary>
public enum ATT_TYPE
{
    attack,
    heal,
    attack_heal,
}

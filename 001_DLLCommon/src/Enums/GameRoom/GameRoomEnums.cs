namespace DLL_Common.Enums.GameRoom
{
    public enum EffectCategory
    {
        FORTRESS = 1,
        TRAP = 2,
    }

    /// <summary>
    /// The high 16 bits hold the EffectCategory, the low 16 bits the kind within it.
    /// </summary>
    public enum EffectEquipType
    {
        None = 0,
        TRAP = EffectCategory.TRAP << 16,
    }

    public enum EffectSkillType
    {
        equip = 0,
        aura = 1,
    }

    public enum eCrewTemplate
    {
    }

    public enum TurnGameEntityType
    {
    }
}

/*
 * Adventure enums; only AdventureCategory has members, placing an adventure under daily, record or
 * time-limited, with NONE for none.
 */
namespace DLL_Common.Adventure
{
    public enum AdventureCategory
    {
        NONE = 0,
        DAILY = 1,
        RECORD = 2,         // achievements
        TIMELIMITED = 3,
    }

    public enum AdventureDailyType
    {
    }

    public enum AdventureEventType
    {
    }

    public enum AdventureGroup
    {
    }

    public enum AdventureType
    {
    }
}

/// <summary>
/// Tag of a Util.Log line, written in front of the message; Error and ERROR log as errors.
/// </summary>
public enum LogOption
{
    Default,
    Basic,
    log,
    console,
    color,
    Color,
    Red,
    FIRST,
    HeadInfo,
    UI,
    Popup,
    Lobby,
    Server,
    SDK,
    Error,
    ERROR,
}

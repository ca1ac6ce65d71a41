/// <summary>
/// The captains' emotion icons in a match.
/// </summary>
public enum Emotion
{
    joy,
    fluster,
    sarcasm,
    disappointment,
    win,
    decision_lose,
}

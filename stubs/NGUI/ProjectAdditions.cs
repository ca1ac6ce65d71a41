// Stand-in for the project's own additions to NGUI (UICenterOnChildStep, UISprite.GrayScale,
// UIScrollView.RestrictBounds_RemoveItem), plain as the rest of the NGUI stand-in.
using UnityEngine;

// Centres one child at a time; currentIndex is the child the callers step to before CenterOn.
public class UICenterOnChildStep : UICenterOnChild
{
    public int currentIndex;
}

public partial class UISprite
{
    // Draws the sprite grey or in colour; nothing is drawn here.
    public void GrayScale(bool gray) { }
}

public partial class UIScrollView
{
    // Keeps the content inside its bounds after an item is removed; there are no widget bounds here, so nothing moves.
    public void RestrictBounds_RemoveItem() { }
}

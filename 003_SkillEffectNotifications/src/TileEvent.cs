/*
 * Tile subtype whose click simply defers to TileController's handling.
 */
using UnityEngine;

public class TileEvent : TileController
{
    protected override void OnClickTile()
    {
        base.OnClickTile();
    }
}

/*
 * Tile subtype whose click simply defers to TileController's handling.
 */
using UnityEngine;

public class TileFree : TileController
{
    protected override void OnClickTile()
    {
        base.OnClickTile();
    }
}

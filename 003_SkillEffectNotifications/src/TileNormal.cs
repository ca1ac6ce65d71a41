/*
 * Controller for normal-type tiles; clicks fall through to TileController's handling unchanged.
 */
using UnityEngine;
using DLL_Common;

public class TileNormal : TileController
{
    protected override void OnClickTile()
    {
        base.OnClickTile();
    }
}

/*
 * Controller for the boss tile added by TileManager.Init; clicks use TileController's handling.
 */
using UnityEngine;
using DLL_Common;

public class TileMiddle : TileController
{
    protected override void OnClickTile()
    {
        base.OnClickTile();
    }
}

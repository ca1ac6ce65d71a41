/*
 * Controller for the start tile found by GetEnterSeq; clicks use the base handling.
 */
using UnityEngine;
using DLL_Common;

public class TileStart : TileController
{
    protected override void OnClickTile()
    {
        base.OnClickTile();
    }
}

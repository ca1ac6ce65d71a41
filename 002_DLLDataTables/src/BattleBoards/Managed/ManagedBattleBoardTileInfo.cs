/*
 * Pairs one board tile row with a list of building-cost rules.
 */
using System.Collections.Generic;
using DLL_Common;
using DLL_DataTables._CommonClasses;

namespace DLL_DataTables.BattleBoards.Managed
{
    public class ManagedBattleBoardTileInfo
    {
        //Node
        public BattleBoardTile desc;
        public List<BuildingCostRule> bdcostrulelist;
    }
}

using System;
using DLL_Common.Enums.GameRoom;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 습격 선공위 이동 전투 대상
    /// @file TurnGameEntityIDDesc.cs
    //-------------------------------------------------------------------------
    public class TurnGameEntityIDDesc
    {
        /// <summary>
        /// Tells whether idx refers to a player, a fortress or another entity.
        /// </summary>
        public TurnGameEntityType   et;         //!< Entity Type
        /// <summary>
        /// Wide enough to hold a uid.
        /// </summary>
        public Int64                idx;
        public int                  tileidx;
    }
}

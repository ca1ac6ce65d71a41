using System;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 요새 콤보 정보
    /// @file FortressComboInfo.cs
    //-------------------------------------------------------------------------
    public class FortressComboInfo
    {
        /// <summary>
        /// The fortress owner, used to group combo updates per player.
        /// </summary>
        public Int64        owner;          //!< 소유자 UID
        public int          idx;
        public int          combo;
        public int          combostat;
    }
}

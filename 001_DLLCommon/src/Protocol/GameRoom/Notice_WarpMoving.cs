using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 도착위해 이동위해 차감된 Gold('0'이면 판단 무의미). 값이 0이 아니면,  지불한 골드, user Gold
    /// @file Notice_WarpMoving.cs
    //-------------------------------------------------------------------------
    public class Notice_WarpMoving : INotice
    {
        /// <summary>
        /// Defaults to no ack.
        /// </summary>
        public bool           bNeedAck = false;               //!< Ack를 사용할 지 여부
        public Int64          nSeq     = 0;

        /// <summary>
        /// Negative values mean gold was deducted.
        /// </summary>
        public int          incomeGold;     //!< 보상(현재 incoduem 보상표 기준) '0'미만은 차감 골드(짓밟기로인한...)

        /// <summary>
        /// The gold total after incomeGold is applied.
        /// </summary>
        public int          totGold;        //!< 보상 이후, 합계 결과 Gold

        public Int64        who;

        public int          fromtile;
        public int          totile;
        public List<List<SubNotificationDesc>>    notilist = new List<List<SubNotificationDesc>>();  //!< 큰놈, 작은놈, 요새 색깔 변경 Reaction & Skill 등에 대한 보상 정보
        /// <summary>
        /// Keyed by owner uid, with that owner's updated combos as the value.
        /// </summary>
        public Dictionary<Int64, List<FortressComboInfo>>   fortcomboupdatelist = new Dictionary<Int64, List<FortressComboInfo>>();
        /// <summary>
        /// Starts empty, not null.
        /// </summary>
        public List<SubNotificationDesc> demolish_list =  new List<SubNotificationDesc>(); //<! 철거 정보
    }
}

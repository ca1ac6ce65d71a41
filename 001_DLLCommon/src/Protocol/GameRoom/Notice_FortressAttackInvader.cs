using System;
using System.Collections.Generic;

namespace DLL_Common.Protocol.GameRoom
{
    //-------------------------------------------------------------------------
    /// @ingroup BBClient
    /// @{
    /// @ingroup BBSCNoticeStruct
    /// @{
    /// @brief 요새의 공격 처리
    /// @file Notice_FortressAttackInvader.cs
    //-------------------------------------------------------------------------
    public class Notice_FortressAttackInvader
    {
        /// <summary>
        /// Acks by default.
        /// </summary>
        public bool         bNeedAck = true;               //!< Ack를 사용할 지 여부
        public Int64        nSeq     = 0;

        /// <summary>
        /// Both entity descriptors are created up front, so they are never null.
        /// </summary>
        public TurnGameEntityIDDesc fortress = new TurnGameEntityIDDesc();
        public TurnGameEntityIDDesc target   = new TurnGameEntityIDDesc();
    
        public int  fort_dmg;                // 공격자용
        public int  target_hp;               // 방어자용
        /// <summary>
        /// true when the target was destroyed by fort_dmg.
        /// </summary>
        public bool bDeathTarget;
        public bool bDodge;                  //!< 방어자의 회피능력

        //!< notilist[0] EXUg를 위한 SubNotificationDesc
        //!< notilist[1] devinweet_skill_01_for_user_effect1 ~ N
        //!< notilist[2] N…
        public List<List<SubNotificationDesc>> notilist = new List<List<SubNotificationDesc>>();
    }
}

using System;

namespace DLL_Common.Protocol
{
    /// <summary>
    /// Maintenance window. rSecs is the remaining time in seconds.
    /// </summary>
    public class MaintainDesc
    {
        public Boolean      bMt;            //!< 점검 여부
        public DateTime     s;              //!< 시작 시간
        public DateTime     e;              //!< 종료 시간
        public Int32        rSecs;          //!< 남은 시간(초)
    }
}

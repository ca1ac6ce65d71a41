using System;
using System.Collections.Generic;

namespace DLL_Common.Announcement
{
    /// <summary>  
    /// 공지사항 Node.
    /// </summary>
    public class AnnounceNode
    {
        /// <summary>
        /// Language key that selects which msg to show.
        /// </summary>
        public string lang;                   //!< 언어.
        public string msg;                    //!< 메시지.
    }

    public class Notice_Announcement
    {
        public string msg;                  //!< 공지 메시지
        /// <summary>
        /// Starts as an empty list, so a notice with no arguments serializes as an empty list, not
        /// null.
        /// </summary>
        public List<String> values = new List<String>(); //!< 메시지 삽입 인자
    }
}

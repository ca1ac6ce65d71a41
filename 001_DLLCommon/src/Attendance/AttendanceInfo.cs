/*
 * Holds one attendance day with byte flags for checked and taken.
 */
namespace DLL_Common.Attendance
{
    public class AttendanceInfo
    {
        public int      day;                //!< 날짜 
        public byte     check;              //!< 체크여부
        public byte     take;               //!< 지급여부
    }
}

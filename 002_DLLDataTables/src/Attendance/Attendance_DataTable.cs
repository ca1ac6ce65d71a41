/*
 * Holds attendance road and reward rows and, on Optimize, indexes attendance_list into dic_board
 * by board_idx and then idx. A repeated pair keeps its first row and sets bValid, which makes
 * Valid throw, so Valid reports duplicates only after Optimize has run.
 */
using System;
using System.Collections.Generic;
using DLL_Common;
using Enums = DLL_Common.Enums;

namespace DLL_DataTables.Attendance
{
    public class AttendanceRoadDesc
    {
        public int base_board;
        public int start_board_idx;
        public int next_board_idx;
        public int longterm;
    }

    public class AttendanceDesc
    {
        public int board_idx;
        public int idx;
        public Enums.RewardType reward_t;
        public int reward_v1;
        public int reward_v2;
        /// <summary>
        /// Starts at 365 unless the field is assigned.
        /// </summary>
        public int expire_day = 365;
    }



    public class Attendance_DataTable
    {
        public List<AttendanceRoadDesc> attendance_road = new List<AttendanceRoadDesc>();
        public List<AttendanceDesc> attendance_list = new List<AttendanceDesc>();
        public Dictionary<int, Dictionary<int, AttendanceDesc>> dic_board = new Dictionary<int, Dictionary<int, AttendanceDesc>>();
        
        protected bool bOpti = false;
        protected bool bValid = false;
        public void Optimize()
        {
            // Optimize runs once; rows added to attendance_list after the first call are never
            // indexed.
            if (bOpti) return;

            foreach(var row in attendance_list)
            {
                if( false == dic_board.ContainsKey(row.board_idx))
                {
                    dic_board.Add(row.board_idx, new Dictionary<int, AttendanceDesc>());
                }
                if( dic_board[row.board_idx].ContainsKey(row.idx))
                {
                    // Duplicates are skipped rather than overwriting the first row, and the loop
                    // goes on to index the remaining rows.
                    bValid = true;
                    continue;
                }
                dic_board[row.board_idx].Add(row.idx, row);
            }
            bOpti = true;
        }

        public void Valid()
        {
            if (bValid) throw new Exception("Attendance_DataTable Valid");
        }
    }
}

/*
 * Produces a lowercase hexadecimal MD5 digest of a string's UTF-8 bytes and checks a supplied
 * digest against it. The caller supplies and owns the MD5 instance.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;

namespace DLL_Common.Protocol
{
    //-------------------------------------------------------------------------
    /// @brief  MD5 Hash 처리
    //-------------------------------------------------------------------------
    public class MD5Hepler
    {
        //-------------------------------------------------------------------------
        ///  @brief  Hash 처리
        //-------------------------------------------------------------------------
        public static string GetMd5Hash(MD5 md5Hash, string input)
        {
            // UTF-8 is fixed here, so both sides hash the same bytes for non-ASCII input.
            byte[] data      = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < data.Length; i++)
            {
                // Each byte becomes two lowercase hex digits, so the 16-byte digest yields a
                // 32-character string, and the byte 10 becomes "0a".
                sb.Append(data[i].ToString("x2"));
            }

            return sb.ToString();
        }

        //-------------------------------------------------------------------------
        ///  @brief  검증 처리
        //-------------------------------------------------------------------------
        public static bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
        {
            // 요청 받은 값에 대한 해쉬값을 만든다.
            string hashOfInput = GetMd5Hash(md5Hash, input);

            // 전달 받은 값과 해쉬값이 일치하는 지 확인한다.
            StringComparer comparer = StringComparer.OrdinalIgnoreCase;
            // The comparison ignores case, so an uppercase hex digest from the other side still
            // matches.
            if (0 == comparer.Compare(hashOfInput, hash))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}

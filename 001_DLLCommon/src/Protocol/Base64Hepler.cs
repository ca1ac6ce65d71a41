/*
 * Converts between text and Base64 through a chosen text encoding, defaulting to UTF-8. Decoding
 * reverses Encoding only when both sides use the same encoding.
 */
using System;
using System.Text;
using System.Security.Cryptography;

namespace DLL_Common.Protocol
{
    //-------------------------------------------------------------------------
    /// @brief  Base64 처리
    //-------------------------------------------------------------------------
    public class Base64Hepler
    {
        //-------------------------------------------------------------------------
        ///  @brief  인코딩 처리
        //-------------------------------------------------------------------------
        public static string Encoding(string EncodingText, System.Text.Encoding oEncoding = null)
        {
            // A null encoding falls back to UTF-8, so "A" becomes byte 65 and encodes as "QQ==".
            if (oEncoding == null)
                oEncoding = System.Text.Encoding.UTF8;

            byte[] data = oEncoding.GetBytes(EncodingText);
            return Convert.ToBase64String(data);
        }


        //-------------------------------------------------------------------------
        ///  @brief  디코딩 처리
        //-------------------------------------------------------------------------
        public static string Decoding(string DecodingText, System.Text.Encoding oEncoding = null)
        {
            if (oEncoding == null)
                oEncoding = System.Text.Encoding.UTF8;

            // Convert.FromBase64String throws FormatException on input that is not valid Base64,
            // and this method does not catch it.
            byte[] data = Convert.FromBase64String(DecodingText);
            return oEncoding.GetString(data);
        }
    }
}

/*
 * Tests two groups of shared helpers: the wire encoders (Base64 of UTF-8 text, MD5 as hex) and
 * ConstraintsLoader. ConstraintsLoader writes rows of name and value into the static fields of
 * CommonConstraints and GameRoomConstraints. The loader test overrides fields, reads them back by
 * reflection, and then writes fixed values back in a finally block so later tests see those
 * values.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using DLL_Common.Constraints;
using DLL_Common.Protocol;
using Xunit;

namespace Tests
{
    public class WireEncodingTests
    {
        [Fact]
        public void Base64_RoundTripsUtf8Json()
        {
            // The non-ASCII nickname checks that the text is encoded as UTF-8 and that the result
            // equals plain Convert.ToBase64String.
            var json = "{\"nick\":\"선장\",\"rt\":0}";
            var wire = Base64Hepler.Encoding(json);
            Assert.Equal(System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json)), wire);
            Assert.Equal(json, Base64Hepler.Decoding(wire));
        }

        [Fact]
        public void Base64_DecodingRejectsBrokenInput()
        {
            Assert.Throws<System.FormatException>(() => Base64Hepler.Decoding("not base64!"));
        }

        [Fact]
        public void Md5_HashIsLowercaseHexAndVerifyIgnoresCase()
        {
            using (var md5 = MD5.Create())
            {
                var hash = MD5Hepler.GetMd5Hash(md5, "abc");
                Assert.Equal("900150983cd24fb0d6963f7d28e17f72", hash);
                // The upper-case copy still verifies, so the comparison ignores case; a different
                // input fails against the same hash.
                Assert.True(MD5Hepler.VerifyMd5Hash(md5, "abc", hash.ToUpperInvariant()));
                Assert.False(MD5Hepler.VerifyMd5Hash(md5, "abd", hash));
            }
        }
    }

    public class ConstraintsLoaderTests
    {
        static ConstraintsLoader.Node Row(string name, string value) { return new ConstraintsLoader.Node { name = name, value = value }; }

        // Mono's JIT folds a static readonly field that is read directly once its class is set up,
        // so the overridden values are read back as the loader wrote them: by reflection.
        static object Read(System.Type type, string name) { return type.GetField(name).GetValue(null); }

        [Fact]
        public void Mapping_OverridesFieldsByNameAndSkipsBadRows()
        {
            var before = Read(typeof(CommonConstraints), "Profile_Refresh_Time");
            var loader = new ConstraintsLoader();
            // The name is trimmed before matching, and 12.7 ends up as 12 in the int field
            // RankPoint_Max, as the assertion below reads it.
            loader._CommonConstraints.Add(Row(" RankPoint_Max ", "12.7"));
            loader._CommonConstraints.Add(Row("TC_Rum_FreeMax", "7"));
            // A value that fails to parse leaves the field as it was; an unknown name or a null
            // name is skipped without throwing.
            loader._CommonConstraints.Add(Row("Profile_Refresh_Time", "oops"));
            loader._CommonConstraints.Add(Row("NoSuchField", "1"));
            loader._CommonConstraints.Add(Row(null, "1"));
            loader._GameRoomConstraints.Add(Row("Delay_RollingDice", "2.25"));
            loader._GameRoomConstraints.Add(Row("TimeOut_Ask", "15"));
            // With two rows for one name, the later row wins, giving 12.
            loader._GameRoomConstraints.Add(Row("TimeOut_Ask", "12"));
            try
            {
                loader.MappingToGameConstraints();
                Assert.Equal(12, Read(typeof(CommonConstraints), "RankPoint_Max"));
                Assert.Equal(7L, Read(typeof(CommonConstraints), "TC_Rum_FreeMax"));
                Assert.Equal(before, Read(typeof(CommonConstraints), "Profile_Refresh_Time"));
                Assert.Equal(2.25, Read(typeof(GameRoomConstraints), "Delay_RollingDice"));
                Assert.Equal(12, Read(typeof(GameRoomConstraints), "TimeOut_Ask"));
            }
            finally
            {
                // The fields are process-wide statics, so the overridden ones are set to these
                // values whatever the test's outcome; Profile_Refresh_Time was never changed.
                var reset = new ConstraintsLoader();
                reset._CommonConstraints.Add(Row("RankPoint_Max", "100000"));
                reset._CommonConstraints.Add(Row("TC_Rum_FreeMax", "5"));
                reset._GameRoomConstraints.Add(Row("Delay_RollingDice", "1.5"));
                reset._GameRoomConstraints.Add(Row("TimeOut_Ask", "10"));
                reset.MappingToGameConstraints();
            }
        }
    }
}

/*
 * Checks the readers and writers of three recorder card files against hand-built copies, without
 * the main window. MotoData tests write a CRLF moto_settings.ini into a fresh temp folder, read
 * it, and then compare every property or the exact bytes written back; IniFile is checked with a
 * value that holds spaces. Setting builds settings.bin and settings.old byte images whose header,
 * length, checksum flag and checksum are varied to steer SettingRead into each of its results. The
 * hash test rebuilds a .HASH value with SHA-256 and AES and compares it with HashUtil.getHash and
 * with a fixed string.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using MPlayer_FormVer.DataClass;
using MPlayer_FormVer.DataProcessing;
using Xunit;

namespace MPlayer_FormVer.Tests
{
    /// <summary>
    /// Files on the recorder's SD card: moto_settings.ini (MotoData/IniFile), SYSTEM/settings.bin|old
    /// (SettingRead), the .HASH recipe (HashUtil). Needs MONO_IOMAP=all.
    /// </summary>
    public class RecorderFilesTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder; the
        /// constructor creates it and Dispose removes it with all its contents.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "rft_" + Guid.NewGuid().ToString("N"));

        public RecorderFilesTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        string Ini { get { return Path.Combine(dir, "moto_settings.ini"); } }

        // Every value differs from both the constructor defaults and Read's fall-back defaults.
        static readonly string[] FullIni =
        {
            "IMPACT_LEVEL L5", "VIDEO_CLIP_TIME 3min", "AUDIO OFF", "REAR_CAMERA OFF",
            "VIDEO_QUALITY NORMAL", "TIME_ZONE AEST", "WI_LAN 2G"
        };

        // As written on Windows: CRLF line ends.
        void WriteIni(params string[] lines)
        {
            // The file has no byte order mark and ends with CRLF, so Read must drop the carriage
            // return before it matches a value such as "OFF".
            File.WriteAllText(Ini, string.Join("\r\n", lines) + "\r\n", new UTF8Encoding(false));
        }

        [Fact]
        public void MotoData_ReadsEveryKeyOfAFullIni()
        {
            WriteIni(FullIni);
            var m = new MotoData();

            Assert.True(m.Read(dir));
            Assert.Equal(MotoData.IMPACT_LEVEL.L5, m.ImpactLevel);
            Assert.Equal(MotoData.VIDEO_CLIP_TIME.MIN_3, m.VideoClipTime);
            Assert.False(m.Audio);
            Assert.False(m.RearCamara);
            Assert.Equal(MotoData.VIDEO_QUALITY.NORMAL, m.VideoQuality);
            Assert.Equal(MotoData.TIME_ZONE.AEST, m.TimeZone);
            Assert.Equal(MotoData.WIRELESS_LAN.GHZ_24, m.WirelessLan);
        }

        [Fact]
        public void MotoData_MissingKeyOrFileMakesReadFailWithDefaultsForWhatIsMissing()
        {
            // Every line but TIME_ZONE stays, so Read reports failure but still fills the keys it
            // found: ImpactLevel stays L5 and WirelessLan GHZ_24, while TimeZone falls back to
            // UTC.
            WriteIni(FullIni.Where(l => !l.StartsWith("TIME_ZONE ")).ToArray());
            var m = new MotoData();

            Assert.False(m.Read(dir));
            Assert.Equal(MotoData.TIME_ZONE.UTC, m.TimeZone);
            Assert.Equal(MotoData.WIRELESS_LAN.GHZ_24, m.WirelessLan);
            Assert.Equal(MotoData.IMPACT_LEVEL.L5, m.ImpactLevel);

            // Reading the same object again with no file overwrites the values kept from the first
            // read, so WirelessLan changes from GHZ_24 to GHZ_5.
            File.Delete(Ini);
            Assert.False(m.Read(dir));
            Assert.Equal(MotoData.IMPACT_LEVEL.L3, m.ImpactLevel);
            Assert.Equal(MotoData.VIDEO_CLIP_TIME.MIN_1, m.VideoClipTime);
            Assert.True(m.Audio && m.RearCamara);
            Assert.Equal(MotoData.VIDEO_QUALITY.FINE, m.VideoQuality);
            Assert.Equal(MotoData.WIRELESS_LAN.GHZ_5, m.WirelessLan);
        }

        [Fact]
        public void MotoData_WriteReplacesTheFileWithOneKeyValueLinePerSetting()
        {
            WriteIni(FullIni);
            var m = new MotoData();
            m.Read(dir);
            m.ImpactLevel = MotoData.IMPACT_LEVEL.OFF;
            m.VideoClipTime = MotoData.VIDEO_CLIP_TIME.SEC_30;
            m.Audio = true;
            m.RearCamara = true;
            m.VideoQuality = MotoData.VIDEO_QUALITY.FINE;
            m.TimeZone = MotoData.TIME_ZONE.HAST_USA;
            m.WirelessLan = MotoData.WIRELESS_LAN.GHZ_5;

            // Write emits the keys in a fixed order, each ended by Environment.NewLine, and the
            // byte comparison also requires no UTF-8 byte order mark, because
            // Encoding.UTF8.GetBytes adds none.
            Assert.True(m.Write(dir));
            string nl = Environment.NewLine;
            string expected = "IMPACT_LEVEL OFF" + nl + "VIDEO_CLIP_TIME 30sec" + nl + "AUDIO ON" + nl + "REAR_CAMERA ON" + nl
                + "VIDEO_QUALITY FINE" + nl + "TIME_ZONE HAST_USA" + nl + "WI_LAN 5G" + nl;
            Assert.Equal(Encoding.UTF8.GetBytes(expected), File.ReadAllBytes(Ini));
        }

        [Fact]
        public void MotoData_UnknownTextsReadAsTheDefaultsAndAreWrittenBackAsThem()
        {
            // Matching is exact: "l5" in lower case and "2min" are as unknown as "XYZ", yet every
            // key is present, so Read still returns true.
            WriteIni("IMPACT_LEVEL l5", "VIDEO_CLIP_TIME 2min", "AUDIO OFF", "REAR_CAMERA OFF", "VIDEO_QUALITY NORMAL", "TIME_ZONE XYZ", "WI_LAN 2G");
            var m = new MotoData();

            Assert.True(m.Read(dir));
            Assert.Equal(MotoData.IMPACT_LEVEL.L3, m.ImpactLevel);
            Assert.Equal(MotoData.VIDEO_CLIP_TIME.MIN_1, m.VideoClipTime);
            Assert.Equal(MotoData.TIME_ZONE.UTC, m.TimeZone);
            // Unknown texts are not kept: the written file holds L3, 1min and UTC in their place,
            // and the other lines are unchanged.
            Assert.True(m.Write(dir));
            Assert.Equal(new[] { "IMPACT_LEVEL L3", "VIDEO_CLIP_TIME 1min", "AUDIO OFF", "REAR_CAMERA OFF", "VIDEO_QUALITY NORMAL", "TIME_ZONE UTC", "WI_LAN 2G" },
                File.ReadAllLines(Ini));
        }

        [Fact]
        public void IniFile_TheValueIsTheWholeRestOfTheLine()
        {
            WriteIni("AUDIO ON", "BACKUP_DIR /media/my card/DCIM");
            string value = null;

            // "-" is the default passed in; the result shows that the value is everything after
            // the key and its space, inner spaces included, not just the next word.
            Assert.True(IniFile.GetPrivateProfileString("BACKUP_DIR", "-", ref value, Ini));
            Assert.Equal("/media/my card/DCIM", value);
        }

        [Fact]
        public void MotoData_ResetWriteLeavesOnlyTheResetLine()
        {
            WriteIni(FullIni);

            // ResetWrite replaces the whole file, so none of the seven settings lines survive.
            Assert.True(new MotoData().ResetWrite(dir));
            Assert.Equal(Encoding.UTF8.GetBytes("DVR_RESET ON" + Environment.NewLine), File.ReadAllBytes(Ini));
        }

        // A settings file. Kinds: A = valid, UTC+9 (540 min), DST on; B = valid, UTC-5 (-300 min), DST off;
        // X = A with a wrong checksum; S = B with a wrong checksum but byte 14 = 0xFF; H = A with header "SETX"; T = A cut to 100 bytes.
        static byte[] Setting(char kind)
        {
            bool b = kind == 'B' || kind == 'S';
            short tz = (short)(b ? -300 : 540);
            // Kind T is cut to 100 bytes, so the time zone and DST bytes still fit, but the bytes
            // written at 128 and 170 for the other kinds are left out.
            var data = new byte[kind == 'T' ? 100 : 192];
            Encoding.ASCII.GetBytes(kind == 'H' ? "SETX" : "SETD").CopyTo(data, 0);
            data[4] = 0x01;
            data[6] = 0x02;
            // Byte 14 lies below the checksummed range, so setting it to 0xFF for kind S does not
            // change the computed checksum.
            data[14] = kind == 'S' ? (byte)0xFF : (byte)0x00;
            // Byte 16 and the last byte sit at both ends of the checksummed range, so the checksum
            // covers data at each end of the file.
            data[16] = 0x33;
            data[data.Length - 1] = 0x77;
            // The time zone is stored big-endian as a signed count of minutes: 540 = 0x021C
            // becomes 0x02, 0x1C, and -300 = 0xFED4 becomes 0xFE, 0xD4.
            data[37] = (byte)(tz >> 8);
            data[38] = (byte)tz;
            data[39] = b ? (byte)0 : (byte)1;
            if (kind != 'T')
            {
                Encoding.ASCII.GetBytes("1.23").CopyTo(data, 128);
                data[170] = 0x5C;
            }
            // Byte 15 starts at zero and ends as the XOR of every byte from 16 to the end. All
            // other bytes must be set before this loop, because a later change would no longer
            // match the checksum.
            for (int i = 16; i < data.Length; i++)
            {
                data[15] ^= data[i];
            }
            if (kind == 'X' || kind == 'S')
            {
                // Flipping bits 0x21 after the loop makes the stored value differ from the true
                // XOR, so X and S fail any checksum test.
                data[15] ^= 0x21;
            }
            return data;
        }

        [Theory]
        [InlineData('A', 'B', SettingRead.ReadResult.READ_OK, 540, true)]          // settings.old is read first
        [InlineData('X', 'B', SettingRead.ReadResult.READ_OK, -300, false)]        // bad settings.old → settings.bin
        [InlineData('-', 'S', SettingRead.ReadResult.READ_OK, -300, false)]        // byte 14 = 0xFF: checksum not checked
        [InlineData('-', 'X', SettingRead.ReadResult.FILE_UNMATCH, 0, false)]      // checksum ≠ XOR of 16..end
        [InlineData('-', 'H', SettingRead.ReadResult.FILE_UNMATCH, 0, false)]      // header not "SETD"
        [InlineData('-', 'T', SettingRead.ReadResult.ERROR_OPEN_FILE, 0, false)]   // shorter than the fields
        [InlineData('-', '-', SettingRead.ReadResult.NO_FILE, 0, false)]
        public void SettingRead_ReadsTimeZoneAndDstFromTheFirstValidFile(char old, char bin, SettingRead.ReadResult result, int tz, bool dst)
        {
            string system = Path.Combine(dir, "SYSTEM");
            // SettingRead.Read is given the card root and looks for both files in its SYSTEM
            // folder; a '-' kind leaves that file out.
            Directory.CreateDirectory(system);
            if (old != '-')
            {
                File.WriteAllBytes(Path.Combine(system, "settings.old"), Setting(old));
            }
            if (bin != '-')
            {
                File.WriteAllBytes(Path.Combine(system, "settings.bin"), Setting(bin));
            }
            var s = new SettingRead();

            Assert.Equal(result, s.Read(dir));
            // TimeZone and Dst are compared only on READ_OK, because no values are expected for
            // the failing results.
            if (result == SettingRead.ReadResult.READ_OK)
            {
                Assert.Equal(tz, s.TimeZone);
                Assert.Equal(dst, s.Dst);
            }
        }

        [Fact]
        public void HashUtil_GetHashIsBase64OfAesOfTheLowercaseSha256Hex()
        {
            // 100000 bytes cycling through 0..250, enough input to span many SHA-256 blocks.
            byte[] video = Enumerable.Range(0, 100000).Select(i => (byte)(i % 251)).ToArray();
            string file = Path.Combine(dir, "F_TEST.mp4");
            File.WriteAllBytes(file, video);

            string hex;
            byte[] key;
            using (var sha = SHA256.Create())
            {
                // The digest becomes 64 lowercase hex characters, and that text, not the raw 32
                // bytes, is what gets encrypted.
                hex = BitConverter.ToString(sha.ComputeHash(video)).Replace("-", "").ToLowerInvariant();
                // Hashing the passphrase gives a 32-byte key, so the cipher is AES-256; the IV
                // passed below is 16 zero bytes.
                key = sha.ComputeHash(Encoding.UTF8.GetBytes("YOUR_HASH_PASSWORD"));
            }
            string expected;
            using (var aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                using (var enc = aes.CreateEncryptor(key, new byte[16]))
                {
                    byte[] msg = Encoding.ASCII.GetBytes(hex);
                    // The 64 ASCII bytes fill four AES blocks, so PKCS7 adds a whole fifth block:
                    // 80 bytes of ciphertext, or 108 Base64 characters.
                    expected = Convert.ToBase64String(enc.TransformFinalBlock(msg, 0, msg.Length));
                }
            }

            // HashUtil must read the file on its own and reach the same string as the steps above.
            Assert.Equal(expected, HashUtil.getHash(new FileInfo(file)));
            // The same file's .HASH line as openssl makes it (SHA-256 hex, AES-256-CBC, zero IV, Base64).
            Assert.Equal("wfZIynyq2Ae8o9w5pq7uqf8M+durwv0f1yFW3f/i05N1LH3y9LtTPTOO+JFdeRSEtQlkZ7LsMCJ2B5U9gV5XZmwptWqnIYywudx9IMAFx7c=", expected);
        }
    }
}

/*
 * Checks the byte-level helpers without any device or form. ClassPRG4 builds 12-byte info packets
 * into lstTotPage and parses them back. The matching static helpers of ClassComFuncation and
 * ClassFuncationCom are given the same inputs and expected to agree. Several steps read state that
 * an earlier call left behind (lstTotPage, static settings, a ref list), so the order of calls
 * inside each test matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Communication;
using DALRIVIK.ClassLib;
using Xunit;

namespace SDD_AAPN.Tests
{
    /// <summary>PRG4 info packets and the checksum, conversion and error-text helpers of 004.</summary>
    public class PacketTests
    {
        [Fact]
        public void Prg4InfoPacketsAreBuiltSummedAndAnalysed()
        {
            var prg4 = new ClassPRG4();
            string page = "", error = "";
            // The returned hex holds the arguments in order (01, 35, 20, 01, 05) followed by zeros
            // up to 24 hex digits, that is 12 bytes.
            Assert.True(prg4.InfoPacket(0x01, 0x35, 0x20, 1, "05", ref page, ref error));
            Assert.Equal("013520010500000000000000", page);
            Assert.True(prg4.InfoPacket(0x02, 0x35, 0xA0, 2, "1122", ref page, ref error));
            Assert.True(prg4.InfoPacket(0x03, 0x37, 0xD1, 1, "33", ref page, ref error));
            // Data that is not hex makes InfoPacket return false with the error text, and the list
            // keeps only the three good packets: 3 × 12 = 36 bytes.
            Assert.False(prg4.InfoPacket(0x04, 0x35, 0x0B, 1, "XYZ", ref page, ref error));
            Assert.Equal("Data error", error);
            Assert.Equal(36, prg4.lstTotPage.Count);

            // sum is a byte, so the addition wraps modulo 256, matching the two hex digits that
            // fPageCS returns.
            byte sum = 0;
            prg4.lstTotPage.ForEach(b => sum += b);
            Assert.Equal(sum.ToString("x2"), prg4.fPageCS());
            // In the PageCFG(3) result, the first byte is the wrapped sum of the three that follow
            // (03, the page sum, 83), and 24 zero digits come after them.
            Assert.Equal(((byte)(3 + sum + 0x83)).ToString("x2") + "03" + sum.ToString("x2") + "83" + new string('0', 24), prg4.PageCFG(3));

            var data = new Dictionary<int, string>();
            // Parsing keys each block by a number and pads its data with zeros: the two bytes 1122
            // fill 96 hex digits, and 33 lands after a leading 00 in a block of 64.
            Assert.True(prg4.FanalysisInfo(prg4.lstTotPage, false, ref data, false));
            Assert.Equal("05", data[0x00]);
            Assert.Equal("1122" + new string('0', 92), data[0x04]);
            Assert.Equal("00" + "33" + new string('0', 60), data[0x05]);
            // A list made of the first packet twice is rejected.
            Assert.False(prg4.FanalysisInfo(prg4.lstTotPage.Take(12).Concat(prg4.lstTotPage.Take(12)).ToList(), false, ref data, false));

            uint eep = 0x100, written = 0;
            // The page is prefixed with eep as it was before the write (0100 for 0x100), and eep
            // moves on by the packet's 12 bytes, from 0x100 to 0x10C.
            prg4.InfoWritePRG(true, true, 0x01, 0x35, 0x0B, 1, "FF", ref eep, ref page, ref written);
            Assert.Equal("0100" + "01350b01ff00000000000000", page);
            Assert.Equal(new uint[] { 0x10C, 0xFC }, new[] { eep, written });

            // The accepted array has a first byte equal to the sum of the rest (01 + 02 = 03), and
            // 04 fails. FileCSSum's expected result is the sum 0xFF + 0x2D = 0x12C as two bytes,
            // high byte first.
            Assert.True(prg4.fPRGcfgCS(new byte[] { 0x03, 0x01, 0x02 }));
            Assert.False(prg4.fPRGcfgCS(new byte[] { 0x04, 0x01, 0x02 }));
            Assert.Equal(new byte[] { 0x01, 0x2C }, prg4.FileCSSum(new byte[] { 0xFF, 0x2D }));
            Assert.Equal("b", prg4.FindVale(new Dictionary<int, string> { { 1, "a" }, { 2, "b" } }, 2));
        }

        [Fact]
        public void UsageAddressAppearsOnlyWithItsSetting()
        {
            try
            {
                // Key 0x14 depends on static settings: it is absent by default, 0x10 with bI2Set
                // on, and 0x12 with Channel2 listed; each new ClassPRG4 is built after the change,
                // and finally clears both settings.
                Assert.False(new ClassPRG4().InitEEpAny().ContainsKey(0x14));
                GlobalClass.bI2Set = true;
                Assert.Equal(0x10, new ClassPRG4().InitEEpAny()[0x14]);
                GlobalClass.bI2Set = false;
                ClassControl.lstFunctions.Add("Channel2");
                Assert.Equal(0x12, new ClassPRG4().InitEEpAny()[0x14]);
            }
            finally
            {
                GlobalClass.bI2Set = false;
                ClassControl.lstFunctions.Clear();
            }
        }

        [Fact]
        public void ChecksumsResponseChecksDatesAndErrorTextsOfBothHelpers()
        {
            uint address = 0;
            string data = "";
            // Both helper classes must give the same checksum; 15 is the byte sum 10 + 02 + 01 +
            // 02.
            Assert.Equal("15", ClassComFuncation.GetCSNFC(0x10, 2, "0102"));
            Assert.Equal("15", ClassFuncationCom.GetCSNFC(0x10, 2, "0102"));
            // The reply ends in its checksum byte; the same frame passes with 15 and fails with
            // 16, and a two-character string returns false instead of throwing.
            Assert.True(ClassComFuncation.BackDataCheck("0010020102" + "15", ref address, ref data));
            Assert.Equal(new object[] { 0x40u, "0102" }, new object[] { address, data });
            Assert.True(ClassFuncationCom.BackDataCheck("0010020102" + "15", ref address, ref data));
            Assert.False(ClassComFuncation.BackDataCheck("0010020102" + "16", ref address, ref data));
            Assert.False(ClassFuncationCom.BackDataCheck("0000020102" + "03", ref address, ref data));
            Assert.False(ClassComFuncation.BackDataCheck("zz", ref address, ref data));
            // F0 + 0F gives FF.
            Assert.Equal("FF", ClassComFuncation.GetstrCS("F00F"));
            // The bytes come low byte first, padded to the requested length; a value that needs
            // more than two bytes gives null.
            Assert.Equal(new byte[] { 0x68, 0x20, 0, 0 }, ClassFuncationCom.GetIntegerBytes(0x2068, 4));
            Assert.Null(ClassComFuncation.GetIntegerBytes(0x12345, 2));
            Assert.Equal("0AFF", ClassComFuncation.GetHexString(ClassComFuncation.GetHexStringBytes("0a ff")));
            // An invalid hex digit yields an empty array. Note the case: GetStringHexBytes writes
            // lower case, while GetHexString writes upper case.
            Assert.Empty(ClassFuncationCom.GetHexStringBytes("0G"));
            Assert.Equal("0aff", ClassFuncationCom.GetStringHexBytes(new byte[] { 0x0A, 0xFF }));
            Assert.Equal("ABCD", ClassComFuncation.GetSlectStr("00AB00CD"));

            DateTime now = DateTime.Now;
            // The expected value puts the two-digit year from bit 9, the month in bits 5 to 8 and
            // the day in the low five bits, written as four hex digits.
            int packed = (now.Year % 100) << 9 | now.Month << 5 | now.Day;
            Assert.Equal(packed.ToString("X4"), ClassComFuncation.DateTimeNoW());
            Assert.Equal(packed.ToString("X4"), ClassFuncationCom.DateTimeNoW());

            uint count;
            Assert.Equal(0u, ClassComFuncation.IsWriteTime("U8", "00000000000000FF", out count));
            Assert.Equal(0xFFu, count);
            Assert.Equal(0xFFu, ClassFuncationCom.IsWriteTime("FTDI", "1200000000000007", out count));
            Assert.Equal(0u, ClassFuncationCom.IsWriteTime("FTDI", "3A00000000000007", out count));
            Assert.Equal(7u, count);

            Assert.Equal("E01001;No Response(NFC Reader)", ClassComFuncation.GetWriteErrStr("E01", "NFC timeout", "002;", "003;"));
            Assert.Equal("E01002;", ClassComFuncation.GetWriteErrStr("E01", "No response!", "002;", "003;"));
            Assert.Equal("E01001;No Response(DMX Programmer)", ClassFuncationCom.GetWriteErrStr("E01", "DMX Over time!", "002;", "003;"));
            Assert.Equal("E01003;", ClassFuncationCom.GetWriteErrStr("E01", "CS is error!", "002;", "003;"));
            int display;
            Assert.Equal("E01002;", ClassComFuncation.GetErrStr("E01", "", "002;", "003;", 0, 0, 5, out display));
            Assert.Equal(1, display);
            Assert.Equal("E01001;No Response(DMX Programmer)", ClassFuncationCom.GetErrStr("E01", "DMX Exception", "002;", "003;", 4));

            // last is passed by ref to both helpers and then to Combinlat, so each call sees what
            // the one before left in it; the expected offsets step by four from the base 0x10.
            var last = new List<string> { "AABBCC11", "DDEEFF22" };
            Assert.Equal(0x14u, ClassComFuncation.QueryLocation("ddeeff99", ref last, 0x10));
            Assert.Equal(0x18u, ClassFuncationCom.QueryLocation("12345600", ref last, 0x10));
            Assert.Equal(new[] { "DDEEFF00", "AABBCC11", "12345600" }, ClassComFuncation.Combinlat(new List<string> { "DDEEFF00" }, last));
        }
    }
}

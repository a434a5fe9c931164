/*
 * Drives the serial programmer classes of the Communication namespace against a simulated device
 * on Device.Port and compares the frames the device logged. A frame is logged as
 * command/address/data in hex, so WritetoDriver("21", 0, "01") appears as "21/00/01". A write
 * answered by the device returns 0x55, and a read returns "55". End frames get no reply, so each
 * test waits with PumpUntil until the device has logged the expected number of frames before
 * comparing. Disposing the device in each using block ends it.
 */
using System.Collections.Generic;
using System.Linq;
using Communication;
using Xunit;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    /// <summary>The programmer classes of 004 against the programmer stand-in.</summary>
    public class CommunicationTests
    {
        [Fact]
        public void DriverComportWritesReadsAndSendsUnansweredEndFrames()
        {
            using (Device device = Device.Programmer())
            {
                var port = new communication.Comport();
                port.Setcom(Device.Port, 1, 8, 1);
                string err = "";
                Assert.Equal(0x55, port.WritetoDriver("21", 0, "01", ref err));
                Assert.Equal("", err);
                Assert.Equal("55", port.ReadfromDriver("21", 0, "0A", ref err));
                Assert.Equal("", err);
                // These two calls send F0 frames with data 03 and 00 and expect no answer. That is
                // why the test waits for the fourth frame before comparing.
                port.ErrorEndFrame();
                port.EndOffLineFarme();
                PumpUntil(() => device.Frames().Length == 4);
                Assert.Equal(new[] { "21/00/01", "21/00/0A", "F0/00/03", "F0/00/00" }, device.Frames());

                port.Close_port();
                // After closing, a port name that does not exist makes WritetoDriver return 0xFF
                // and report "Com is error!" in err instead of throwing.
                port.Setcom(Device.Port + ".missing", 1, 8, 1);
                Assert.Equal(0xFF, port.WritetoDriver("21", 0, "01", ref err));
                Assert.Equal("Com is error!", err);
            }
        }

        [Fact]
        public void ProgrammerComportWritesAndReadsWithItsReplyCheck()
        {
            using (Device device = Device.Programmer())
            {
                var port = new Comport();
                port.Setcom(Device.Port, 1, 8, 1);
                string err = "";
                // With the trailing argument set to 1 and then to 0, both writes still come back
                // as 0x55.
                Assert.Equal(0x55, port.WritetoDriver("27", 3, "FF", ref err, 1));
                Assert.Equal("", err);
                Assert.Equal(0x55, port.WritetoDriver("27", 3, "00", ref err, 0));
                Assert.Equal("55", port.ReadfromDriver("23", 1, "E6", ref err, 1));
                // LineEndFrame sends F0/00/01 with no reply expected.
                port.LineEndFrame();
                PumpUntil(() => device.Frames().Length == 4);
                Assert.Equal(new[] { "27/03/FF", "27/03/00", "23/01/E6", "F0/00/01" }, device.Frames());
            }
        }

        [Fact]
        public void DmxComportSendsProgrammerFramesAndDimmingSlots()
        {
            using (Device device = Device.Programmer())
            {
                // The port name has to be set through GetSerialName before Setcom opens the port.
                var dmx = new DMXComport { GetSerialName = Device.Port };
                string err = "";
                dmx.Setcom(ref err);
                // ProgrammTransmit reports success as 0u.
                Assert.Equal(0u, dmx.ProgrammTransmit("F7", 4, 4, "0000A000", ref err, 1));
                Assert.Equal("", err);
                // An address above 255 goes out, and comes back, as its low byte.
                Assert.Equal(0u, dmx.ProgrammTransmit("F7", 0x104, 4, "0000A000", ref err, 1));
                // The device logs the raw bytes: two leading zeros, then every slot from 0 up to
                // the highest key given. Unlisted slot 1 goes out as 00, giving 5 bytes, and the
                // dictionary order does not matter.
                Assert.Equal(0u, dmx.DMX512_SendDimCmd(new Dictionary<int, byte> { { 2, 0x50 }, { 0, 0x0A } }));
                PumpUntil(() => device.Output().Any(l => l.StartsWith("bytes (5)")));
                // All 512 slots at 0x80 plus the two leading bytes make 514.
                Assert.Equal(0u, dmx.DMX512_SendALLDimCmd(0x80));
                PumpUntil(() => device.Output().Any(l => l.StartsWith("bytes (514)")));
                dmx.ClosePort();

                // The dimming sends are not frames, so only the two programmer transmits are
                // listed.
                Assert.Equal(new[] { "F7/04/0000A000", "F7/04/0000A000" }, device.Frames());
                Assert.Contains("bytes (5) 00 00 0A 00 50", device.Output());
                Assert.Contains("bytes (514) 00 00 " + string.Join(" ", Enumerable.Repeat("80", 512)), device.Output());
            }
        }

        [Fact]
        public void DaliMemoryBanksAreWrittenAndReadBack()
        {
            using (Device device = Device.Programmer())
            {
                var dmx = new DMXComport { GetSerialName = Device.Port };
                string err = "";
                dmx.Setcom(ref err);
                bool read = false;

                // Both DALI classes go through the same interface and share one open DMXComport.
                DALIOptInterface dali1 = new ClassDALIOpt();
                Assert.True(dali1.WriteDriverInfo(0, 0x20, 0, 0x05, "3C", 1, dmx, 0, 0));
                // The read returns the written value as lower-case hex, and read is set to true.
                Assert.Equal("3c", dali1.ReadDriverInfo(0, 0x20, 0, 0x05, ref read, dmx, 0, 0));
                Assert.True(read);

                DALIOptInterface dali2 = new ClassDALI2Opt();
                Assert.True(dali2.WriteDriverInfo(1, 0, 2, 0x05, "A5", 0, dmx, 0, 0));
                Assert.Equal("a5", dali2.ReadDriverInfo(1, 0, 2, 0x05, ref read, dmx, 0, 0));
                dmx.ClosePort();

                // Contains only requires these frames to be somewhere in the log, among other
                // frames and in any order.
                Assert.Contains("37/00/C53C", device.Frames());
                Assert.Contains("35/00/059D", device.Frames());
                Assert.Contains("35/00/C788", device.Frames());
                Assert.Contains("35/00/C7A5", device.Frames());
            }
        }
    }
}

// Stand-in for the serial programmer and the LED driver behind it (stubs/ProgrammerDevice). It is
// not the device: socat joins it to a pseudo-terminal, its standard input and output being the
// serial line, and it only answers the programmer's frames so that the program's code can run:
//   request  3A code offset len data[len] CS 0D 0A   (CS = sum of code..data, modulo 256)
//   answer   3A code+1 offset 01 data CS 0D 0A      data 55 = done, A0 to the probe F0/F0
//            (offline-capable), and to a DALI query (code 35) the data byte of the last DALI
//            write frame (C5 or C7), so a write and its read-back agree.
// End frames (code F0 with data 00 to 04) get no answer. Every frame and every other run of bytes
// (DMX512 slots, say) is printed on standard error, so a run shows what was written.
// Usage: ProgrammerDevice.exe [port path]; the path (default /tmp/ttyVCP0) is registered in Mono's
// registry as HKLM\HARDWARE\DEVICEMAP\SERIALCOMM "\Device\VCP0", where SDD_AAPN lists its ports.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;

namespace ProgrammerDevice
{
    static class Program
    {
        static readonly List<byte> input = new List<byte>();
        static readonly List<byte> otherBytes = new List<byte>();
        static Stream output;
        static byte daliData;

        static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : "/tmp/ttyVCP0";
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            {
                key.SetValue(@"\Device\VCP0", path);
            }
            Console.Error.WriteLine("registered \\Device\\VCP0 = " + path);

            output = Console.OpenStandardOutput();
            var chunks = new BlockingCollection<byte[]>();
            new Thread(() => ReadInput(Console.OpenStandardInput(), chunks)) { IsBackground = true }.Start();
            byte[] chunk;
            while (!chunks.IsCompleted)
            {
                if (chunks.TryTake(out chunk, 50))
                {
                    input.AddRange(chunk);
                    Parse();
                }
                else
                {
                    // After a pause, a frame still incomplete never comes: its first byte is set
                    // aside and the rest parsed again. The pause also ends a run of other bytes.
                    while (input.Count > 0)
                    {
                        otherBytes.Add(input[0]);
                        input.RemoveAt(0);
                        Parse();
                    }
                    FlushOtherBytes();
                }
            }
            FlushOtherBytes();
        }

        static void ReadInput(Stream stream, BlockingCollection<byte[]> chunks)
        {
            var buffer = new byte[4096];
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                chunks.Add(buffer.Take(n).ToArray());
            }
            chunks.CompleteAdding();
        }

        /// <summary>Takes every complete frame from the input; bytes that start no frame are set aside.</summary>
        static void Parse()
        {
            while (input.Count > 0)
            {
                if (input[0] != 0x3A)
                {
                    otherBytes.Add(input[0]);
                    input.RemoveAt(0);
                    continue;
                }
                if (input.Count < 4 || input.Count < input[3] + 7)
                {
                    return;
                }
                int length = input[3];
                byte[] frame = input.Take(length + 7).ToArray();
                byte sum = 0;
                for (int i = 1; i < length + 4; i++)
                {
                    sum += frame[i];
                }
                if (sum != frame[length + 4] || frame[length + 5] != 0x0D || frame[length + 6] != 0x0A)
                {
                    otherBytes.Add(input[0]);
                    input.RemoveAt(0);
                    continue;
                }
                input.RemoveRange(0, length + 7);
                FlushOtherBytes();
                Answer(frame[1], frame[2], frame.Skip(4).Take(length).ToArray());
            }
        }

        static void Answer(byte code, byte offset, byte[] data)
        {
            Console.Error.WriteLine("frame code={0:X2} offset={1:X2} data={2}", code, offset, Hex(data, ""));
            if (code == 0xF0 && data.Length == 1 && data[0] <= 0x04)
            {
                return;
            }
            bool daliWrite = (code == 0x35 || code == 0x37) && data.Length == 2 && (data[0] == 0xC5 || data[0] == 0xC7);
            if (daliWrite)
            {
                daliData = data[1];
            }
            byte reply = 0x55;
            if (code == 0xF0 && data.Length == 1 && data[0] == 0xF0)
            {
                reply = 0xA0;
            }
            else if (code == 0x35)
            {
                reply = daliData;
            }
            byte[] answer = { 0x3A, (byte)(code + 1), offset, 0x01, reply, (byte)(code + 1 + offset + 1 + reply), 0x0D, 0x0A };
            output.Write(answer, 0, answer.Length);
            output.Flush();
        }

        static void FlushOtherBytes()
        {
            if (otherBytes.Count > 0)
            {
                Console.Error.WriteLine("bytes ({0}) {1}", otherBytes.Count, Hex(otherBytes.ToArray(), " "));
                otherBytes.Clear();
            }
        }

        static string Hex(byte[] bytes, string separator)
        {
            return string.Join(separator, bytes.Select(b => b.ToString("X2")));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using static SDD_AAPN.Tests.TestEnv;

namespace SDD_AAPN.Tests
{
    /// <summary>
    /// A serial device on a pseudo-terminal that socat makes at Port: the programmer stand-in, or a
    /// recorder that keeps what it receives in a file and never answers.
    /// </summary>
    sealed class Device : IDisposable
    {
        public static readonly string Port = Path.Combine(Path.GetTempPath(), "sdd-tests-" + Process.GetCurrentProcess().Id, "ttyVCP0");
        readonly Process socat;
        readonly List<string> output = new List<string>();

        Device(string peer, string ready)
        {
            Init();
            Directory.CreateDirectory(Path.GetDirectoryName(Port));
            File.Delete(Port);
            socat = new Process();
            socat.StartInfo = new ProcessStartInfo("socat", "PTY,link=" + Port + ",rawer \"" + peer + "\"")
            {
                UseShellExecute = false,
                RedirectStandardError = true
            };
            socat.ErrorDataReceived += (sender, e) => { lock (output) { if (e.Data != null) output.Add(e.Data); } };
            socat.Start();
            socat.BeginErrorReadLine();
            PumpUntil(() => File.Exists(Port) && (ready == null || Output().Any(l => l.StartsWith(ready))));
            // Mono keeps a registry key once this process has read it, so the port the stand-in
            // registers is registered here as well (the recorder registers none of its own).
            using (RegistryKey ports = Registry.LocalMachine.CreateSubKey(@"HARDWARE\DEVICEMAP\SERIALCOMM"))
            {
                ports.SetValue(@"\Device\VCP0", Port);
            }
        }

        public static Device Programmer()
        {
            return new Device("EXEC:mono " + Path.Combine(Dir, "ProgrammerDevice.exe") + " " + Port, "registered");
        }

        public static Device Recorder(string file)
        {
            return new Device("SYSTEM:cat > " + file, null);
        }

        public string[] Output()
        {
            lock (output)
            {
                return output.ToArray();
            }
        }

        /// <summary>The frames the stand-in received, as "code/offset/data".</summary>
        public string[] Frames()
        {
            return Output().Where(l => l.StartsWith("frame ")).Select(l => string.Join("/", l.Split(' ').Skip(1).Select(p => p.Substring(p.IndexOf('=') + 1)))).ToArray();
        }

        public void Dispose()
        {
            Process.Start("kill", socat.Id.ToString()).WaitForExit();
            socat.WaitForExit(5000);
        }
    }

    /// <summary>
    /// Answers the dialogs the program opens while a test runs its message loop: keeps each text
    /// and closes the dialog, a message box with Answer.
    /// </summary>
    sealed class Dialogs : IDisposable
    {
        public readonly List<string> Texts = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        readonly Timer timer = new Timer { Interval = 50 };

        public Dialogs()
        {
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form is FormResult)
                    {
                        Texts.Add(Get<Label>(form, "labelResult").Text);
                        form.Close();
                    }
                    else if (form.GetType().Name == "MessageBoxForm" && form.DialogResult == DialogResult.None)
                    {
                        Texts.Add(Get<string>(form, "msgbox_text"));
                        form.DialogResult = Answer;
                    }
                }
            };
            timer.Start();
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}

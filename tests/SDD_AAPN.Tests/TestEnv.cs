using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CommonDB;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SDD_AAPN.Tests
{
    /// <summary>
    /// Under the test host Application.StartupPath is the host's folder, so the databases are
    /// pointed at the copies the build puts beside the tests.
    /// </summary>
    static class TestEnv
    {
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;

        static TestEnv()
        {
            // A registry of the test run's own, shared with the programmer stand-in it starts.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "sdd-tests-" + Process.GetCurrentProcess().Id, "registry"));
            CommonParameters.dbTypePath = Path.Combine(Dir, "DALRIVIKConfig.db");
            CommonParameters.dbLogTypePath = Path.Combine(Dir, "DALRIVIKLog.db");
        }

        public static void Init()
        {
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo info = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length);
            return info.Invoke(target is Type ? null : target, args);
        }

        /// <summary>Runs the message loop until done() holds.</summary>
        public static void PumpUntil(Func<bool> done, int timeoutMs = 20000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.ElapsedMilliseconds > timeoutMs)
                {
                    throw new TimeoutException();
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>Shows SDDMain as the program does; Load runs inside Show.</summary>
        public static SDDMain ShowMain()
        {
            Init();
            var form = new SDDMain();
            form.Show();
            return form;
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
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

// Test helper: Application.StartupPath is the folder of the first command-line argument under Mono; sets it until disposed.
using System;
using System.Runtime.InteropServices;

namespace Tests
{
    sealed class StartupPath : IDisposable
    {
        [DllImport("__Internal")]
        static extern int mono_runtime_set_main_args(int argc, string[] argv);

        readonly string[] saved = Environment.GetCommandLineArgs();

        public StartupPath(string exe)
        {
            mono_runtime_set_main_args(1, new[] { exe });
        }

        public void Dispose()
        {
            mono_runtime_set_main_args(saved.Length, saved);
        }
    }
}

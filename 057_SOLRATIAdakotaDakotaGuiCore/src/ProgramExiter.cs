/*
 * Sets the process exit code, closes the Serilog logger once, then tells Windows Forms to exit.
 */
using Serilog;
using System;
using System.Threading;
using System.Windows.Forms;

namespace SOLRATIA.dakota.DakotaGui.Core;

public static class ProgramExiter
{
    private static int _isExited;
    public static bool LoggingIsInitialized { get; set; }

    public static void CloseLogger()
    {
        // The atomic swap lets only the first call, on any thread, flush the log.
        if (Interlocked.Exchange(ref _isExited, 1) != 0)
        {
            return;
        }
        Log.CloseAndFlush();
        LoggingIsInitialized = false;
    }

    public static void ExitProgram(int exitCode)
    {
        Environment.ExitCode = exitCode;
        CloseLogger();
        Application.Exit();
    }
}

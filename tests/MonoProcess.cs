/*
 * Starts an executable under mono with its output redirected, and returns its exit code along with
 * everything it wrote. An optional ODBCSYSINI value points ODBC at another configuration folder
 * for that one process only.
 */
using System.Diagnostics;

namespace SigmaSizeTests
{
    /// <summary>
    /// Runs a program of the project in its own mono process.
    /// </summary>
    internal static class MonoProcess
    {
        internal static int Run(string exe, string arguments, out string output, out string error, string odbcSysIni = null)
        {
            var start = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            if (odbcSysIni != null)
            {
                start.EnvironmentVariables["ODBCSYSINI"] = odbcSysIni;
            }
            using (Process process = Process.Start(start))
            {
                // Standard error is drained asynchronously while standard output is read, so a
                // child that fills one pipe cannot block while the other one is waiting to be
                // read.
                var errorRead = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                error = errorRead.Result;
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}

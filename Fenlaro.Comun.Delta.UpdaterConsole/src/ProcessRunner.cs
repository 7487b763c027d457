/*
 * Starts an executable with a hidden window and optional arguments, and returns an integer result.
 */
using System.Diagnostics;


namespace Fenlaro.Comun.Delta.UpdaterConsole
{
    internal class ProcessRunner
    {
        internal static int Execute (string executable, bool waitForExit, string args = null)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();

            startInfo.FileName = executable;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // Blank or whitespace-only args leave Arguments unset.
            if (!string.IsNullOrWhiteSpace(args))
            {
                startInfo.Arguments = args;
            }

            try
            {
                using (Process proc = Process.Start(startInfo))
                {
                    // The child's own exit code is returned only when waiting; otherwise 0 means
                    // it was started, not that it succeeded.
                    if (waitForExit)
                    {
                        proc.WaitForExit();
                        return proc.ExitCode;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch
            {
                // Any exception, such as a missing executable, yields 1, the same value as a child
                // that exits with code 1.
                return 1;
            }
        }
    }
}

/*
 * Reports whether a running process was started from a given executable path. Candidates are found
 * by file name without extension, then each one's main module path is compared case-insensitively
 * with the full path. Processes whose module cannot be read are logged and skipped, and each
 * process visited in the loop is disposed.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace MeldaLia
{
    public static class ProcessHelpers
    {
        [SuppressMessage("Microsoft.Security", "CA2122:Do not indirectly expose methods with link demands")]
        public static bool IsRunning(string exeFileName)
        {
            // A null path gives false.
            if (exeFileName == null)
            {
                return false;
            }
            foreach (var process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exeFileName)))
            {
                try
                {
                    // Example: "C:\App\tool.exe" looks up processes named "tool" and matches only
                    // those whose module path equals the argument, so a program with the same name
                    // in another folder is not counted.
                    if (string.Equals(process.MainModule.FileName, exeFileName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                }
                catch (Exception ex)
                {
                    Logging.Exception(ex);
                }
                finally
                {
                    process.Dispose();
                }
            }
            return false;
        }
    }
}

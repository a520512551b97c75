/*
 * Runs an external program, waits up to ten minutes, kills it if it is still running, and returns
 * its exit code. The launch depends on whether the current user is in the Administrators role. For
 * administrators, the process is started directly with redirected output, two threads drain stdout
 * and stderr into a ProcessOutputHandler, and the collected text is copied to StandardOut and
 * StandardError after exit. For other users, it uses shell execute with the runas verb, which asks
 * for elevation; no output can be captured, so both properties are set to empty.
 */
using System;
using System.Diagnostics;
using System.Security.Permissions;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace MeldaLia
{
    public class ProcessHandler
    {
        public string StandardOut { get; set; }
        public string StandardError { get; set; }

        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.AllFlags)]
        public int OpenProcess(string procPath, string arguments)
        {
            int exitCode;
            ProcessOutputHandler poh = null;
            Thread standardErrorThread = null, standardOutThread = null;
            bool isAdmin = IsCurrentUserAnAdmin();

            // Running process with admin rights
            using (var tsProcess = new Process())
            {
                // Verb is ignored when UseShellExecute is false, so runas only takes effect for
                // non-admin launches.
                tsProcess.StartInfo = new ProcessStartInfo
                {
                    FileName = procPath,                   
                    CreateNoWindow = true,                   
                    RedirectStandardError = isAdmin,                  
                    RedirectStandardOutput = isAdmin,                   
                    UseShellExecute = !isAdmin,
                    Arguments = arguments,
                    Verb = "runas"                
                };

                if (isAdmin)
                {
                    // The reader threads are created here but started only after Start, because
                    // the redirected streams exist only once the process is running.
                    poh = new ProcessOutputHandler(tsProcess);
                    standardOutThread = new Thread(poh.ReadStdOut);
                    standardErrorThread = new Thread(poh.ReadStdErr);
                }

                tsProcess.Start();
               
                if (isAdmin)
                {
                    // Draining both pipes at the same time keeps the child from blocking on a full
                    // pipe buffer while WaitForExit waits.
                    standardOutThread.Start();
                    standardErrorThread.Start();
                }
                tsProcess.WaitForExit(600000); // 10 minutes

                if (!tsProcess.HasExited)
                {
                    tsProcess.Kill();
                    // After Kill, the untimed wait makes sure the process has exited so ExitCode
                    // can be read.
                    tsProcess.WaitForExit();
                }

                exitCode = tsProcess.ExitCode;
                if (isAdmin)
                {
                    // Joining both readers before copying ensures all text up to end-of-stream is
                    // in the handler's fields.
                    standardOutThread.Join();
                    standardErrorThread.Join();
                    StandardError = poh._stdErr;
                    StandardOut = poh._stdOut;
                }
                else
                {
                    StandardError = string.Empty;
                    StandardOut = string.Empty;
                }
            }           
            return exitCode;
        }

        /// <summary>
        /// Returns false when no identity is available. Under UAC, an administrator running without
        /// elevation has a filtered token and gets false here.
        /// </summary>
        private static bool IsCurrentUserAnAdmin()
        {
            bool isAdmin = false;
            WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
            if (currentUser != null)
            {
                isAdmin = new WindowsPrincipal(currentUser).IsInRole(WindowsBuiltInRole.Administrator);
            }
            return isAdmin;
        }
    }

    /// <summary>
    /// Collects the text of one process's redirected streams; each Read method runs on its own
    /// thread and uses only its own builder and string field.
    /// </summary>
    internal class ProcessOutputHandler
    {
        internal Process _proc;
        public volatile string _stdOut = string.Empty;
        public volatile string _stdErr = string.Empty;
        public StringBuilder _stdOutBuilder = new StringBuilder();
        public StringBuilder _stdErrBuilder = new StringBuilder();

        internal ProcessOutputHandler(Process process)
        {
            _proc = process;
        }

        internal void ReadStdErr()
        {
            // Lines are added while the builder's capacity is below MaxCapacity; otherwise its
            // contents move to the string field first. At end-of-stream the remainder is appended,
            // so the field ends up holding every line, each followed by a newline. An
            // InvalidOperationException stops reading quietly and keeps what was already moved to
            // the field.
            try
            {
                string s;
                while ((s = _proc.StandardError.ReadLine()) != null)
                {
                    if (_stdErrBuilder.Capacity < _stdErrBuilder.MaxCapacity)
                    {
                        _stdErrBuilder.AppendLine(s);
                    }
                    else
                    {
                        _stdErr += _stdErrBuilder.ToString();
                        _stdErrBuilder.Length = 0;
                        _stdErrBuilder.AppendLine(s);
                    }
                }
                _stdErr += _stdErrBuilder.ToString();
                _stdErrBuilder.Length = 0;
                _stdErrBuilder = new StringBuilder();
            }
            catch (InvalidOperationException)
            {
                // ignored
            }
        }

        internal void ReadStdOut()
        {
            // Same as ReadStdErr, applied to standard output.
            try
            {
                string s;
                while ((s = _proc.StandardOutput.ReadLine()) != null)
                {
                    if (_stdOutBuilder.Capacity < _stdOutBuilder.MaxCapacity)
                    {
                        _stdOutBuilder.AppendLine(s);
                    }
                    else
                    {
                        _stdOut += _stdOutBuilder.ToString();
                        _stdOutBuilder.Length = 0;
                        _stdOutBuilder.AppendLine(s);
                    }
                }
                _stdOut += _stdOutBuilder.ToString();
                _stdOutBuilder.Length = 0;
                _stdOutBuilder = new StringBuilder();
            }
            catch (InvalidOperationException)
            {
                // ignored
            }
        }
    }
}

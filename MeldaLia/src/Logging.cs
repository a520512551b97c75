/*
 * Writes timestamped, comma-separated lines to System.Diagnostics.Trace for four severities,
 * filtered by a trace level that is read once from configuration. The level comes from the running
 * program's traceLevel app setting. If that does not parse, it comes from the same setting in
 * another executable's configuration under the common program files folder, and otherwise defaults
 * to Verbose. Each line carries the process name and id, a thread id, the message and a one-line
 * stack trace, and Trace is flushed after every entry.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Security;

namespace MeldaLia
{
    public static class Logging
    {
        /// <summary>
        /// Order matters: an entry is written when its level is at or below the configured one, so
        /// Off suppresses everything and Verbose lets everything through. The setting text must
        /// match a member name, because Enum.TryParse is case-sensitive here.
        /// </summary>
        private enum Verbosity
        {
            Off,
            Fatal,
            Error,
            Warning,
            Information,
            Verbose
        }

        /// <summary>
        /// Log an error message.
        /// </summary>
        /// <param name="msg">The message to log.</param>
        public static void Error(string msg)
        {
            WriteEntry(msg, "error", Verbosity.Error);
        }

        /// <summary>
        /// Log a fatal exception.
        /// </summary>
        /// <param name="ex">The exception to log.</param>
        public static void Exception(Exception ex)
        {
            // A null exception is ignored.
            if (ex == null)
            {
                return;
            }

            WriteEntry(ex.Message, "fatal", Verbosity.Fatal);

            if (ex.InnerException != null)
            {
                WriteEntry(ex.InnerException.Message, "fatal", Verbosity.Fatal);
            }
        }

        /// <summary>
        /// Log a warning message.
        /// </summary>
        /// <param name="msg">The message to log.</param>
        public static void Warning(string msg)
        {
            WriteEntry(msg, "warning", Verbosity.Warning);
        }

        /// <summary>
        /// Log an informational message.
        /// </summary>
        /// <param name="msg">The message to log.</param>
        public static void Info(string msg)
        {
            WriteEntry(msg, "info", Verbosity.Information);
        }

        /// <summary>
        /// Cache of the parsed level; once it is set, configuration is not read again for the life
        /// of the process.
        /// </summary>
        private static Verbosity? _configurationTraceLevel;
        /// <summary>
        /// Get the configuration trace level.
        /// </summary>
        private static Verbosity ConfigurationTraceLevel
        {
            get
            {
                try
                {
                    if (!_configurationTraceLevel.HasValue)
                    {
                        Verbosity level;
                        // For example, a value of "Warning" lets Fatal, Error and Warning entries
                        // through and drops Information.
                        if (Enum.TryParse(ConfigurationManager.AppSettings["traceLevel"], out level))
                        {
                            _configurationTraceLevel = level;
                        }
                        else
                        {
                            var openExeConfiguration = ConfigurationManager.OpenExeConfiguration(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "ObsaDex Shared\\Updater\\RennoRex.exe"));
                            // If the fallback file has no traceLevel key, the indexer returns null
                            // and .Value throws NullReferenceException, which is handled below.
                            if (Enum.TryParse(openExeConfiguration.AppSettings.Settings["traceLevel"].Value, out level ))
                            {
                                _configurationTraceLevel = level;
                            }
                            else
                            {
                                _configurationTraceLevel = Verbosity.Verbose;
                            }
                        }
                    }
                    return _configurationTraceLevel.Value;
                }
                catch (Exception ex)
                {
                    // swallow configuration exceptions
                    if (ex is NullReferenceException || ex is ConfigurationException || ex is ArgumentException)
                    {
                        // These exceptions return Off without caching anything, so the lookup is
                        // tried again on the next entry.
                        return Verbosity.Off;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// The stack is captured with file information and its CRLFs are removed, so each entry
        /// stays on a single trace line.
        /// </summary>
        private static string CurrentStackDefaultLog()
        {
            // Create a new trace frame from the current stack
            var trace = new StackTrace(true);

            // return the trace frame to the log
            return trace.ToString().Replace("\r\n", "");
        }

        [SuppressMessage("Microsoft.Security", "CA2122:Do not indirectly expose methods with link demands")]
        private static void WriteEntry(string msg, string type, Verbosity level)
        {
            // Get the trace line
            if (level <= ConfigurationTraceLevel)
            {
                // Fields are the timestamp, the type label, the process name followed by the
                // process id and thread id in parentheses, the message and the stack. Commas
                // inside the message are written as they are.
                Trace.WriteLine(
                    string.Format(CultureInfo.InvariantCulture, "{0},{1},{2} ({3}/{4}),{5},{6}",
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", (CultureInfo.InvariantCulture)),
                        type,
                        Process.GetCurrentProcess().ProcessName,
                        Process.GetCurrentProcess().Id,
                        UnsafeNativeMethods.GetCurrentThreadId(),
                        msg,
                        CurrentStackDefaultLog()));

                // Flush the trace to the target output device.
                Trace.Flush();
            }
        }
    }
}

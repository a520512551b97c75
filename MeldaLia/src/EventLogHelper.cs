/*
 * Sends a message to two places: the Logging trace writer, and the Windows Event Log under a fixed
 * source name, but only when that source is registered. The exception overload writes the
 * exception's message and then its direct inner exception's message as separate entries, and each
 * goes to both places. Security exceptions from checking for the source or writing to the event
 * log are swallowed, so a caller without that permission still gets the trace entry.
 */
using System;
using System.Diagnostics;
using System.Security;

namespace MeldaLia
{
    public static class EventLogHelper
    {
        public static void WriteTypeEntry(string msg, EventLogEntryType entryType)
        {
            try
            {
                // The trace entry is written before the source check, so it happens even when the
                // source is missing or the event log call throws.
                WriteToLogger(msg, entryType);
                if (EventLog.SourceExists("ObsaDex Updater"))
                {
                    using (var ev = new EventLog())
                    {
                        ev.Source = "ObsaDex Updater";
                        ev.WriteEntry(msg, entryType);
                    }
                }
            }
            catch (SecurityException)
            {
            }
        }

        public static void WriteTypeEntry(Exception ex, EventLogEntryType entryType)
        {
            // A null exception is logged as a fixed placeholder text rather than skipped.
            if (ex == null)
            {
                WriteTypeEntry("Unknown exception", entryType);
                return;
            }
            WriteTypeEntry(ex.Message, entryType);
            if (ex.InnerException != null)
            {
                WriteTypeEntry(ex.InnerException.Message, entryType);
            }
        }

        private static void WriteToLogger(string message, EventLogEntryType entryType)
        {
            // Error and Warning map to their own levels; every other entry type, including
            // Information and the audit types, goes to Info.
            switch (entryType)
            {
                case EventLogEntryType.Error:
                    Logging.Error(message);
                    break;
                case EventLogEntryType.Warning:
                    Logging.Warning(message);
                    break;
                default:
                    Logging.Info(message);
                    break;
            }
        }

    }
}

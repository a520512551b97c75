/*
 * Mutable result of one output: its outcome, message, location, an action that opens the
 * destination, and clipboard data.
 */
using System;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public struct OutputResultInfo
    {
        public OutputResult Result { get; set; }
        public string Message { get; set; }
        public string OutputLocation { get; set; }
        public Action OpenOutputDestinationAction { get; set; }
        public object ClipboardData { get; set; }
    }
}

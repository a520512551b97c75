/*
 * Describes a clickable output menu entry: its label, the action to run on click, and an output
 * timing that defaults to Never.
 */
using System;

namespace ObsaDex.ExtensibilityFramework.Outputs
{
    public class ButtonOutputMenuItem : IOutputMenuItem
    {
        public string Text { get; }
        public Action Callback { get; }
        public MenuItemOutputTiming OutputTiming { get; }

        public ButtonOutputMenuItem(string text, Action callback, MenuItemOutputTiming outputTiming = MenuItemOutputTiming.Never)
        {
            Text = text;
            Callback = callback;
            OutputTiming = outputTiming;
        }
    }
}

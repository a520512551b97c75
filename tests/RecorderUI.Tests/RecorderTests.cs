/*
 * Tests ScreenBoundsHelper, which shifts a selection into the virtual screen, and
 * RecordingHudViewModel's change notifications. Small fakes stand in for the interfaces these
 * classes take.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using RecorderUI.Utilities;
using Xunit;

namespace RecorderUI.Tests
{
    public class ScreenBoundsHelperTests
    {
        private class VirtualScreen : IVirtualScreen
        {
            /// <summary>
            /// The area spans x from -1280 to 1920 and y from 0 to 1080.
            /// </summary>
            public Rect GetRect() => new Rect(-1280, 0, 3200, 1080);
        }

        [Fact]
        public void SelectionIsShiftedInsideTheVirtualScreenKeepingItsSize()
        {
            var helper = new ScreenBoundsHelper(new VirtualScreen());

            Assert.Equal(new Rect(100, 200, 640, 480), helper.FitInsideVirtualScreen(new Rect(100, 200, 640, 480)));
            // The right edge at 2140 passes 1920, so x moves back by 220 to 1280. The bottom at
            // 1380 passes 1080, so y moves up by 300 to 600. The size stays 640 by 480.
            Assert.Equal(new Rect(1280, 600, 640, 480), helper.FitInsideVirtualScreen(new Rect(1500, 900, 640, 480)));
            // An origin past the left or top edge is moved onto that edge.
            Assert.Equal(new Rect(-1280, 0, 640, 480), helper.FitInsideVirtualScreen(new Rect(-2000, -50, 640, 480)));
        }
    }

    public class ViewModelTests
    {
        private class Command : System.Windows.Input.ICommand
        {
            public event EventHandler CanExecuteChanged;
            public bool CanExecute(object parameter) => true;
            public void Execute(object parameter) { }
        }

        [Fact]
        public void HudViewModelNotifiesEachChangeOnce()
        {
            var hud = new RecordingHudViewModel();
            var changes = new List<string>();
            hud.PropertyChanged += (s, e) => changes.Add(e.PropertyName);

            hud.VideoDuration = TimeSpan.FromSeconds(75);
            hud.Paused = true;
            // Setting the same value again raises no second Paused notification.
            hud.Paused = true;
            hud.MuteMicrophone = true;
            hud.PauseCommand = new Command();
            // Another property given the same command instance still notifies once, under its own
            // name.
            hud.FinishRecordingCommand = hud.PauseCommand;

            Assert.Equal(new[] { "VideoDuration", "Paused", "MuteMicrophone", "PauseCommand", "FinishRecordingCommand" }, changes);
        }
    }
}

/*
 * A dialog hosting a web browser. Its Navigating event fires before each navigation the browser starts and
 * also for a page reached through a server redirect, which the browser's own Navigating skips; cancelling
 * the latter stops the browser.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObsaDex.Forms
{
	public class WebBrowserThatFiresNavigatingForRedirects : Form
	{
		private readonly WebBrowser _browser;
		private Uri _lastNavigatingUrl;

		public event WebBrowserNavigatingEventHandler Navigating;

		public WebBrowserThatFiresNavigatingForRedirects()
		{
			ClientSize = new Size(800, 640);
			StartPosition = FormStartPosition.CenterParent;
			ShowInTaskbar = false;
			_browser = new WebBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
			_browser.Navigating += (sender, e) =>
			{
				_lastNavigatingUrl = e.Url;
				Navigating?.Invoke(this, e);
			};
			_browser.Navigated += (sender, e) =>
			{
				if (e.Url == _lastNavigatingUrl)
				{
					return;
				}
				var args = new WebBrowserNavigatingEventArgs(e.Url, null);
				Navigating?.Invoke(this, args);
				if (args.Cancel)
				{
					_browser.Stop();
				}
			};
			Controls.Add(_browser);
		}

		public void Navigate(Uri url)
		{
			_browser.Navigate(url);
		}

		public void HideBrowser()
		{
			_browser.Visible = false;
		}
	}
}

/*
 * Holds a signed-in Dropbox client. The client is built from a stored access token at
 * construction, or obtained by Login, which shows a browser for the token sign-in flow and watches
 * its navigations for the redirect. For a matching redirect, the token, user id and account email
 * are saved to preferences. IsAuthenticated only reports whether a client exists.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using Dropbox.Api;
using Dropbox.Api.Users;
using Dropbox.Properties;
using ObsaDex.Forms;

namespace Dropbox
{
	public class OAuthHelper
	{
		const string ApiKey = "YOUR_DROPBOX_APP_KEY";	
		const string CallbackUrl = "https://localhost/authorize";

		private string _state;
		private DropboxClient _client;
		
		public DropboxClient Client
		{
			get { return _client; }
		}

		public bool IsAuthenticated
		{
			get { return _client != null; }
		}

		public OAuthHelper()
		{
			var preferences = PreferencesManager.Preferences;
			// Check if there is an access token already, if so then set the API client.
			if (!string.IsNullOrEmpty(preferences.AccessToken2))
			{
				_client = new DropboxClient(preferences.AccessToken2);
			}
		}

		public bool Login(IntPtr parentHandle)
		{
			DropboxOutput.UIThreadDispatcher.Invoke(new Action(() =>
		    {
		        // A fresh random state value goes out with the request and must come back
		        // unchanged, so only a redirect answering this request is accepted.
		        _state = Guid.NewGuid().ToString("N");
		        Uri authUri = DropboxOAuth2Helper.GetAuthorizeUri(OAuthResponseType.Token, ApiKey, new Uri(CallbackUrl), _state);

		        var browserDialog = new WebBrowserThatFiresNavigatingForRedirects() { Text = Resources.OAuthFormTitle};
		        browserDialog.Load += (sender, args) => browserDialog.Navigate(authUri);

		        browserDialog.Navigating += (sender, e)=> 
		        {
                    // Capture the final url.
			        Uri finalUri = e.Url;			
                    // Every navigation before the redirect, such as the sign-in pages, passes
                    // through untouched.
                    if (!finalUri.ToString().StartsWith(CallbackUrl, StringComparison.OrdinalIgnoreCase))
                    {
                        return;
                    }

                    // Get out ASAP and hide the browser from the user.
                    e.Cancel = true;
                    browserDialog.HideBrowser();
                    // After authorizing, log out of Dropbox. This protects users from a security vulnerability that will not
                    // allow the user to login as another user.
                    browserDialog.Navigate(new Uri("https://www.dropbox.com/logout"));

                    // Find the access token.
                    try
                    {
                        OAuth2Response result = DropboxOAuth2Helper.ParseTokenFragment(finalUri);
                        // A state mismatch or an unparsable fragment (ArgumentException) closes
                        // the dialog as Cancel with no client, so Login returns false.
                        if (result.State == _state)
                        {
                            SaveLoginInfo(result);
                            browserDialog.DialogResult = DialogResult.OK;
                            return;
                        }
                        browserDialog.DialogResult = DialogResult.Cancel;
                    }
                    catch (ArgumentException)
                    {
                        browserDialog.DialogResult = DialogResult.Cancel;
                    }
                };

                var win32Handle = new NativeWindow();
				win32Handle.AssignHandle(parentHandle);
				browserDialog.ShowDialog(win32Handle);
				win32Handle.ReleaseHandle();
		    }));
		    // Login's result depends only on whether SaveLoginInfo created a client while the
		    // modal dialog was open.
		    return IsAuthenticated;
		}

		private void SaveLoginInfo(OAuth2Response response)
		{
			var preferences = PreferencesManager.Preferences;
			preferences.AccessToken2 = response.AccessToken;
			preferences.UserId = response.Uid;
			_client = new DropboxClient(response.AccessToken);

			FullAccount userInfo = null;
			// The email is only for display. If the account request fails, the token is still kept
			// and written.
			bool success = RequestManager.DoRequest(() => userInfo = _client.Users.GetCurrentAccountAsync().Result);
			if (success)
			{
				preferences.UserEmail = userInfo.Email;
			}

			PreferencesManager.Write();
		}
	}
}

/*
 * Modal account dialog that shows the signed-in email and offers sign-out. Its DialogResult tells
 * the caller's loop whether to sign in again (Retry) or stop (Cancel).
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dropbox
{
	public class AccountForm : Form
	{
		private IContainer components;
		private Button closeButton;
		private Button SignOutButton;
		private GroupBox groupBox1;
		private PictureBox pictureBox1;
		private Label labelSignedInUsername;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			var resources = new ComponentResourceManager(typeof(AccountForm));
			this.closeButton = new Button();
			this.SignOutButton = new Button();
			this.groupBox1 = new GroupBox();
			this.labelSignedInUsername = new Label();
			this.pictureBox1 = new PictureBox();
			this.groupBox1.SuspendLayout();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.Name = "closeButton";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new EventHandler(this.CloseButtonClicked);
			// 
			// SignOutButton
			// 
			resources.ApplyResources(this.SignOutButton, "SignOutButton");
			this.SignOutButton.Name = "SignOutButton";
			this.SignOutButton.UseVisualStyleBackColor = true;
			this.SignOutButton.Click += new EventHandler(this.SignOutButtonClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.labelSignedInUsername);
			this.groupBox1.Controls.Add(this.pictureBox1);
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// labelSignedInUsername
			// 
			resources.ApplyResources(this.labelSignedInUsername, "labelSignedInUsername");
			this.labelSignedInUsername.Name = "labelSignedInUsername";
			// 
			// pictureBox1
			// 
			resources.ApplyResources(this.pictureBox1, "pictureBox1");
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.TabStop = false;
			// 
			// AccountForm
			// 
			this.AcceptButton = this.SignOutButton;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.SignOutButton);
			this.Controls.Add(this.closeButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AccountForm";
			this.ShowInTaskbar = false;
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}

		public AccountForm()
		{
			InitializeComponent();
			this.labelSignedInUsername.Text = PreferencesManager.Preferences.UserEmail;
		}

		private void SignOutButtonClicked(object sender, EventArgs e)
		{
			PreferencesManager.ClearPreferences();
			// Retry makes DropboxOutput.ShowAccountForm loop and ask for a fresh sign-in after the
			// preferences are cleared.
			this.DialogResult = DialogResult.Retry;
		}

		private void CloseButtonClicked(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// KeyPreview lets Escape reach this handler from any focused control.
			if (e.KeyCode == Keys.Escape)
			{
				Close();
			}
		}
	}
}

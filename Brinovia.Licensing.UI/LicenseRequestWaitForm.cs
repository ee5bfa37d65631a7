/*
 * Lays out a fixed, centred dialog without a control box, filled by one label that asks the user
 * to wait.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Brinovia.Licensing.UI
{
	/// <summary>
	/// Small top-level window that LicenseRequestForm shows while a licence request is under way.
	/// </summary>
	public class LicenseRequestWaitForm : Form
	{
		private Label _lblWait;

		public LicenseRequestWaitForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this._lblWait = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// _lblWait
			// 
			this._lblWait.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lblWait.Name = "_lblWait";
			this._lblWait.Text = "Requesting the license, please wait...";
			this._lblWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LicenseRequestWaitForm
			// 
			this.ClientSize = new System.Drawing.Size(300, 80);
			this.ControlBox = false;
			this.Controls.Add(this._lblWait);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "LicenseRequestWaitForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "License request";
			this.ResumeLayout(false);
		}
	}
}

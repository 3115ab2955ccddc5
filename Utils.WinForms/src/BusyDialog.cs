using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Utils.WinForms
{
	/// <summary>
	/// Displays busy progress bar, catching and blocking the parent window until the associated
	/// background worker thread has completed.
	/// </summary>
	/// <remarks>Inherits the icon of the entry assembly!</remarks>
	/// <remarks>Caution: If the required method hangs, this call will hang!</remarks>
	public class BusyDialog : Form
	{
		private IContainer components = null;
		private Label lblInfo;
		private ProgressBar progStatus;

		/// <summary>Initiates a new instance.</summary>
		public BusyDialog()
		{
			OSCompatibility.AdjustFontForXPVistaDefaults(this);

			InitializeComponent(); 

			Icon = Helpers.GetCurrentAssemblyIcon(GetCallingAssembly());
			Text = GetCallingAssembly().GetName().Name + ": " + Text;

			// Non-NT platforms and versions below 6 get the Control background instead of the
			// designer's Window color.
			if (Environment.OSVersion.Platform != PlatformID.Win32NT || Environment.OSVersion.Version.Major < 6)
			{
				// Windows XP progress bar is blue, OSCompatibility.AdjustVisualStyleForXPVistaDefaults is only effective of style hasn't been set yet though.
				BackColor = Color.FromKnownColor(KnownColor.Control); 
			}
		}

		/// <summary>Gets the entry assembly, as opposed to the executing assembly!</summary>
		private static System.Reflection.Assembly GetCallingAssembly()
		{
			return System.Reflection.Assembly.GetEntryAssembly();
		}

		/// <summary>
		/// Shows busy progress bar, catching and blocking the parent window until the condition evaluates <i>false</i>
		/// and the background worker thread has completed.
		/// </summary>
		/// <exception cref="ArgumentNullException">Conditional function must not be empty!</exception>
		public static void ShowUntil(Func<bool> condition, string info = "", Control owner = null, bool async = false)
		{
			if (condition == null)
				throw new ArgumentNullException("condition", "Conditional Function cannot be empty.");
			// If the condition is already false, no worker is started and no dialog is created.
			if (condition() == false) return;

			var progress = new BusyDialog();
			if (!String.IsNullOrEmpty(info)) progress.lblInfo.Text = info;

			var bw = new BackgroundWorker();
			bw.DoWork += delegate
			{
				// The condition is polled every 200 ms on the worker thread and also read on the
				// calling thread, so it must tolerate calls from both.
				while (condition())
					Thread.Sleep(200);
			};
			bw.RunWorkerCompleted += delegate
			{
				MethodInvoker close = () => progress.Close();
				try
				{
					// Invoke needs a window handle, so if the worker finishes before the dialog
					// exists, the close is deferred until the dialog is shown.
					if (!progress.IsHandleCreated)
						progress.Shown += delegate { progress.Invoke(close); };
					else
						progress.Invoke(close);
				}
				catch (ObjectDisposedException) { }
			};
			bw.RunWorkerAsync();

			progress.Shown += delegate { progress.Activate(); };

			try
			{
				MethodInvoker invoke = () =>
										{ if (condition() && bw.IsBusy) progress.ShowDialog(owner); progress.Dispose(); };
				if (async)
				{
					// With an owner, the dialog is posted to the owner's UI thread and this call
					// returns at once.
					if (owner != null)
						owner.BeginInvoke(invoke);
					else
						ThreadPool.QueueUserWorkItem(o =>
						{
							progress.Shown += (sender, e) => progress.BringToFront();
							invoke();
						});
				}
				else
					invoke();
			}
			catch (ObjectDisposedException) { }
			catch (InvalidOperationException) { } //e.g. Control has not been created yet.
		}

		/// <summary>Clean up any resources being used.</summary>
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
			lblInfo = new Label();
			progStatus = new ProgressBar();
			SuspendLayout();
			// 
			// lblInfo
			// 
			lblInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lblInfo.Font = new Font("Segoe UI", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			lblInfo.Location = new Point(14, 10);
			lblInfo.Name = "lblInfo";
			lblInfo.Size = new Size(440, 46);
			lblInfo.TabIndex = 0;
			lblInfo.Text = "Please wait..";
			lblInfo.TextAlign = ContentAlignment.MiddleCenter;
			// 
			// progStatus
			// 
			progStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			progStatus.Location = new Point(14, 60);
			progStatus.Name = "progStatus";
			progStatus.Size = new Size(440, 27);
			progStatus.Style = ProgressBarStyle.Marquee;
			progStatus.TabIndex = 1;
			// 
			// BusyDialog
			// 
			AutoScaleDimensions = new SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			BackColor = SystemColors.Window;
			ClientSize = new Size(468, 120);
			Controls.Add(progStatus);
			Controls.Add(lblInfo);
			DoubleBuffered = true;
			Font = new Font("Segoe UI", 9F);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			MinimumSize = new Size(474, 148);
			Name = "DevicesBusyDialog";
			SizeGripStyle = SizeGripStyle.Hide;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Operation In Progress...";
			ResumeLayout(false);
		}
	}
}

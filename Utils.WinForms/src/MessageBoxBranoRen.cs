using System;
using System.Drawing;
using System.Windows.Forms;

namespace Utils.WinForms
{
	/// <summary>
	/// A small modal message box: icon, text, the exception's message when one is given, and
	/// buttons carrying the given texts.
	/// </summary>
	public class MessageBoxBranoRen : Form
	{
		private PictureBox picIcon;
		private Label lblText;
		private FlowLayoutPanel pnlButtons;

		// Longer lines wrap at this width, as a message box's do.
		private const int MaxTextWidth = 600;

		private MessageBoxBranoRen(string text, string caption, Exception ex, MessageBoxIcon icon)
		{
			OSCompatibility.AdjustFontForXPVistaDefaults(this);

			InitializeComponent();

			Text = caption;
			lblText.Text = ex == null ? text : text + "\r\n\r\n" + ex.Message;
			// The box grows with its text; the anchored label grows with it. Short texts keep the
			// designed size.
			var textSize = TextRenderer.MeasureText(lblText.Text, lblText.Font, new Size(MaxTextWidth, int.MaxValue), TextFormatFlags.WordBreak);
			ClientSize += new Size(Math.Max(0, textSize.Width - lblText.Width), Math.Max(0, textSize.Height - lblText.Height));
			picIcon.Image = GetIcon(icon);
		}

		public static DialogResult Show(string text, string caption, Exception ex, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			using (var box = new MessageBoxBranoRen(text, caption, ex, icon))
			{
				switch (buttons)
				{
					case MessageBoxButtons.OKCancel:
						box.AddButtons("OK", DialogResult.OK, "Cancel", DialogResult.Cancel);
						break;
					case MessageBoxButtons.AbortRetryIgnore:
						box.AddButtons("Abort", DialogResult.Abort, "Retry", DialogResult.Retry, "Ignore", DialogResult.Ignore);
						break;
					case MessageBoxButtons.YesNoCancel:
						box.AddButtons("Yes", DialogResult.Yes, "No", DialogResult.No, "Cancel", DialogResult.Cancel);
						break;
					case MessageBoxButtons.YesNo:
						box.AddButtons("Yes", DialogResult.Yes, "No", DialogResult.No);
						break;
					case MessageBoxButtons.RetryCancel:
						box.AddButtons("Retry", DialogResult.Retry, "Cancel", DialogResult.Cancel);
						break;
					default:
						box.AddButtons("OK", DialogResult.OK);
						break;
				}
				return box.ShowDialog();
			}
		}

		public static DialogResult ShowYesNoCancel(IWin32Window owner, string text, string caption, string yesText, string noText, string cancelText, Exception ex, MessageBoxIcon icon)
		{
			using (var box = new MessageBoxBranoRen(text, caption, ex, icon))
			{
				box.AddButtons(yesText, DialogResult.Yes, noText, DialogResult.No, cancelText, DialogResult.Cancel);
				return box.ShowDialog(owner);
			}
		}

		/// <summary>
		/// Takes text and result pairs, shown left to right; the last button also answers the
		/// Escape key.
		/// </summary>
		private void AddButtons(params object[] textsAndResults)
		{
			for (int i = 0; i < textsAndResults.Length; i += 2)
			{
				var button = new Button
				{
					Text = (string)textsAndResults[i],
					DialogResult = (DialogResult)textsAndResults[i + 1],
					AutoSize = true,
				};
				pnlButtons.Controls.Add(button);
				// The panel flows right to left, so each new button goes first to end up rightmost.
				pnlButtons.Controls.SetChildIndex(button, 0);
				if (i == 0)
					AcceptButton = button;
				CancelButton = button;
			}
		}

		private static Image GetIcon(MessageBoxIcon icon)
		{
			switch (icon)
			{
				case MessageBoxIcon.Error:
					return SystemIcons.Error.ToBitmap();
				case MessageBoxIcon.Question:
					return SystemIcons.Question.ToBitmap();
				case MessageBoxIcon.Warning:
					return SystemIcons.Warning.ToBitmap();
				case MessageBoxIcon.Information:
					return SystemIcons.Information.ToBitmap();
				default:
					return null;
			}
		}

		private void InitializeComponent()
		{
			picIcon = new PictureBox();
			lblText = new Label();
			pnlButtons = new FlowLayoutPanel();
			SuspendLayout();
			// 
			// picIcon
			// 
			picIcon.Location = new Point(14, 14);
			picIcon.Name = "picIcon";
			picIcon.Size = new Size(32, 32);
			picIcon.SizeMode = PictureBoxSizeMode.CenterImage;
			// 
			// lblText
			// 
			lblText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			lblText.Location = new Point(56, 14);
			lblText.Name = "lblText";
			lblText.Size = new Size(398, 80);
			lblText.UseMnemonic = false;
			// 
			// pnlButtons
			// 
			pnlButtons.Dock = DockStyle.Bottom;
			pnlButtons.FlowDirection = FlowDirection.RightToLeft;
			pnlButtons.Name = "pnlButtons";
			pnlButtons.Padding = new Padding(8);
			pnlButtons.Size = new Size(468, 46);
			// 
			// MessageBoxBranoRen
			// 
			ClientSize = new Size(468, 146);
			Controls.Add(lblText);
			Controls.Add(picIcon);
			Controls.Add(pnlButtons);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "MessageBoxBranoRen";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ResumeLayout(false);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Permissions;
using System.Windows.Forms;
using Utils.WinForms.Properties;

namespace Utils.WinForms.Controls
{
	/// <summary>
	/// A banner component capable of displaying warnings, errors, and information to the user, plus a summary,
	/// an optional <i>More Info</i> link, and an optional dismiss button.
	/// </summary>
	public partial class AlertBanner : UserControl
	{
		/// <summary>
		/// These fields back the public properties. Every setter calls BeginUpdateUI, so changing
		/// any of them refreshes the whole banner.
		/// </summary>
		private string _text;
		private string _moreInfoURL;
		/// <summary>
		/// Defaults to Error. UpdateUI replaces the designer's background colour with the one for
		/// this type.
		/// </summary>
		private AlertType _type = AlertType.Error;
		private bool _blnDismissShown;

		public static readonly Color WARNING_BG_COLOR = Color.FromArgb(0xFC, 0xF8, 0xE8);
		public static readonly Color ERROR_BG_COLOR = Color.FromArgb(0xF5, 0xE4, 0xE4);
		public static readonly Color INFO_BG_COLOR = Color.FromArgb(0xDF, 0xF0, 0xF8);

		/// <summary>
		/// Warning is also the fallback branch in UpdateUI for any value not listed here.
		/// </summary>
		public enum AlertType
		{
			Warning,
			Error,
			Info
		}

		/// <summary>
		/// Removes this banner from its parent, if it has one.
		/// </summary>
		public void DismissBanner()
		{
			// Does nothing when the banner has no parent, so calling it twice does no harm.
			if (this.Parent != null)
			{
				this.Parent.Controls.Remove(this);
			}
		}

		public AlertBanner()
		{
			InitializeComponent();

			// UpdateUI runs on handle creation, resize and layout, so the content is laid out
			// again every time the banner's size changes.
			this.SetStyle(ControlStyles.ResizeRedraw, true);
			this.HandleCreated += UpdateUI;
			this.Resize += UpdateUI;
			this.Layout += UpdateUI;

			// This handler is added before any DismissButtonClicked subscriber. Subscribers
			// therefore run after the banner has already left its parent.
			btnDismiss.Click += (o, e) => DismissBanner();
		}

		/// <summary>
		/// Runs at once in the designer, does nothing before the handle exists, and otherwise
		/// queues UpdateUI on the UI thread. A property set during the current message is therefore
		/// applied after it.
		/// </summary>
		protected void BeginUpdateUI()
		{
			if (this.IsRealDesignerMode())
			{
				// Force update since the HandleCreated event won't be fired; this will make the
				// design-time appearance more accurate.
				UpdateUI(null, EventArgs.Empty);
				return;
			}

			// BeginInvoke needs a handle. The HandleCreated subscription performs the first update
			// once there is one.
			if (!this.IsHandleCreated)
			{
				return;
			}

			try
			{
				this.BeginInvoke(new MethodInvoker(() =>
				{
					UpdateUI(null, EventArgs.Empty);
				}));
			}
			catch (ObjectDisposedException)
			{
				// Happens after the dispose event is fired; safe to ignore.
			}
		}

		/// <summary>
		/// Copies the properties into the child controls, sizes the label, then applies the icon
		/// and colour. Drawing is resumed in finally, so an exception cannot leave it suspended.
		/// </summary>
		protected void UpdateUI(object sender, EventArgs e)
		{
			this.SuspendDrawing();

			try
			{
				// Calculate visibility of items in the control.
				btnDismiss.Visible = this.DismissButtonVisible;

				// Prepare URL behaviors.
				lnkMoreInfo.LinkURL = this.MoreInfoURL;
				// Visibility must be set before any size is measured, because GetUsedSizeNoLabel
				// counts the link only when it is visible.
				lnkMoreInfo.Visible = lnkMoreInfo.Enabled = !string.IsNullOrEmpty(this.MoreInfoURL);

				// Starting Text
				lblText.Text = this.Text;

				// Lay out the control based on this calculated information.
				if (this.AutoSize)
				{
					lblText.AutoSize = true;
					ResizeForAutoSize();
				}
				else
				{
					lblText.AutoSize = false;

					// Must get sizes BEFORE setting new height or width
					Size szFree = Size.Subtract(this.ClientRectangle.Size, GetUsedSizeNoLabel(ClientRectangle.Size));

					// The label takes the width the other items leave free. Its height is at least
					// the banner's client height. Example: client width 950 with 150 used
					// elsewhere gives a label 800 wide.
					lblText.Size = new Size(szFree.Width, Math.Max(this.ClientRectangle.Height,
						lblText.GetPreferredSize(new Size(szFree.Width, Screen.GetWorkingArea(this).Height)).Height));
				}

				// Final look based on banner type.
				switch (this.BannerType)
				{
					case AlertType.Error:
						this.pictureBox1.Image = Resources.exclamation_16px;
						this.BackColor = ERROR_BG_COLOR;
						break;

					case AlertType.Info:
						this.pictureBox1.Image = Resources.information_16px;
						this.BackColor = INFO_BG_COLOR;
						break;

					case AlertType.Warning:
					default:
						this.pictureBox1.Image = Resources.error_16px;
						this.BackColor = WARNING_BG_COLOR;
						break;
				}
			}
			finally
			{
				this.ResumeDrawing(true);
			}
		}

		/// <summary>
		/// Calculates the new minimum height for this panel based on the current
		/// UI components' contents and configuration.
		/// </summary>
		public override Size MinimumSize
		{
			// The height always follows the content and the width is 0. The setter ignores every
			// value, so callers and the designer cannot change it.
			get
			{
				return new Size(0, GetAutoSize().Height);
			}
			set
			{
				// ignore attempts to change the minimum size
			}
		}

		/// <summary>
		/// Determines whether the control is resized automatically or not.
		/// Returning <code>True</code> allows this control's size to be determined by the
		/// controls contained within -- this control will grow as necessary.  Setting to 
		/// <code>False</code> will cause the control to be defined explicitly as determined 
		/// by the parent.
		/// </summary>
		public new bool AutoSize
		{
			get
			{
				// new shadows inherited AutoSize behavior -- using AutoSize for automatically laying out the control
				return base.AutoSize;
			}
			set
			{
				// new shadows inherited AutoSize behavior -- using AutoSize for automatically laying out the control
				base.AutoSize = value;

				ResizeForAutoSize();
			}
		}
		private void ResizeForAutoSize()
		{
			// Passing the current size goes through the SetBoundsCore override, which replaces it
			// with the content size.
			if (AutoSize)
			{
				// Size of the alert is now 100% controlled.
				SetBoundsCore(this.Left, this.Top, this.Width, this.Height, BoundsSpecified.Size);
			}
		}

		private Size GetAutoSize()
		{
			// Without a MaximumSize, children are measured against 5000 x 40.
			Size szMax = new Size(5000, 40);
			if (MaximumSize != Size.Empty)
			{
				szMax = MaximumSize;
			}

			// Only the label's width is added. Its height comes from the sum of the other items'
			// heights and margins.
			return (GetUsedSizeNoLabel(szMax) + new Size(lblText.GetPreferredSize(szMax).Width, 0) + lblText.Margin.Size);
		}

		private Size GetUsedSizeNoLabel(Size maxPreferredSize)
		{
			// Heights are added, not maxed. The 16 x 16 picture at X 3 with margin (3,4,3,4) alone
			// gives 16+3+6 by 16+8, that is 25 x 24.
			Size szUsed = pictureBox1.Size;
			szUsed += new Size(pictureBox1.Location.X, 0);
			szUsed += pictureBox1.Margin.Size;

			// Hidden items take no space. This relies on UpdateUI having already set Visible.
			if (lnkMoreInfo.Visible)
			{
				szUsed += new Size(lnkMoreInfo.GetPreferredSize(maxPreferredSize).Width, 0);
				szUsed += lnkMoreInfo.Margin.Size;
			}

			if (btnDismiss.Visible)
			{
				szUsed += new Size(btnDismiss.GetPreferredSize(maxPreferredSize).Width, 0);
				szUsed += btnDismiss.Margin.Size;
			}

			szUsed += Padding.Size;

			return szUsed;
		}

		/// <summary>
		/// Returns the size of a rectangular area into which this control can be fitted.
		/// </summary>
		/// <param name="proposedSize">The custom-sized area for a control.</param>
		/// <returns>An ordered pair of type <see cref="Size"/> representing the width and height of 
		/// a rectangle.</returns>
		public override Size GetPreferredSize(Size proposedSize)
		{
			// proposedSize is ignored; the answer depends only on the content.
			return GetAutoSize();
		}

		/// <summary>
		/// Performs the work of setting the specified bounds of this control.
		/// </summary>
		/// <param name="x">The new <see cref="Control.Left"/> property value of the control.</param>
		/// <param name="y">The new <see cref="Control.Top"/> property value of the control.</param>
		/// <param name="width">The new <see cref="Control.Width"/> property value of the control.</param>
		/// <param name="height">The new <see cref="Control.Height"/> property value of the control.</param>
		/// <param name="specified">A bitwise combination of the <see cref="BoundsSpecified"/> values.</param>
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			// Only the size is overridden. The requested position is still applied.
			if (AutoSize && (specified & BoundsSpecified.Size) != BoundsSpecified.None)
			{
				// Size of the alert is now 100% controlled.
				Size szAutoSize = GetAutoSize();
				width = szAutoSize.Width;
				height = szAutoSize.Height;
			}

			base.SetBoundsCore(x, y, width, height, specified);
		}

		/// <summary>
		/// Error, Warning, Info
		/// </summary>
		public AlertType BannerType
		{
			get
			{
				return _type;
			}
			set
			{
				// There is no equality check, so assigning the same value still schedules a
				// refresh.
				_type = value;
				BeginUpdateUI();
			}
		}

		/// <summary>
		/// The message displayed by this banner.
		/// </summary>
		public string BannerText
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value;
				BeginUpdateUI();
			}
		}

		/// <summary>
		/// Hides Control.Text and forwards to BannerText. Code that holds the banner as a Control
		/// reaches the inherited Text instead.
		/// </summary>
		public new string Text
		{
			get
			{
				return BannerText;
			}
			set
			{
				BannerText = value;
			}
		}

		/// <summary>
		/// An optional URL that will cause the application to navigate the user to more information, and is identified
		/// on the banner as <i>More Info</i>.
		/// </summary>
		public string MoreInfoURL
		{
			get
			{
				return _moreInfoURL;
			}
			set
			{
				_moreInfoURL = value;
				BeginUpdateUI();
			}
		}

		/// <summary>
		/// If <code>True</code>, shows a <i>Dismiss</i> button. Defaults to <code>False</code>.
		/// </summary>
		public bool DismissButtonVisible
		{
			get
			{
				return _blnDismissShown;
			}
			set
			{
				_blnDismissShown = value;
				BeginUpdateUI();
			}
		}

		/// <summary>
		/// Adds an event handler as the user clicks the <i>Dismiss</i> button.
		/// </summary>
		public event EventHandler DismissButtonClicked
		{
			// Subscribers attach straight to the button's Click event, after the built-in dismiss
			// handler.
			add { btnDismiss.Click += value; }
			remove { btnDismiss.Click -= value; }
		}

		/// <summary>
		/// Runs cleanup process after the control is disposed.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}

using System;
using System.Windows.Forms;

namespace Utils.WinForms.Controls
{
	/// <summary>
	/// Organizes a presentation of a picturebox to be a web link using an icon, a URL opened by clicking on the icon, 
	/// and a URL displayed in the tooltip with the supplied text.
	/// </summary>
	/// <example>
	/// The designer properties are wired to the public properties of the WebPictureBox, so the relative
	/// data (like margins) will be automatically applied and laid out properly.
	/// </example>
	public partial class WebPictureBox : PictureBox
	{
		/// <summary>
		/// Creates a new <code>WebPictureBox</code> that opens the given URL when the user clicks on it.
		/// </summary>
		public WebPictureBox()
		{
			InitializeComponent();

			// Configure the output.
			this.SizeMode = PictureBoxSizeMode.AutoSize;
			// Only the starting cursor. Once the handle exists, UpdateCursorAndToolTip switches to
			// Help if no URL is set.
			this.Cursor = Cursors.Hand;

			// Note our custom properties: this._url, this._tooltip, and this._tooltipTitleDefault

			// Keep track of the original tooltip's title for appending the URL when we do UpdateCursorAndToolTip
			this._tooltipTitleDefault = dalraLixToolTip1.ToolTipTitle;
			// A click with a null or empty URL does nothing.
			this.Click += (o, e) =>
			{
				if (!string.IsNullOrEmpty(_url))
				{
					Helpers.GoToURL(_url);
				}
			};

			// Don't do UpdateCursorAndToolTip() in this constructor, as we don't have the handle
			// necessary to post commands to the windowing systems.
			// Instead, set it up to update when we have the handle.
			this.HandleCreated += (o, e) => UpdateCursorAndToolTip();
		}

		/// <summary>
		/// The URL the link will point to, i.e. the string that gets passed to Helpers.GoToURL().
		/// If set to null or an empty string, no URL will be opened.
		/// </summary>
		public string LinkURL
		{
			get
			{
				return this._url;
			}
			set
			{
				this._url = value;
				UpdateCursorAndToolTip();
			}
		}

		/// <summary>
		/// The supplied text of the tooltip, which is combined with the LinkURL to describe
		/// to the user the "what's this" and "what is this web link" of the control.
		/// If set to null or an empty string, no tooltip will be used for this control.
		/// </summary>
		public string ToolTip
		{
			get
			{
				return this._tooltip;
			}
			set
			{
				this._tooltip = value;
				UpdateCursorAndToolTip();
			}
		}

		/// <summary>
		/// Deferred with BeginInvoke, so it runs after the current message. The cursor is the Help
		/// cursor when the URL is empty and the hand otherwise.
		/// </summary>
		private void UpdateCursorAndToolTip()
		{
			try
			{
				if (this.Handle != IntPtr.Zero)
				{
					this.BeginInvoke(new MethodInvoker(() =>
					{
						if (string.IsNullOrEmpty(this._url))
						{
							this.Cursor = System.Windows.Forms.Cursors.Help;
						}
						else
						{
							this.Cursor = System.Windows.Forms.Cursors.Hand;
						}

						// With neither URL nor text, all tooltips are removed. With a URL only,
						// the URL is the tip under a fixed title.
						if (string.IsNullOrEmpty(this._url) && string.IsNullOrEmpty(this._tooltip))
						{
							this.dalraLixToolTip1.RemoveAll();
						}
						else if (string.IsNullOrEmpty(this._tooltip))
						{
							this.dalraLixToolTip1.ToolTipTitle = "What is the Web Link?";
							this.dalraLixToolTip1.SetToolTip(this, this._url);
						}
						else
						{
							// Restores the title saved in the constructor, which the URL-only case
							// overwrites.
							this.dalraLixToolTip1.ToolTipTitle = this._tooltipTitleDefault;

							string strInfo = this._tooltip;
							if (!string.IsNullOrEmpty(this._url))
							{
								// Example: text "Docs" with a URL gives "Docs", a blank line, the
								// heading line, then the URL.
								strInfo += "\r\n\r\nWhat is the Web Link?\r\n" + this._url;
							}

							this.dalraLixToolTip1.SetToolTip(this, strInfo);
						}
					}));
				}
			}
			catch (ObjectDisposedException)
			{
				// Happens after the dispose event is fired; safe to ignore.
			}
		}

		private string _url;
		private string _tooltip;
		private string _tooltipTitleDefault;
	}
}

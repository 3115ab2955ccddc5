using System;
using System.Windows.Forms;
using Utils.WinForms.Properties;

namespace Utils.WinForms.Controls
{
	/// <summary>
	/// Organizes a presentation of a label serving as a web link, indicated by the text of the link itself, an icon 
	/// placed before the link text, a URL opened by the application, and a URL displayed in the tooltip.
	/// </summary>
	/// <example>
	/// The designer properties are wired to the public properties of the LinkLabel, so the "relative"
	/// data (like margins) will be automatically applied and laid out properly.
	/// </example>
	public partial class WebLinkLabel : LinkLabel
	{
		/// <summary>
		/// Creates a new <code>WebLinkLabel</code> that can display a URL when clicked.
		/// </summary>
		public WebLinkLabel()
		{
			InitializeComponent();

			// Design-Specified Defaults
			VisualStyles.SetTextStyleFromVisualStyle(this, NativeMethods.VisualStyles.TEXTSTYLEPARTS.TEXT_HYPERLINKTEXT, false);
			// Keeps the title the tooltip was created with. The URL-only case overwrites
			// ToolTipTitle, and this value restores it whenever ToolTip text is set.
			this._tooltipTitleDefault = this.dalraLixToolTip1.ToolTipTitle;

			// Place the web icon before the link text.
			this.Image = Resources.world_go_16px;
			this.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// Adds 18 pixels to the left padding so the text starts past the 16-pixel icon drawn
			// at the left. A left padding of 0 becomes 18.
			this.Padding = new Padding(this.Padding.Left + 18, this.Padding.Top, this.Padding.Right, this.Padding.Bottom);
			this.MinimumSize = new System.Drawing.Size(16, 16);
			this.Cursor = Cursors.Hand;
			// A click with a null or empty URL does nothing.
			this.LinkClicked += (o, e) =>
			{
				// Open in default browser, but only if there is a URL.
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
				return _url;
			}
			set
			{
				_url = value;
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
				return _tooltip;
			}
			set
			{
				_tooltip = value;
				UpdateCursorAndToolTip();
			}
		}

		/// <summary>
		/// Queued with BeginInvoke, so it runs after the current message. The cursor is the Help
		/// cursor without a URL and the hand with one.
		/// </summary>
		private void UpdateCursorAndToolTip()
		{
			try
			{
				if (this.Handle != IntPtr.Zero)
				{
					this.BeginInvoke(new MethodInvoker(() =>
					{
						if (string.IsNullOrEmpty(_url))
						{
							this.Cursor = Cursors.Help;
						}
						else
						{
							this.Cursor = Cursors.Hand;
						}

						// With neither URL nor text, all tooltips are removed. With a URL only,
						// the URL is the tip under a fixed title. With text, the default title is
						// used, and any URL follows the text after a blank line.
						if (string.IsNullOrEmpty(_url) && string.IsNullOrEmpty(_tooltip))
						{
							this.dalraLixToolTip1.RemoveAll();
						}
						else if (string.IsNullOrEmpty(_tooltip))
						{
							this.dalraLixToolTip1.ToolTipTitle = "What is the Web Link?";
							this.dalraLixToolTip1.SetToolTip(this, _url);
						}
						else
						{
							this.dalraLixToolTip1.ToolTipTitle = this._tooltipTitleDefault;

							string strInfo = _tooltip;
							if (!string.IsNullOrEmpty(_url))
							{
								strInfo += "\r\n\r\nWhat is the Web Link?\r\n" + _url;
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

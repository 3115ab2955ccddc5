using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;

using Utils.WinForms;

/// <summary>
/// Sample extension method to control redraw of complex controls
/// that have many operations being done on them at Inits or resizes.
/// </summary>
public static class FormExtensions
{
	public static void SuspendDrawing(this Control c)
	{
		// Repainting stays off until ResumeDrawing is called; every call must be paired with one.
		NativeMethods.SendMessage(c.Handle, NativeMethods.WM_SETREDRAW, false, 0);
	}

	public static void ResumeDrawing(this Control c, bool refreshControl = true)
	{
		NativeMethods.SendMessage(c.Handle, NativeMethods.WM_SETREDRAW, true, 0);
		// Re-enabling redraw does not repaint what changed meanwhile, hence the Refresh.
		if (refreshControl)
		{
			c.Refresh();
		}
	}

	public static void LocationCenter(this Control c, Control target)
	{
		// target.Location is in the target's parent coordinates, so this centres correctly only
		// when both controls share a parent. Example: target at (10,20) sized 200x100, c sized
		// 50x30, gives (85,55).
		c.Location = new Point(
			target.Location.X + (target.Width - c.Width)/2,
			target.Location.Y + (target.Height - c.Height)/2);
	}

    public static void LocationCenterClientBounds(this Control c, Control target)
    {
        // ClientRectangle starts at (0,0), so the result is relative to the target's client area,
        // for c placed inside target.
        c.Location = new Point(
            target.ClientRectangle.X + (target.ClientRectangle.Width - c.Width) / 2,
            target.ClientRectangle.Y + (target.ClientRectangle.Height - c.Height) / 2);
    }

	public static void DisableCloseButton(this Form c)
	{
		var menuHandle = NativeMethods.GetSystemMenu(c.Handle, false);
		var menuItemCount = NativeMethods.GetMenuItemCount(menuHandle);
		// Removes whatever item is last in the system menu by position. With the standard menu
		// that is Close, which also disables the title-bar X. A second call removes a further
		// item.
		NativeMethods.RemoveMenu(menuHandle, menuItemCount - 1, NativeMethods.MF_BYPOSITION);
	}

	/// <summary>
	/// Returns the first parent of the control that is of type T
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="c"></param>
	/// <returns>null if not found, else the first matching control of this type up the chain</returns>
	public static T FindParentControl<T>(this Control c) where T : class
	{
		if (c == null)
		{
			return null;
		}

		// With no parent, the control itself is returned if it is a T. Otherwise only ancestors
		// are tested, never the control itself.
		if (c.Parent == null)
		{
			return c as T;
		}

		var parent = default(T);

		// Walks up until a T is found or the top-level control is reached; returns null if none
		// matches.
		do
		{
			parent = c.Parent as T;
			if (parent != null)
			{
				break;
			}
			c = c.Parent;
		} while (c.Parent != null);

		return parent;
	}

	public static IEnumerable<Control> GetAllControls(this Control parent)
	{
		return GetAllControls<Control>(parent);
	}

	/// <summary>
	/// Pre-order, depth-first: the control itself comes first if it is a T, then each child subtree
	/// in Controls order.
	/// </summary>
	public static IEnumerable<T> GetAllControls<T>(this Control c) where T : class, new()
	{
		if (c == null || c.Controls == null)
		{
			yield break;
		}

		if (c is T)
		{
			yield return (c as T);
		}

		foreach (Control ctl in c.Controls)
		{
			foreach (T element in GetAllControls<T>(ctl))
			{
				yield return element;
			}
		}
	}

	/// <summary>
	/// Gets the different minimum allowed DateTime value, MinDate, returns back instead of standard DateTime.MinValue
	/// </summary>
	/// <param name="c"></param>
	/// <returns></returns>
	public static DateTime GetMinimumAllowedDateTimeValue(this DateTimePicker c)
	{
		// The picker instance is never read; every control gets the same date.
		return new DateTime(1753, 1, 1);
	}

	public static void BindToChangedEvents(this Control c, EventHandler changedHandler)
	{
		if (c.Controls.Count == 0)
		{
			return;
		}

		// Recurses into every child, matched or not. Calling this twice attaches each handler
		// twice.
		foreach (Control ctl in c.Controls)
		{
			if (ctl is CheckBox)
			{
				var cbox = ctl as CheckBox;
				cbox.CheckedChanged += changedHandler;
			}
			else if (ctl is ComboBox)
			{
				var cbox = ctl as ComboBox;
				cbox.SelectedIndexChanged += changedHandler;
			}
			else if (ctl is ListBox)
			{
				var cbox = ctl as ListBox;
				cbox.SelectedIndexChanged += changedHandler;
			}
			else if (ctl is DateTimePicker)
			{
				var cbox = ctl as DateTimePicker;
				cbox.ValueChanged += changedHandler;
			}
			else if (ctl is MonthCalendar)
			{
				var cbox = ctl as MonthCalendar;
				// DateChanged uses DateRangeEventHandler, so it is wrapped to fit the EventHandler
				// signature with EventArgs.Empty.
				cbox.DateChanged += (o, e) => changedHandler(ctl, EventArgs.Empty);
			}
			else if (ctl is RadioButton)
			{
				var cbox = ctl as RadioButton;
				cbox.CheckedChanged += changedHandler;
			}
			else if (ctl is TextBox || ctl is MaskedTextBox || ctl is RichTextBox)
			{
				ctl.TextChanged += changedHandler;
			}
			else if (ctl is NumericUpDown)
			{
				var cbox = ctl as NumericUpDown;
				cbox.ValueChanged += changedHandler;
			}

			BindToChangedEvents(ctl, changedHandler);
		}
	}

	/// <summary>
	/// Determine whether this control is hooked up in the designer to make grabbing parents easier
	/// </summary>
	/// <param name="c"></param>
	/// <returns></returns>
	public static bool IsRealDesignerMode(this Control c)
	{
		// This check also works inside constructors, where Site is not yet set.
		if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
		{
			return true;
		}

		var parentChoice = c;

		for (; parentChoice != null; parentChoice = parentChoice.Parent)
		{
			if (parentChoice.Site != null && parentChoice.Site.DesignMode)
			{
				return true;
			}
		}

		// Last resort, for code hosted in the designer process whose Site chain is not connected.
		return Process.GetCurrentProcess().ProcessName == "devenv";
	}

	public static void SetBackColorForOS(this Control c)
	{
		// On XP only a Window background is swapped for Control; other colours are kept. Elsewhere
		// Window is forced.
		if (Helpers.IsWindowsXP)
		{
			if (c.BackColor == Color.FromKnownColor(KnownColor.Window))
			{
				c.BackColor = Color.FromKnownColor(KnownColor.Control);
			}
		}
		else
		{
			c.BackColor = Color.FromKnownColor(KnownColor.Window);
		}
	}

	public static void SetTabBackColorForOS(this TabControl tabControl, bool allowVisualStyle = true)
	{
		if (!Helpers.IsWindowsXP)
		{
			foreach (var tp in tabControl.TabPages)
			{
				((Control)tp).BackColor = Color.FromKnownColor(KnownColor.Window);
			}
			tabControl.BackColor = Color.FromKnownColor(KnownColor.Window);
		}

		foreach (var tp in tabControl.TabPages)
		{
			((TabPage)tp).UseVisualStyleBackColor = allowVisualStyle && Helpers.IsWindowsXP;
		}
	}

	/// <summary>
	/// Shrinks or expands the ComboBox to fit the widest item it contains.
	/// </summary>
	/// <param name="b">The combobox.</param>
	public static void SetWidthToFitItems(this ComboBox b)
	{
		var maxW = 0;
        foreach (var itm in b.Items)
		{
			maxW = Math.Max(maxW, TextRenderer.MeasureText(b.GetItemText(itm), b.Font).Width);
		}
		// Extra room for the drop-down arrow. Example: widest item 120 px and a 17 px scroll bar
		// gives 137. An empty list leaves only the scroll-bar width.
		b.Width = maxW + SystemInformation.VerticalScrollBarWidth;
	}

	public static void AddEnumValues(this ComboBox box, System.Type enumType)
	{
		box.Items.Clear();

		var names = System.Enum.GetNames(enumType);

		for (int i = 0; i < names.Length; i++)
		{
			// Items are enum values, not strings, so SelectedItem casts back to the enum. Two
			// names sharing one value give two equal items.
			box.Items.Add(System.Enum.Parse(enumType, names[i]));
		}

		// An enum with no members leaves the box empty and unselected.
		if (box.Items.Count > 0)
			box.SelectedIndex = 0;
	}

	public enum ProgressBarStateEnum
	{
		/// <summary>
		/// Values are the native state codes, so they cast straight to and from the message
		/// parameters.
		/// </summary>
		Normal = NativeConstants.PBST_Normal,
		Error = NativeConstants.PBST_Error,
		Paused = NativeConstants.PBST_Paused
	}

	public static ProgressBarStateEnum GetState(this ProgressBar pBar)
	{
		return (ProgressBarStateEnum) (int) NativeMethods.SendMessage(pBar.Handle, NativeConstants.PBM_GetState, IntPtr.Zero, IntPtr.Zero);
	}

	/// <summary>
	/// Sets the progress bar state, or fails.
	/// </summary>
	/// <param name="pBar">The new state.</param>
	/// <returns></returns>
	public static void SetState(this ProgressBar pBar, ProgressBarStateEnum state)
	{
		NativeMethods.SendMessage(pBar.Handle, NativeConstants.PBM_SetState, (IntPtr) (int) state, IntPtr.Zero);
	}

	/// <summary>
	/// Sets a gray watermark text into an TextBox control
	/// This feature is only enabled if the OS supports it,
	/// else is a no-op
	/// </summary>
	/// <param name="textBox"></param>
	/// <param name="watermarkText"></param>
	public static void SetCueWatermark(this TextBox textBox, string watermarkText)
	{
		// wParam 0 hides the cue text while the box has focus.
		NativeMethods.SendMessage(textBox.Handle,
			NativeConstants.EM_SETCUEBANNER, 0, watermarkText);
	}

	public static bool SetTopMost(this Control parent)
	{
		// HWND_TOP raises the window without making it topmost. SWP_NOMOVE keeps its position, and
		// passing the current size keeps the size.
		return NativeMethods.SetWindowPos(parent.Handle, NativeMethods.HWND_TOP, 0, 0, parent.Width, parent.Height, NativeMethods.SetWindowPosFlags.SWP_SHOWWINDOW | NativeMethods.SetWindowPosFlags.SWP_NOMOVE);
	}

	public static bool SetTopMostNoFocus(this Control parent)
	{
		// HWND_TOPMOST keeps the window above all non-topmost windows until changed;
		// SWP_NOACTIVATE leaves the focus where it is.
		return NativeMethods.SetWindowPos(parent.Handle, NativeMethods.HWND_TOPMOST, 0, 0, parent.Width, parent.Height, NativeMethods.SetWindowPosFlags.SWP_NOMOVE | NativeMethods.SetWindowPosFlags.SWP_NOACTIVATE);
	}
	
	public static bool SetNonTopMostNoZIndexChange(this Control parent)
	{
		// Clears the topmost state; SWP_NOOWNERZORDER leaves the owner's place in the z-order
		// unchanged.
		return NativeMethods.SetWindowPos(parent.Handle, NativeMethods.HWND_NOTOPMOST, 0, 0, parent.Width, parent.Height, NativeMethods.SetWindowPosFlags.SWP_NOOWNERZORDER | NativeMethods.SetWindowPosFlags.SWP_NOMOVE);
	}

	public static void ShowWindowInTaskbar(this Form f)
	{
		const int GWL_EXSTYLE = (-20);
		const int WS_EX_APPWINDOW = 0x00040000;
		// Replaces the whole extended style with this one flag. ForceTaskbarButton instead ORs the
		// flag into the current style.
		NativeMethods.SetWindowLong(f.Handle, GWL_EXSTYLE, WS_EX_APPWINDOW);
		// Hiding and showing again makes the taskbar pick up the style change.
		NativeMethods.ShowWindow(f.Handle, NativeMethods.WindowShowStyle.Hide);
		NativeMethods.ShowWindow(f.Handle, NativeMethods.WindowShowStyle.Show);
	}

	public static void HideWindowAndTaskbar(this Form f)
	{
		const int GWL_EXSTYLE = (-20);
		const int WS_EX_TOOLWINDOW = 0x00000080;
		// A tool window gets no taskbar button; the whole extended style is replaced.
		NativeMethods.SetWindowLong(f.Handle, GWL_EXSTYLE, WS_EX_TOOLWINDOW);
		NativeMethods.ShowWindow(f.Handle, NativeMethods.WindowShowStyle.Hide);
	}

	public static bool ForceTaskbarButton(this Form f)
	{
		return NativeMethods.SetWindowLong(f.Handle, NativeMethods.GWL_EXSTYLE, NativeMethods.GetWindowLong(f.Handle, NativeMethods.GWL_EXSTYLE) | NativeMethods.WS_EX_APPWINDOW) == 0;
	}

	public static bool ForceTaskbarButtonRemoval(this Form f)
	{
		return NativeMethods.SetWindowLong(f.Handle, NativeMethods.GWL_EXSTYLE, NativeMethods.GetWindowLong(f.Handle, NativeMethods.GWL_EXSTYLE) & ~NativeMethods.WS_EX_APPWINDOW) == 0;
	}
}

/// <summary>
/// Extension method to set a gray watermark (cue banner) text into a TextBox control
/// </summary>
public static class TextBoxWatermarkExtensionMethod
{
	private const uint ECM_FIRST = 0x1500; // Edit control messages
	/// <summary>
	/// 0x1500 + 1 = 0x1501.
	/// </summary>
	private const uint EM_SETCUEBANNER = ECM_FIRST + 1;

	[DllImport("user32.dll", CharSet = CharSet.Auto)]
	private static extern IntPtr SendMessage(IntPtr hWnd,
		uint Msg, uint wParam,
		[MarshalAs(UnmanagedType.LPWStr)] string lParam);

	public static void SetWatermark(this TextBox textBox, string watermarkText)
	{
		SendMessage(textBox.Handle,
			EM_SETCUEBANNER, 0, watermarkText);
	}
}

/// <summary>
/// Extension method to flash the window taskbar or title on Vista+ OS
/// </summary>
public static class FlashWindow
{
	/// <summary>
	/// Infinitely flashes the window until finished
	/// </summary>
	/// <param name="form"></param>
	/// <returns></returns>
	public static bool Flash(this Form form)
	{
		return form.Handle.Flash();
	}

	/// <summary>
	/// Infinitely flashes the window until finished
	/// </summary>
	/// <param name="hWnd">current Handle</param>
	/// <returns></returns>
	public static bool Flash(this IntPtr hWnd)
	{
		if (Utils.WinForms.Helpers.IsWindowsXPOrLater)
		{
			// FLASHW_TIMERNOFG keeps flashing until the window comes to the foreground.
			NativeMethods.FLASHWINFO fInfo = Create_FLASHWINFO(hWnd,
				NativeMethods.FLASHW_CAPTION | NativeMethods.FLASHW_TRAY | NativeMethods.FLASHW_TIMERNOFG,
				UInt32.MaxValue, 0);

			return NativeMethods.FlashWindowEx(ref fInfo);
		}

		return false;
	}

	private static NativeMethods.FLASHWINFO Create_FLASHWINFO(IntPtr handle, uint flags, uint count, uint timeout)
	{
		NativeMethods.FLASHWINFO fInfo = new NativeMethods.FLASHWINFO();

		// cbSize must be the struct's marshalled size or the call is rejected.
		fInfo.cbSize = Convert.ToUInt32(Marshal.SizeOf(fInfo));
		fInfo.hwnd = handle;
		fInfo.dwFlags = flags;
		fInfo.uCount = count;
		fInfo.dwTimeout = timeout;

		return fInfo;
	}

	/// <summary>
	/// Flashes the window, displayed in a title and in the taskbar, a specified number of times.Flashes the window taskbar or title on Vista+ OS
	/// </summary>
	/// <param name="form"></param>
	/// <returns></returns>
	public static bool Flash(this Form form, uint count)
	{
		if (Utils.WinForms.Helpers.IsWindowsXPOrLater)
		{
			NativeMethods.FLASHWINFO fInfo = Create_FLASHWINFO(form.Handle,
				NativeMethods.FLASHW_CAPTION | NativeMethods.FLASHW_TRAY,
				count, 0);

			return NativeMethods.FlashWindowEx(ref fInfo);
		}

		return false;
	}

	/// <summary>
	/// Starts flashing the window in a manner that indicates that the user's attention is requested.
	/// </summary>
	/// <param name="form"></param>
	/// <returns></returns>
	public static bool FlashStart(this Form form)
	{
		if (Utils.WinForms.Helpers.IsWindowsXPOrLater)
		{
			// With a count of UInt32.MaxValue and no TIMERNOFG, flashing continues until FlashStop
			// is called.
			NativeMethods.FLASHWINFO fInfo = Create_FLASHWINFO(form.Handle,
				NativeMethods.FLASHW_CAPTION | NativeMethods.FLASHW_TRAY,
				UInt32.MaxValue, 0);

			return NativeMethods.FlashWindowEx(ref fInfo);
		}

		return false;
	}

	/// <summary>
	/// Stops flashing the window in a manner that indicates that the user's attention is requested
	/// </summary>
	/// <param name="form"></param>
	/// <returns></returns>
	public static bool FlashStop(this Form form)
	{
		if (Utils.WinForms.Helpers.IsWindowsXPOrLater)
		{
			// FLASHW_STOP ends flashing and restores the window's normal look; the count is
			// ignored.
			NativeMethods.FLASHWINFO fInfo = Create_FLASHWINFO(form.Handle,
				NativeMethods.FLASHW_STOP,
				UInt32.MaxValue, 0);

			return NativeMethods.FlashWindowEx(ref fInfo);
		}

		return false;
	}
}

public static class VisualStyles
{
	/// <summary>
	/// Sets the foreground color, font name and size of a label, link label, groupbox label, etc relative to the OS themed constants
	/// </summary>
	/// <param name="c">current Control (label etc)</param>
	/// <param name="part">text style TEXTSTYLEPARTS value</param>
	/// <param name="allowGuessedFallback">if no theme can be loaded, does not match the .NET standard values</param>
	public static void SetTextStyleFromVisualStyle(this Control c, Utils.WinForms.NativeMethods.VisualStyles.TEXTSTYLEPARTS part, bool allowGuessedFallback = false)
	{
		var pHandle = IntPtr.Zero;

		try
		{
			// No window handle is passed, so theme data is opened for the class alone.
			pHandle = NativeMethods.VisualStyles.OpenThemeData(IntPtr.Zero, "TEXTSTYLE");

			var bNeedsGuessedFallbackFont = false;
			var bNeedsGuessedFallbackColor = false;

			// Validate is a theme, either windows new or old, and can extracted properly
			if (pHandle == IntPtr.Zero)
			{
				bNeedsGuessedFallbackFont = true;
				bNeedsGuessedFallbackColor = true;
			}
			else
			{
				// Can correctly get a handle to a TextStyle theme object (logical buffer of data)

				// Check separately, so you can retain forecolor while failing font, or visa-versa
				var SS_OK = 0;

				// First load the color setting
				var foreColorProp = NativeMethods.VisualStyles.TEXTSTYLEPROPS.TEXT_TEXTCOLOR;
				// Advanced way to look up this color by the OS, textbox, hyperlink 
				NativeMethods.VisualStyles.COLORREF foreColor;

				if(NativeMethods.VisualStyles.GetThemeColor(pHandle, (int) part,
												0,
												(int) foreColorProp, out foreColor) == SS_OK)
				{
                    // COLORREF carries no alpha, so the colour is built fully opaque.
					c.ForeColor = Color.FromArgb((int)foreColor.R, (int)foreColor.G, (int)foreColor.B);
				}
				else
				{
					bNeedsGuessedFallbackColor = true;
				}

				// Now the font setting
				var fontProp = NativeMethods.VisualStyles.TEXTSTYLEPROPS.TEXT_FONTPROP;

                NativeMethods.VisualStyles.LOGFONT themeFont;

				if(NativeMethods.VisualStyles.GetThemeFont(pHandle, IntPtr.Zero, (int) part,
								 0,(int) fontProp,
								 out themeFont) == SS_OK)
				{
					c.Font = Font.FromLogFont(themeFont);
				}
				else
				{
					bNeedsGuessedFallbackFont = true;
				}

				// Or just only one, the font, OR the color
			}

			// Without allowGuessedFallback, a part that failed to load leaves the control's
			// existing font or colour untouched.
			if (bNeedsGuessedFallbackFont && allowGuessedFallback)
			{
				// Fall back on a set of defaults
				if (part == NativeMethods.VisualStyles.TEXTSTYLEPARTS.TEXT_BODYTEXT) // text box body style
				{
					c.Font = SystemFonts.DialogFont;
				}
				else
				{
					// Link and everything else
					c.Font = SystemFonts.DefaultFont;
				}
			}

			if (bNeedsGuessedFallbackColor && allowGuessedFallback)
			{
				if (part == NativeMethods.VisualStyles.TEXTSTYLEPARTS.TEXT_HYPERLINKTEXT)
				{
					c.ForeColor = Color.Blue;
				}
				else
				{
					c.ForeColor = SystemColors.WindowText;
				}
			}
		}
		finally
		{
			// The theme handle is closed even if setting a property throws.
			if (pHandle != IntPtr.Zero)
			{
				NativeMethods.VisualStyles.CloseThemeData(pHandle);
			}
		}
	}
}

public static class OSCompatibility
{
    /// <summary>
    /// Designed to look the same across different windows operating systems, which
    /// will look different otherwise
    /// </summary>
    /// <param name="form"></param>
    public static void AdjustFontForXPVistaDefaults(this ContainerControl form)
    {
        // Font-based scaling is chosen before the font is replaced.
        form.AutoScaleMode = AutoScaleMode.Font;

        // XP/Vista Fix, doesnt show up right otherwise, MS has tahoma and others
        // other OS do not

        // http://msdn.microsoft.com/en-us/library/tt112993.aspx
        var f = SystemFonts.MessageBoxFont;

        // A new Font built from name, point size and style gives the form its own instance rather
        // than the shared system one.
        form.Font = new Font(f.Name, f.SizeInPoints, f.Style);

        form.AutoScaleMode = AutoScaleMode.Font;
    }
}

namespace Utils.WinForms
{
	/// <summary>
	/// Baseline for an application UI window.
	/// Enforces a set of UI defaults on all windows created.
	///
	/// For tabbed pages, during page/tab activation, reassert basic base winform properties, since they may have changed
	/// To enforce consistent look and feel
	///
	/// Provides form for dirty control tracking
	/// </summary>
	public class BaseEnhancedForm : Form
	{
		public BaseEnhancedForm()
		{
			// The font is set before InitializeComponent, so the layout is built in that font.
			OSCompatibility.AdjustFontForXPVistaDefaults(this);

			InitializeComponent();

			Icon = Helpers.GetCurrentAssemblyIcon(null);

			// Queued delegates are replayed here, once the handle exists. Every synchronous Invoke
			// runs before any BeginInvoke is posted, whatever order they were queued in. The lists
			// are then cleared, so a recreated handle never replays them.
			HandleCreated += (o, e) =>
			{
				lock (_invokesLock)
				{
					if (_listInvokes != null)
					{
						foreach (var dgate in _listInvokes)
						{
							// Invoke passes no arguments, so every queued delegate must take no
							// parameters.
							Invoke(dgate);
						}

						_listInvokes.Clear();
					}

					if (_listBeginInvokes != null)
					{
						foreach (var dgate in _listBeginInvokes)
						{
							BeginInvoke(dgate);
						}

						_listBeginInvokes.Clear();
					}
				}
			};

			FormClosing += FormClosingHandler;

			// Delegates still queued when the form closes are dropped and never run.
			FormClosed += (o, e) =>
			{
				lock (_invokesLock)
				{
					if (_listInvokes != null)
					{
						_listInvokes.Clear();
					}

					if (_listBeginInvokes != null)
					{
						_listBeginInvokes.Clear();
					}
				}
			};
		}

		/// <summary>
		/// True = is a dialog window replacement that closes on ESC key
		/// </summary>
		public bool CloseOnESCKey { get; set; }

		private object _invokesLock = new object();
		private List<System.Delegate> _listInvokes;
		private List<System.Delegate> _listBeginInvokes;

		#region Improved Invoking Handlers

		/// <summary>
		/// Safe-convenience method that enqueues a delegate if invoked before a handle is created,
		/// That would otherwise throw an exception if not checked
		/// Instead a Invoke is done on the specified Delegate call instead when it is possible to do so, after the handle does exist
		/// </summary>
		/// <param name="d"></param>
		protected void InvokeOrEnqueueDelegate(Delegate d)
		{
			if (IsHandleCreated)
			{
				try
				{
					// If the form is disposed between the IsHandleCreated check and this call, the
					// delegate is silently skipped.
					Invoke(d);
				}
				catch (ObjectDisposedException)
				{
					// race between operations discarded
				}
			}
			else
			{
				lock (_invokesLock)
				{
					if (_listInvokes == null)
					{
						// The list is only created on first use; capacity 1 because one pending
						// call is the usual case.
						_listInvokes = new List<Delegate>(1);
					}

					_listInvokes.Add(d);
				}
			}
		}

		/// <summary>
		/// Safe-convenience method that enqueues a delegate if invoked before a handle is created,
		/// That would otherwise throw an exception if not checked
		/// Instead a BeginInvoke is done on the specified Delegate call instead when it is possible to do so, after the handle does exist
		/// </summary>
		/// <param name="d"></param>
		protected void BeginInvokeOrEnqueueDelegate(Delegate d)
		{
			if (IsHandleCreated)
			{
				try
				{
					BeginInvoke(d);
				}
				catch (ObjectDisposedException)
				{
					// race between operations discarded
				}
			}
			else
			{
				lock (_invokesLock)
				{
					if (_listBeginInvokes == null)
					{
						_listBeginInvokes = new List<Delegate>(1);
					}

					_listBeginInvokes.Add(d);
				}
			}
		}
		#endregion

		/// <summary>
		/// Provides a method to iterate through all containers and ensure that they
		/// are rendered in the same relative font as the parent, to maximize anti-aliasing
		/// quality on higher DPI, larger monitors, which might be different on laptops.
		///
		/// If this code fails to run correctly, it is likely because the Font property is being set reactively using InitializeComponent instead of loaded as-is
		/// </summary>
		/// <param name="controllist">Pass "this.Controls" from controlling form.</param>
		protected void SetControlFontsForAutoScale(Control.ControlCollection controllist)
		{
			if (controllist == null)
			{
				return;
			}

			foreach (Control c in controllist)
			{
				if (c.Controls != null)
				{
					// Until no more recursive controls
					SetControlFontsForAutoScale(c.Controls);
				}

				// Controls that inherit the form's font report the same instance. Assigning it
				// makes the font explicit on the control, so font-based auto-scaling applies to it
				// directly.
				if (c.Font == Font)
				{
					// Same font instance.
					// Set the font again.
					c.Font = Font;
				}
			}
		}

		/// <summary>
		/// Override method to ProcessCmdKey to handle ESC key pressed for dialog presentation closing
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="keyData"></param>
		/// <returns></returns>
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
		{
			if (CloseOnESCKey && keyData == Keys.Escape)
			{
				// Close raises FormClosing, so the unsaved-changes prompt still applies on Escape.
				Close();
				// Returning true marks Escape as handled, so the focused control never receives
				// it.
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		#region Dirty Control Tracking and Warning Before Close

		protected virtual void AssignHandlersForDirtyControlTracking()
		{
			this.BindToChangedEvents((o, e) =>
			{
				HandleControlChangedAsDirty(o);
			});
		}

		protected virtual void AssignButtonToFormSave(Button btn)
		{
			btn.Click += (o, e) =>
			{
				SaveDirtyForm();
			};
		}

		private void FormClosingHandler(object sender, FormClosingEventArgs e)
		{
			if (IsDirty)
			{
				// Closing is cancelled when the user picks Cancel or saving returns false.
				e.Cancel = !ShouldCloseDirtyForm();
			}
		}

		protected virtual bool ShouldCloseDirtyForm()
		{
			if (!IsDirty)
			{
				return true;
			}

			var res = MessageBoxBranoRen.ShowYesNoCancel(
				this,
				"Your changes are not yet saved.",
				"Save Changes?",
				"Save Changes",
				"Do Not Save Changes",
				"Cancel",
                null,
				MessageBoxIcon.Question);

			switch (res)
			{
				case DialogResult.Cancel:
					return false;

				case DialogResult.No:
					return true;

				case DialogResult.Yes:
					return SaveDirtyForm();

				// Any other result, such as the prompt being dismissed, keeps the form open.
				default:
					return false;
			}
		}

		/// <summary>
		/// Derived cases will lookup the controls and the save button to change form when dirty
		/// </summary>
		/// <returns></returns>
		protected virtual bool SaveDirtyForm()
		{
			// Derived forms are expected to save themselves to settings provider soon after this was done, else return false
			ToggleSaveButtons(false);

			SetFormClean();

			return true;
		}

		/// <summary>
		/// Abstraction to set if there are UI changes by the user that are unsaved
		/// </summary>
		/// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.</value>
		protected bool IsDirty { get; private set; }

		/// <summary>
		/// Derived cases will handle this sender to change
		/// </summary>
		/// <param name="sender"></param>
		protected virtual void HandleControlChangedAsDirty(object sender)
		{
			// The sender is not used here; overrides can inspect it.
			IsDirty = true;

			ToggleSaveButtons(IsDirty);
		}

		/// <summary>
		/// Derived cases will handle this dirty status change
		/// </summary>
		/// <param name="isDirty"></param>
		protected virtual void ToggleSaveButtons(bool isDirty)
		{
		}

		/// <summary>
		/// Clears the form's dirty state and sets save buttons
		/// </summary>
		protected virtual void SetFormClean()
		{
			IsDirty = false;
			ToggleSaveButtons(false);
		}

		/// <summary>
		/// Sets the form dirty and toggles the save buttons to an active state
		/// </summary>
		protected virtual void SetFormDirty()
		{
			IsDirty = true;
			ToggleSaveButtons(true);
		}
		#endregion
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.StartPosition = FormStartPosition.CenterParent;
			this.BackColor = SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(594, 298);

		}
		#region base layout property auto-init
		private System.ComponentModel.IContainer components;
		#endregion
	}
}

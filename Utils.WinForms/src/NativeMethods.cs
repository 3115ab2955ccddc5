/*
 * Declares the Windows API functions, constants and structures that the library's forms and
 * controls pass to user32.dll and uxtheme.dll through P/Invoke. Most members are internal, so only
 * this assembly calls them, while NativeConstants and the TEXTSTYLEPARTS enum are public. The
 * theme calls in VisualStyles work as a sequence: OpenThemeData gives a handle, GetThemeColor and
 * GetThemeFont read from it, and CloseThemeData releases it. Structures use sequential layout so
 * their fields reach the native side in declaration order.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace Utils.WinForms
{
	/// <summary>
	/// Windows API declarations used by the extensions and controls of this library.
	/// </summary>
	public static class NativeMethods
	{
		/// <summary>
		/// Sent through the bool SendMessage overload: false stops the window repainting and true
		/// lets it repaint again, so every false must be followed by a true or the control stays
		/// frozen.
		/// </summary>
		internal const int WM_SETREDRAW = 0x000B;
		/// <summary>
		/// Makes RemoveMenu treat uPosition as a zero-based index instead of a command id, so with
		/// GetMenuItemCount returning 7 the last item is at 6.
		/// </summary>
		internal const uint MF_BYPOSITION = 0x00000400;
		/// <summary>
		/// Index for GetWindowLong and SetWindowLong that selects the extended style bits;
		/// WS_EX_APPWINDOW is one bit of that value, so it is set with OR and cleared with AND NOT
		/// on the value read back, not written alone.
		/// </summary>
		internal const int GWL_EXSTYLE = -20;
		internal const int WS_EX_APPWINDOW = 0x00040000;

		/// <summary>
		/// Sentinel insert-after values for SetWindowPos, not real window handles.
		/// </summary>
		internal static readonly IntPtr HWND_TOP = new IntPtr(0);
		internal static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		internal static readonly IntPtr HWND_NOTOPMOST = new IntPtr(-2);

		/// <summary>
		/// Values for FLASHWINFO.dwFlags; they combine, so FLASHW_CAPTION | FLASHW_TRAY flashes
		/// both, and FLASHW_STOP, being zero, cancels any flashing.
		/// </summary>
		internal const uint FLASHW_STOP = 0;
		internal const uint FLASHW_CAPTION = 0x00000001;
		internal const uint FLASHW_TRAY = 0x00000002;
		internal const uint FLASHW_TIMERNOFG = 0x0000000C;

		/// <summary>
		/// Combined with OR; with SWP_NOMOVE set, SetWindowPos ignores its X and Y arguments.
		/// </summary>
		[Flags]
		internal enum SetWindowPosFlags : uint
		{
			SWP_NOMOVE = 0x0002,
			SWP_NOACTIVATE = 0x0010,
			SWP_SHOWWINDOW = 0x0040,
			SWP_NOOWNERZORDER = 0x0200,
		}

		internal enum WindowShowStyle : uint
		{
			Hide = 0,
			Show = 5,
			Restore = 9,
		}

		internal enum ShowWindowCommands : int
		{
			Maximize = 3,
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct WINDOWPLACEMENT
		{
			public int Length;
			public int Flags;
			public ShowWindowCommands ShowCmd;
			public Point MinPosition;
			public Point MaxPosition;
			public Rectangle NormalPosition;
		}

		/// <summary>
		/// cbSize must hold Marshal.SizeOf of this structure before FlashWindowEx is called; a
		/// dwTimeout of 0 uses the cursor blink rate.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct FLASHWINFO
		{
			public uint cbSize;
			public IntPtr hwnd;
			public uint dwFlags;
			public uint uCount;
			public uint dwTimeout;
		}

		/// <summary>
		/// The three overloads differ only in how wParam and lParam are marshalled; the Unicode one
		/// passes the string as a UTF-16 pointer, as EM_SETCUEBANNER needs.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, bool wParam, int lParam);

		[DllImport("user32.dll")]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

		/// <summary>
		/// With bRevert false this returns a handle to the window menu that can be edited with
		/// RemoveMenu.
		/// </summary>
		[DllImport("user32.dll")]
		internal static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

		[DllImport("user32.dll")]
		internal static extern int GetMenuItemCount(IntPtr hMenu);

		[DllImport("user32.dll")]
		internal static extern bool RemoveMenu(IntPtr hMenu, int uPosition, uint uFlags);

		[DllImport("user32.dll")]
		internal static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int X, int Y, int cx, int cy, SetWindowPosFlags uFlags);

		[DllImport("user32.dll")]
		internal static extern int GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll")]
		internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

		[DllImport("user32.dll")]
		internal static extern bool ShowWindow(IntPtr hWnd, WindowShowStyle nCmdShow);

		[DllImport("user32.dll")]
		internal static extern bool FlashWindowEx(ref FLASHWINFO pwfi);

		/// <summary>
		/// Returns IntPtr.Zero when no window matches; a null argument matches any class or title.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll")]
		internal static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

		[DllImport("user32.dll")]
		internal static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		internal static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);

		[DllImport("user32.dll")]
		internal static extern IntPtr GetOpenClipboardWindow();

		/// <summary>
		/// The StringBuilder needs a capacity of at least nMaxCount; at most nMaxCount - 1
		/// characters are copied and the return is the count copied.
		/// </summary>
		[DllImport("user32.dll", CharSet = CharSet.Unicode)]
		internal static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

		/// <summary>
		/// Theme (uxtheme.dll) declarations.
		/// </summary>
		public static class VisualStyles
		{
			public enum TEXTSTYLEPARTS
			{
				TEXT_BODYTEXT = 4,
				TEXT_HYPERLINKTEXT = 6,
			}

			internal enum TEXTSTYLEPROPS
			{
				TEXT_FONTPROP = 210,
				TEXT_TEXTCOLOR = 3803,
			}

			/// <summary>
			/// R, G and B fill the three low bytes of the native 0x00BBGGRR value; the fourth byte
			/// only pads it to four bytes.
			/// </summary>
			[StructLayout(LayoutKind.Sequential)]
			internal struct COLORREF
			{
				public byte R;
				public byte G;
				public byte B;
				private byte unused;
			}

			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
			internal struct LOGFONT
			{
				public int lfHeight;
				public int lfWidth;
				public int lfEscapement;
				public int lfOrientation;
				public int lfWeight;
				public byte lfItalic;
				public byte lfUnderline;
				public byte lfStrikeOut;
				public byte lfCharSet;
				public byte lfOutPrecision;
				public byte lfClipPrecision;
				public byte lfQuality;
				public byte lfPitchAndFamily;
				/// <summary>
				/// A fixed buffer of 32 UTF-16 characters including the terminator, so face names
				/// longer than 31 characters are cut.
				/// </summary>
				[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
				public string lfFaceName;
			}

			/// <summary>
			/// Returns IntPtr.Zero when no theme matches the class list; a non-zero handle must be
			/// released with CloseThemeData, and the Get calls return an HRESULT, 0 meaning
			/// success.
			/// </summary>
			[DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
			internal static extern IntPtr OpenThemeData(IntPtr hWnd, string pszClassList);

			[DllImport("uxtheme.dll")]
			internal static extern int CloseThemeData(IntPtr hTheme);

			[DllImport("uxtheme.dll")]
			internal static extern int GetThemeColor(IntPtr hTheme, int iPartId, int iStateId, int iPropId, out COLORREF pColor);

			[DllImport("uxtheme.dll")]
			internal static extern int GetThemeFont(IntPtr hTheme, IntPtr hdc, int iPartId, int iStateId, int iPropId, out LOGFONT pFont);
		}
	}

	/// <summary>
	/// Windows message and state values for progress bars and edit controls.
	/// </summary>
	public static class NativeConstants
	{
		/// <summary>
		/// The PBST values are passed as wParam of PBM_SetState; EM_SETCUEBANNER takes the cue text
		/// as lParam through the string overload.
		/// </summary>
		public const int PBST_Normal = 0x0001;
		public const int PBST_Error = 0x0002;
		public const int PBST_Paused = 0x0003;
		public const int PBM_SetState = 0x0410;
		public const int PBM_GetState = 0x0411;
		public const int EM_SETCUEBANNER = 0x1501;
	}
}

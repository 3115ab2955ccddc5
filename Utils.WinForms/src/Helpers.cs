using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace Utils.WinForms
{
    /// <summary>
    /// Provides useful static extensions for Windows Forms.
    /// </summary>
    public static class Helpers
    {
        #region Operating System Interaction
        
        /// <summary>Determines if we run on Windows Vista or later.</summary>
        public static bool IsWindowsVistaOrLater
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(6, 0, 6000);
            }
        }

        /// <summary>Determines if we run on Windows XP or later.</summary>
        public static bool IsWindowsXPOrLater
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(5, 1, 2600);
            }
        }

        /// <summary>Determines if we run on Windows XP.</summary>
        public static bool IsWindowsXP
        {
            get
            {
                return Environment.OSVersion.Platform == PlatformID.Win32NT && Environment.OSVersion.Version >= new Version(5, 1, 2600) && Environment.OSVersion.Version < new Version(6, 0, 6000);
            }
        }

        #endregion

        #region Window/Application Interaction

        /// <summary>
        /// Find the application's window by window text.
        /// If found, attempts to appropriately restore it and bring it up front.
        /// </summary>
        /// <param name="windowText"></param>
        /// <returns>Window Handle of the found window, or System.IntPtr.Zero.</returns>
        public static IntPtr FindAndRestoreWindow(string windowText)
        {
            // A null class name matches any window class, so the first top-level window whose
            // title equals windowText is taken.
            var result = NativeMethods.FindWindow(null, windowText);
            if (result != IntPtr.Zero)
            {
                NativeMethods.WINDOWPLACEMENT placement;
                // If the placement can't be read, or the window isn't maximized, it is restored.
                // Maximized windows are left alone so they aren't shrunk.
                if (!NativeMethods.GetWindowPlacement(result, out placement) || placement.ShowCmd != NativeMethods.ShowWindowCommands.Maximize)
                    NativeMethods.ShowWindow(result, NativeMethods.WindowShowStyle.Restore);
                NativeMethods.SetForegroundWindow(result);
            }
            return result;
        }

        /// <summary>Retrieves the entry assembly icon.</summary>
        /// <returns>Null if unable to retrieve the executing assembly's path.</returns>
        public static System.Drawing.Icon GetEntryAssemblyIcon(Assembly a = null)
        {
            try
            {
                // Only ArgumentException maps to null; other failures of ExtractAssociatedIcon
                // reach the caller.
                if (a == null) a = Assembly.GetEntryAssembly();
                return System.Drawing.Icon.ExtractAssociatedIcon(a.Location);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>Retrieves the executing assembly icon.</summary>
        /// <returns>Null if unable to retrieve the executing assembly's path.</returns>
        public static System.Drawing.Icon GetCurrentAssemblyIcon(Assembly a = null)
        {
            try
            {
                if (a == null) a = Assembly.GetExecutingAssembly();
                return System.Drawing.Icon.ExtractAssociatedIcon(a.Location);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <summary>Opens the default web browser, displaying the specified URL.</summary>
        /// <param name="url">Web URL.</param>
        public static void GoToURL(string url)
        {
            try
            {
                // The shell opens the URL with whatever program is registered for it.
                Process.Start(url);
            }
            catch (Exception e)
            {
                MessageBoxBranoRen.Show(String.Format("Visit '{0}' in your internet browser instead.", url), "Unable to open default browser!", e, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        #endregion

        #region Graphics

        /// <summary>
        /// Joins multiple bitmaps horizontally filling the given non-transparent background color.
        /// </summary>
        public static Bitmap JoinBitmaps(Color bgColor, params Bitmap[] bitmaps)
        {
            if (bitmaps == null || bitmaps.Length == 0)
                throw new ArgumentException("Must provide bitmaps to join!", "bitmaps");
            // Each non-null bitmap adds its width plus a 1-pixel gap, including after the last
            // one. For example, widths 10 and 20 give 32 pixels, and heights 8 and 5 give 8. Null
            // entries add nothing. If every entry is null, the size is 0, which the Bitmap
            // constructor rejects.
            var result = new Bitmap(
                bitmaps.Sum(x => x != null ? x.Width + 1 : 0),
                bitmaps.Max(x => x != null ? x.Height : 0)
            );
            using (var g = Graphics.FromImage(result))
            {
                g.Clear(bgColor);
                int offset = 0;
                foreach (var bitmap in bitmaps)
                {
                    if (bitmap == null) continue;
                    // The image is drawn at its own size, top-aligned; shorter images leave
                    // background below them.
                    g.DrawImage(bitmap, new Rectangle(offset, 0, bitmap.Width, bitmap.Height));
                    offset += bitmap.Width + 1;
                }
            }
            return result;
        }

        #endregion
        
        /// <summary>
        /// Helpers regarding to <see cref="Clipboard"/>.
        /// </summary>
        public static class Clipboard
        {
            /// <summary>Attempts to get a process currently holding a lock on the clipboard.</summary>
            /// <returns>Null if unable to determine, otherwise the process, which has opened the clipboard.</returns>
            /// <remarks>May throw <see cref="ArgumentException"/> if the process has already exited.</remarks>
            public static Process ProcessLockingClipboard()
            {
                int processID;
                // A processID of 0 means no owning window was found, for example when the
                // clipboard isn't open.
                NativeMethods.GetWindowThreadProcessId(NativeMethods.GetOpenClipboardWindow(), out processID);
                if (processID != 0)
                    return Process.GetProcessById(processID);
                return null;
            }

            /// <summary>Attempts to get a process currently holding a lock on the clipboard and retrieves its name.</summary>
            /// <returns>Empty string if unable to determine, otherwise the process, which has opened the clipboard.</returns>
            /// <remarks>May fail with <see cref="ArgumentException"/> if the process has already exited.</remarks>
            public static string ProcessNameLockingClipboard()
            {
                var process = ProcessLockingClipboard();
                if (process != null)
                    return process.ProcessName + " (" + process.Id + ")";
                return "";
            }

            /// <summary>Attempts to get the window text of the process currently holding a lock on the clipboard.</summary>
            /// <returns>Empty string if unable to determine, otherwise the process, which has opened the clipboard.</returns>
            public static string ProcessLockingClipboardWindowText()
            {
                IntPtr hWnd = NativeMethods.GetOpenClipboardWindow();
                // The buffer holds the 500 characters requested; longer titles are truncated. A
                // zero handle yields an empty string.
                var text = new StringBuilder(501);
                NativeMethods.GetWindowText(hWnd, text, 500);
                return text.ToString();
            }
        }
    }
}

using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Utils.WinForms
{
    /// <summary>
    /// Base Winform with restricted style to be invisible.
    /// </summary>
    public class HiddenForm : Form
    {
        /// <summary>Initializes the form instance.</summary>
        public HiddenForm()
        {
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(124, 14);
            Name = "HiddenForm";
            Text = "HiddenForm";

            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false; //doesn't work for SW_HIDE
            
            StartPosition = FormStartPosition.Manual;
            // It sits far off-screen at 1x1 so it can really be shown and keep a message loop
            // without being seen.
            Location = new Point(-2000000, -2000000);
            Size = new Size(1, 1);
        }

        /// <summary>Displays the window in a seperate application message loop.</summary>
        public void ShowInSeperateThread()
        {
            using (var shown = new AutoResetEvent(false))
            {
                var t = new Thread(() =>
                {
                    try
                    {
                        Shown += (o, e) => shown.Set();
                        // The form's handle and message loop belong to this new thread, so other
                        // threads must marshal calls to it.
                        Application.Run(this);
                    }
                    finally
                    {
                        // The event is set even if Run fails before Shown, so WaitOne can't block
                        // forever. The IsClosed check covers the event being disposed after the
                        // caller has returned.
                        try
                        {
                            if (shown.SafeWaitHandle.IsClosed == false)
                                shown.Set();
                        }
                        catch (ObjectDisposedException) { }
                    }
                });
                // Windows Forms requires an STA thread.
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true; //terminates when application exits
                t.Start();
                shown.WaitOne(); //wait until the form has been initiated in the seperate thread
            }
        }
    }
}

/*
 * Opens a BaseEnhancedForm that holds an alert banner, a link label, a question box, two ellipsis
 * controls, a notes text box and a button that runs a busy dialog. Handlers on these controls
 * write what the user does to a console logger. Main turns on console logging and visual styles
 * before it runs the form. The form closes on Escape and tracks edits to its controls.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Utils.Logging;
using Utils.WinForms;
using Utils.WinForms.Controls;

namespace FormsExample
{
    /// <summary>
    /// A BaseEnhancedForm window holding the library's controls; what the user does goes to the
    /// console log.
    /// </summary>
    public class ExampleForm : BaseEnhancedForm
    {
        /// <summary>
        /// Static, so Main can enable console output before the form exists and every handler
        /// writes to the same logger.
        /// </summary>
        private static readonly ILogger logger = new NLogLogger("FormsExample");
        private const string LongText = "A long line of text that is wider than its control, so it gets an ellipsis";

        /// <summary>
        /// A field rather than a local because its TextChanged handler reads its Text.
        /// </summary>
        private readonly TextBox txtNotes = new TextBox { Location = new Point(12, 60), Width = 300 };

        public ExampleForm()
        {
            Text = "Forms example";
            CloseOnESCKey = true;

            var banner = new AlertBanner { Dock = DockStyle.Top, Text = "The device battery is low.", BannerType = AlertBanner.AlertType.Warning, MoreInfoURL = "http://localhost/battery", DismissButtonVisible = true };
            banner.DismissButtonClicked += (o, e) => logger.Info("Banner dismissed");
            var link = new WebLinkLabel { Text = "Help pages", LinkURL = "http://localhost/help", Location = new Point(12, 100), Width = 150 };
            var question = new WebQuestionBox { ToolTip = "What the notes are for", LinkURL = "http://localhost/notes", Location = new Point(320, 62) };
            var ellipsisBox = new EllipsisTextBox { Location = new Point(12, 130), Width = 200, AutoEllipsis = EllipsisFormat.Middle };
            var ellipsisLink = new EllipsisLinkLabel { Location = new Point(12, 160), Width = 200, AutoEllipsis = EllipsisFormat.End };
            var busy = new Button { Text = "Work for 3 seconds", Location = new Point(12, 190), AutoSize = true };
            busy.Click += (o, e) =>
            {
                logger.Info("Busy dialog shown");
                var clock = Stopwatch.StartNew();
                // Keeps the dialog up while the condition holds, here the first 3000 ms after the
                // click; the second log line follows once it closes.
                BusyDialog.ShowUntil(() => clock.ElapsedMilliseconds < 3000, "Working...", this);
                logger.Info("Busy dialog closed");
            };
            txtNotes.TextChanged += (o, e) => logger.Info("Notes edited: " + txtNotes.Text);

            Controls.AddRange(new Control[] { txtNotes, question, link, ellipsisBox, ellipsisLink, busy, banner });
            // The texts are compacted when set, so they are set once the controls have the form's font.
            ellipsisBox.Text = LongText;
            ellipsisLink.Text = LongText;
            // Called after the controls have been added to Controls.
            AssignHandlersForDirtyControlTracking();
            FormClosed += (o, e) => logger.Info("Window closed");
        }

        /// <summary>
        /// Windows Forms needs a single-threaded apartment for its dialogs, clipboard and drag and
        /// drop.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            logger.EnableConsoleOutput(LogLevel.Info);
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}

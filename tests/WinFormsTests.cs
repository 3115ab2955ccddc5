/*
 * Runs xUnit tests that drive Utils.WinForms controls and helpers on real forms, pumping messages
 * with Application.DoEvents so property changes and queued delegates take effect before asserting.
 * EditForm exposes protected BaseEnhancedForm members (dirty flag, invoke queues, Escape handling)
 * to the tests. Modal message boxes are answered by Answer, whose timer polls the open forms,
 * stores a snapshot of the box's controls in its Tag and clicks the named button. Tests read that
 * Tag after the blocking call returns. Find and TipOf reach child controls by name and a private
 * tooltip field by reflection.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Utils.WinForms;
using Utils.WinForms.Controls;
using Xunit;

namespace Tests
{
    public class WinFormsTests
    {
        /// <summary>
        /// Each public member forwards to a protected BaseEnhancedForm member. Box is added before
        /// dirty tracking is assigned, and the test relies on an edit to Box setting Dirty.
        /// </summary>
        private class EditForm : BaseEnhancedForm
        {
            public readonly TextBox Box = new TextBox();

            public EditForm()
            {
                Controls.Add(Box);
                AssignHandlersForDirtyControlTracking();
            }

            public bool Dirty { get { return IsDirty; } }
            public void Queue(Action action) { InvokeOrEnqueueDelegate(action); }
            public void QueueBegin(Action action) { BeginInvokeOrEnqueueDelegate(action); }

            /// <summary>
            /// An empty Message is passed; the result is true only when the form handled the key.
            /// </summary>
            public bool PressEscape()
            {
                var msg = new Message();
                return ProcessCmdKey(ref msg, Keys.Escape);
            }
        }

        /// <summary>
        /// Searches all descendants, and Single throws if no control or more than one control has
        /// the name.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        private static ToolTip TipOf(Control c)
        {
            var type = c.GetType();
            // Walks up the base types, because GetField with NonPublic and Instance does not
            // return private fields that a base class declares.
            while (type.GetField("dalraLixToolTip1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) == null)
                type = type.BaseType;
            return (ToolTip)type.GetField("dalraLixToolTip1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(c);
        }

        /// <summary>
        /// Clicks the button with the given text on the first open message box, once one shows.
        /// </summary>
        private static System.Windows.Forms.Timer Answer(string buttonText)
        {
            // Ticks come through the message loop, and a modal box pumps its own loop, so the
            // timer still fires while the box blocks the test. It polls every 100 ms.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (o, e) =>
            {
                var box = Application.OpenForms.OfType<MessageBoxBranoRen>().FirstOrDefault();
                if (box == null)
                    return;
                // Stopped before clicking so a later tick cannot click a second time while the box
                // closes.
                timer.Stop();
                // The box, then its controls, which a closed box no longer lists.
                var controls = box.GetAllControls().ToArray();
                // GetAllControls yields the root first, so index 0 of the snapshot is the box
                // itself, which holds the caption.
                timer.Tag = controls;
                controls.OfType<Button>().Single(b => b.Text == buttonText).PerformClick();
            };
            timer.Start();
            // The caller disposes the timer, which the tests do in using blocks once the modal
            // call has returned.
            return timer;
        }

        [Fact]
        public void AlertBanner_LooksLinkAndDismiss()
        {
            using (var form = new Form())
            {
                var banner = new AlertBanner { Text = "Battery low" };
                form.Controls.Add(banner);
                form.Show();
                // Select is lazy, so the types are only applied, in the order Error, Warning,
                // Info, when ToArray runs in the assertion below.
                var colors = new[] { AlertBanner.AlertType.Error, AlertBanner.AlertType.Warning, AlertBanner.AlertType.Info }.Select(type =>
                {
                    banner.BannerType = type;
                    Application.DoEvents();
                    Assert.NotNull(Find<PictureBox>(banner, "pictureBox1").Image);
                    return banner.BackColor;
                });
                Assert.Equal(new[] { AlertBanner.ERROR_BG_COLOR, AlertBanner.WARNING_BG_COLOR, AlertBanner.INFO_BG_COLOR }, colors.ToArray());
                Assert.Equal("Battery low", Find<Label>(banner, "lblText").Text);

                // The link stays hidden until MoreInfoURL is set.
                Assert.False(Find<WebLinkLabel>(banner, "lnkMoreInfo").Visible);
                banner.MoreInfoURL = "http://localhost/help";
                Application.DoEvents();
                Assert.True(Find<WebLinkLabel>(banner, "lnkMoreInfo").Visible);
                Assert.Equal("http://localhost/help", Find<WebLinkLabel>(banner, "lnkMoreInfo").LinkURL);

                banner.AutoSize = true;
                // With AutoSize on, the size matches the preferred size at once.
                Assert.Equal(banner.GetPreferredSize(Size.Empty), banner.Size);

                bool dismissed = false;
                banner.DismissButtonVisible = true;
                banner.DismissButtonClicked += (o, e) => dismissed = true;
                Application.DoEvents();
                // Clicking raises DismissButtonClicked and also removes the banner from the form,
                // leaving its Controls empty.
                Find<Button>(banner, "btnDismiss").PerformClick();
                Assert.True(dismissed);
                Assert.Empty(form.Controls);
            }
        }

        [Fact]
        public void BusyDialog_BlocksUntilTheConditionTurnsFalse()
        {
            Assert.Throws<ArgumentNullException>(() => BusyDialog.ShowUntil(null));

            var clock = Stopwatch.StartNew();
            // A condition that is false from the start returns without leaving a dialog open.
            BusyDialog.ShowUntil(() => false);
            Assert.Empty(Application.OpenForms.OfType<BusyDialog>());

            // The synchronous call blocks until the condition turns false, here after about one
            // second.
            BusyDialog.ShowUntil(() => clock.ElapsedMilliseconds < 1000, "Working");
            Assert.True(clock.ElapsedMilliseconds >= 1000);
            Assert.Empty(Application.OpenForms.OfType<BusyDialog>());

            var done = new ManualResetEvent(false);
            clock.Restart();
            // With async true the call returns at once. WaitOne(0) polls without blocking, and the
            // condition only turns false when done is set after the timing check.
            BusyDialog.ShowUntil(() => !done.WaitOne(0), async: true);
            Assert.True(clock.ElapsedMilliseconds < 1000);
            done.Set();
        }

        [Fact]
        public void HiddenForm_RunsItsOwnMessageLoop()
        {
            var form = new HiddenForm();
            // The form's handle is created on another thread, so InvokeRequired is true on the
            // test thread and Close must be marshalled through Invoke.
            form.ShowInSeperateThread();
            Assert.True(form.IsHandleCreated);
            Assert.True(form.InvokeRequired);
            form.Invoke(new MethodInvoker(form.Close));
        }

        [Fact]
        public void BaseEnhancedForm_EscapeDirtyTrackingAndQueuedInvokes()
        {
            using (var form = new EditForm())
            {
                var ran = new System.Collections.Generic.List<string>();
                // With no handle yet, both delegates are queued rather than run. After Show and
                // DoEvents the Invoke one runs before the BeginInvoke one.
                form.QueueBegin(() => ran.Add("begin"));
                form.Queue(() => ran.Add("invoke"));
                Assert.Empty(ran);
                form.Show();
                Application.DoEvents();
                Assert.Equal(new[] { "invoke", "begin" }, ran);

                // With CloseOnESCKey off, Escape is not handled.
                Assert.False(form.PressEscape());
                Assert.False(form.Dirty);
                form.Box.Text = "edited";
                Assert.True(form.Dirty);

                // On a dirty form with CloseOnESCKey on, Escape asks "Save Changes?", and Cancel
                // keeps the form open.
                form.CloseOnESCKey = true;
                using (var answer = Answer("Cancel"))
                {
                    Assert.True(form.PressEscape());
                    Assert.Equal("Save Changes?", ((Control[])answer.Tag)[0].Text);
                }
                Assert.True(form.Visible);

                // Closing a dirty form prompts too, and "Do Not Save Changes" lets it close.
                using (Answer("Do Not Save Changes"))
                    form.Close();
                Assert.False(form.Visible);
            }
        }

        [Fact]
        public void WebControls_TooltipsCursorsAndClicks()
        {
            using (var form = new Form())
            {
                var label = new WebLinkLabel { Text = "site" };
                var picture = new WebPictureBox();
                var question = new WebQuestionBox { ToolTip = "Explains" };
                form.Controls.AddRange(new Control[] { label, picture, question });
                form.Show();
                label.LinkURL = "http://localhost/a";
                Application.DoEvents();

                // The label shows a hand cursor and a tooltip holding its URL under a fixed title.
                var labelTip = TipOf(label);
                Assert.Equal(Cursors.Hand, label.Cursor);
                Assert.Equal("http://localhost/a", labelTip.GetToolTip(label));
                Assert.Equal("What is the Web Link?", labelTip.ToolTipTitle);

                Assert.Equal(Cursors.Help, picture.Cursor);
                // With no URL the picture box has an empty tooltip.
                Assert.Equal("", TipOf(picture).GetToolTip(picture));

                question.LinkURL = "http://localhost/q";
                Application.DoEvents();
                var questionTip = TipOf(question);
                // The tooltip joins the ToolTip text, a blank line, the link title and the URL
                // with CRLF.
                Assert.Equal("Explains\r\n\r\nWhat is the Web Link?\r\nhttp://localhost/q", questionTip.GetToolTip(question));
                Assert.Equal("What's This?", questionTip.ToolTipTitle);
                var enabledImage = question.Image;
                // Disabling swaps in a different image object.
                question.Enabled = false;
                Assert.NotSame(enabledImage, question.Image);

                using (var answer = Answer("OK"))
                {
                    // The path has an unknown extension, an ampersand and a 200-character run, and
                    // the test expects GoToURL to show the error box for it.
                    string url = "/nonexistent/page.unknownextension?lang=en&section=" + new string('x', 200);
                    Helpers.GoToURL(url);
                    var controls = (Control[])answer.Tag;
                    Assert.Equal("Unable to open default browser!", controls[0].Text);
                    // The whole text shows literally, '&' included, and the box is tall enough for it.
                    var text = controls.OfType<Label>().Single();
                    Assert.StartsWith("Visit '" + url + "' in your internet browser instead.\r\n\r\n", text.Text);
                    // UseMnemonic false stops '&' from being read as an access-key prefix.
                    Assert.False(text.UseMnemonic);
                    Assert.True(text.GetPreferredSize(new Size(text.Width, 0)).Height <= text.Height);
                    Assert.True(text.Bottom <= controls.OfType<FlowLayoutPanel>().Single().Top);
                }
            }
        }

        [Fact]
        public void Ellipsis_CompactsTextToTheControlWidth()
        {
            const string text = "A rather long line of text that cannot fit";
            using (var box = new EllipsisTextBox { Width = 120 })
            {
                // The client width is the limit each compacted string must fit.
                int width = box.ClientSize.Width;
                Func<string, int> measure = s => TextRenderer.MeasureText(s, box.Font).Width;

                string start = Ellipsis.Compact(text, box, EllipsisFormat.Start);
                string middle = Ellipsis.Compact(text, box, EllipsisFormat.Middle);
                string end = Ellipsis.Compact(text, box, EllipsisFormat.End);
                // Start keeps the tail, Middle keeps both ends and End keeps the head.
                Assert.StartsWith("...", start);
                Assert.EndsWith("fit", start);
                Assert.StartsWith("A rather", middle);
                Assert.EndsWith("fit", middle);
                Assert.Contains("...", middle);
                Assert.EndsWith("...", end);
                Assert.StartsWith("A rather", end);
                Assert.All(new[] { start, middle, end }, s => Assert.True(measure(s) <= width));
                // End is as long as it can be: putting back the next character of text before
                // "..." (text[end.Length - 3]) makes it too wide.
                Assert.True(measure(end.Insert(end.Length - 3, text.Substring(end.Length - 3, 1))) > width);
                // None, text that already fits and null all come back unchanged.
                Assert.Equal(text, Ellipsis.Compact(text, box, EllipsisFormat.None));
                Assert.Equal("short", Ellipsis.Compact("short", box, EllipsisFormat.End));
                Assert.Null(Ellipsis.Compact(null, box, EllipsisFormat.End));

                int changed = 0;
                box.AutoEllipsisChanged += (o, e) => changed++;
                box.Text = text;
                Assert.False(box.IsEllipsis);
                // Setting the mode raises AutoEllipsisChanged once. The base TextBox Text then
                // holds the compacted string while FullText keeps the original.
                box.AutoEllipsis = EllipsisFormat.End;
                Assert.Equal(1, changed);
                Assert.True(box.IsEllipsis);
                Assert.Equal(text, box.FullText);
                Assert.Equal(end, box.EllipsisText);
                Assert.Equal(end, ((TextBox)box).Text);

                // Typed text is kept when the box is resized.
                box.SelectAll();
                // Replacing the selection edits the displayed text, which must become the new
                // FullText and not be undone by the resize.
                box.SelectedText = "typed";
                box.Width = 200;
                Assert.Equal("typed", box.FullText);
                Assert.Equal("typed", ((TextBox)box).Text);
            }
            // Object initializers assign in order, so Width and AutoEllipsis are set before Text
            // is compacted.
            using (var link = new EllipsisLinkLabel { Width = 120, AutoEllipsis = EllipsisFormat.Start, Text = text })
                Assert.StartsWith("...", link.EllipsisText);
        }

        private enum Size3 { Small, Medium, Large }

        [Fact]
        public void Extensions_ComputeAndCallTheWindowsStandIn()
        {
            using (var form = new Form())
            {
                var panel = new Panel { Location = new Point(10, 20), Size = new Size(200, 100) };
                var inner = new TextBox();
                var combo = new ComboBox();
                var moved = new Button { Size = new Size(50, 30) };
                panel.Controls.Add(inner);
                form.Controls.AddRange(new Control[] { panel, combo, moved });

                // The button is centred on the panel's bounds in parent coordinates: x = 10 + (200
                // - 50) / 2 = 85 and y = 20 + (100 - 30) / 2 = 55.
                moved.LocationCenter(panel);
                Assert.Equal(new Point(85, 55), moved.Location);
                Assert.Same(panel, inner.FindParentControl<Panel>());
                Assert.Same(form, inner.FindParentControl<Form>());
                // Depth-first preorder starting with the root itself.
                Assert.Equal(new Control[] { form, panel, inner, combo, moved }, form.GetAllControls().ToArray());

                int changes = 0;
                // Two changes are expected: the text edit and the selection of index 0 made by
                // AddEnumValues.
                form.BindToChangedEvents((o, e) => changes++);
                inner.Text = "x";
                combo.AddEnumValues(typeof(Size3));
                Assert.Equal(new object[] { Size3.Small, Size3.Medium, Size3.Large }, combo.Items.Cast<object>());
                Assert.Equal(0, combo.SelectedIndex);
                Assert.Equal(2, changes);
                combo.SetWidthToFitItems();
                // The width is the widest item text, "Medium", plus the vertical scroll bar width.
                Assert.Equal(TextRenderer.MeasureText("Medium", combo.Font).Width + SystemInformation.VerticalScrollBarWidth, combo.Width);

                // The null entry is skipped. The width is 10 + 20 plus 2 pixels of background, the
                // height is the tallest (8), and pixel (10, 0), just past the first bitmap, is
                // red.
                var joined = Helpers.JoinBitmaps(Color.Red, new Bitmap(10, 8), null, new Bitmap(20, 5));
                Assert.Equal(new Size(32, 8), joined.Size);
                Assert.Equal(Color.Red.ToArgb(), joined.GetPixel(10, 0).ToArgb());
                // Passing no bitmaps throws.
                Assert.Throws<ArgumentException>(() => Helpers.JoinBitmaps(Color.Red));

                // From here the calls need a window handle, and the asserts pin the results these
                // native wrappers return in the test run.
                form.Show();
                form.SuspendDrawing();
                form.ResumeDrawing();
                form.DisableCloseButton();
                inner.SetCueWatermark("type here");
                inner.SetWatermark("type here");
                var bar = new ProgressBar();
                form.Controls.Add(bar);
                bar.SetState(FormExtensions.ProgressBarStateEnum.Error);
                // The Error state reads back as 0.
                Assert.Equal(0, (int)bar.GetState());
                Assert.False(form.SetTopMost());
                Assert.False(form.SetTopMostNoFocus());
                Assert.False(form.SetNonTopMostNoZIndexChange());
                Assert.True(form.ForceTaskbarButton());
                Assert.True(form.ForceTaskbarButtonRemoval());
                form.ShowWindowInTaskbar();
                form.HideWindowAndTaskbar();
                Assert.False(form.Flash());
                Assert.False(form.Handle.Flash());
                Assert.Equal(IntPtr.Zero, Helpers.FindAndRestoreWindow("No such window"));
                Assert.Null(Helpers.Clipboard.ProcessLockingClipboard());
                Assert.Equal("", Helpers.Clipboard.ProcessLockingClipboardWindowText());
                Assert.False(Helpers.IsWindowsXPOrLater);
                Assert.NotNull(Helpers.GetCurrentAssemblyIcon());

                inner.ForeColor = Color.Green;
                // The body text style leaves the explicit green, while the hyperlink part with
                // true replaces it with blue.
                inner.SetTextStyleFromVisualStyle(NativeMethods.VisualStyles.TEXTSTYLEPARTS.TEXT_BODYTEXT);
                Assert.Equal(Color.Green, inner.ForeColor);
                inner.SetTextStyleFromVisualStyle(NativeMethods.VisualStyles.TEXTSTYLEPARTS.TEXT_HYPERLINKTEXT, true);
                Assert.Equal(Color.Blue, inner.ForeColor);
                form.AdjustFontForXPVistaDefaults();
                // The font name becomes the message box font's name.
                Assert.Equal(SystemFonts.MessageBoxFont.Name, form.Font.Name);
            }
        }
    }
}

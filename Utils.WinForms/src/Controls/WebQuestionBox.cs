using System.Windows.Forms;
using Utils.WinForms.Properties;

namespace Utils.WinForms.Controls
{
	/// <summary>
	/// Presents a question-shaped icon that opens the given URL when the user clicks on it.
	/// </summary>
	/// <example>
	/// This icon is a sub-classed <code>WebPictureBox</code> configured to be
	/// a question mark-shaped icon.
	/// </example>
	public class WebQuestionBox : WebPictureBox
	{
		/// <summary>
		/// Organizes a presentation of a question mark icon and tooltip that acts as a link to webpage.
		/// </summary>
		public WebQuestionBox()
		{
			// Configure the output.
			this.MinimumSize = new System.Drawing.Size(16, 16);
			// Chooses the icon from the current Enabled state. The EnabledChanged handler below
			// keeps it matched afterwards.
			this.Image = this.Enabled ? Resources.help_16px : Resources.help_16px_disabled;
			// The box takes the icon's own size but never goes below 16 x 16.
			this.SizeMode = PictureBoxSizeMode.AutoSize;

			// When disabling the control, set the disabled icon.
			this.EnabledChanged += (o, e) =>
			{
				this.Image = this.Enabled ? Resources.help_16px : Resources.help_16px_disabled;
			};
		}
	}
}

using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Utils.WinForms.Controls
{
	/// <summary>
	/// <para>
	/// Subclass of TextBox that provides displaying an ellipsis if the text exceed the width 
	/// of the EllipsisTextBox.
	/// </para>
	/// </summary>
	public class EllipsisTextBox : TextBox
	{
		/// <summary>
		/// Tooltip member
		/// </summary>
		private ToolTip tooltip = new ToolTip();

		/// <summary>
		/// A longText is a '''Text''' property value
		/// </summary>
		private string longText;


		/// <summary>
		/// '''shortText''' is a ellipsis text (if exceed the width of the
		/// control). 
		/// It is shortText if IsEllipsis property is true.
		/// Otherwise, it is equal to longText
		/// </summary>
		private string shortText;

		/// <summary>
		/// AutoEllipsis text format on EllipsisTextBox
		/// </summary>
		private EllipsisFormat ellipsis;

		#region Internal

		/// <summary>
		/// Constructor. Initializes a new instance of the EllipsisTextBox.
		/// </summary>
		public EllipsisTextBox()
		{
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// <para>
		/// Gets or sets the current text in EllipsisTextBox.
		/// </para>
		/// </summary>
		public override string Text
		{
			// The full text is stored before compacting, so Compact always works from the
			// original. The tooltip shows the full text and the box shows the shortened one.
			set
			{
				this.longText = value;
				this.shortText = Ellipsis.Compact(this.longText, this, this.AutoEllipsis);
				this.tooltip.SetToolTip(this, this.longText);
				base.Text = this.shortText;
			}
		}

		/// <summary>
		/// <para> 
		/// Handle OS resize event and reset ellipsis's text if necessary.</para>
		/// </summary>
		/// <param name="e"></param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			// Passing FullText back through the setter shortens the original again for the new
			// width, not the already shortened text.
			this.Text = this.FullText;
		}

		/// <summary>
		/// <para>Text typed into the box becomes the full text.</para>
		/// </summary>
		/// <param name="e"></param>
		protected override void OnTextChanged(EventArgs e)
		{
			if (base.Text != this.shortText)
				this.longText = this.shortText = base.Text;
			base.OnTextChanged(e);
		}

		/// <summary>
		/// <para>Clean up any resources being used, the tooltip included.</para>
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.tooltip.Dispose();
			base.Dispose(disposing);
		}
		#endregion  // Properties

		#region Public

		/// <summary>
		/// <para>Full Text</para>
		/// </summary>
		[Browsable(false)]
		public virtual string FullText
		{
			get { return this.longText; }
		}

		/// <summary>
		/// <para>Text </para>
		/// </summary>
		[Browsable(false)]
		public virtual string EllipsisText
		{
			get { return this.shortText; }
		}


		/// <summary>
		/// If true text exceeds the width of the control and 
		/// ellipsis will be displayed
		/// </summary>
		[Browsable(false)]
		public virtual bool IsEllipsis
		{
			// Compares string values. It is true only when Compact returned something different
			// from the full text.
			get { return this.longText != this.shortText; }
		}

		/// <summary>
		/// <para>Define ellipsis format and alignment when text exceeds the width of the control</para>
		/// </summary>
		[Category("Behavior"), Description("Define ellipsis format and alignment when text exceeds the width of the control")]
		public EllipsisFormat AutoEllipsis
		{
			get { return this.ellipsis; }
			set
			{
				// Skips the re-compaction and the event when the format is unchanged.
				if (this.ellipsis != value)
				{
					this.ellipsis = value;
					// Text is re-compacted before the event is raised, so handlers already see the
					// new EllipsisText.
					this.Text = this.FullText;
					this.OnAutoEllipsisChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// <para>Event raised when the value of AutoEllipsis property is changed on Control</para>
		/// </summary>
		[Category("Property Changed"), Description("Event raised when the value of AutoEllipsis property is changed on Control")]
		public event EventHandler AutoEllipsisChanged;

		/// <summary>
		/// <para>Raises the AutoEllipsisChanged event.</para>
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data.</param>
		protected void OnAutoEllipsisChanged(EventArgs e)
		{
			// With no subscribers the event is null and nothing is raised.
			if (AutoEllipsisChanged != null)
				AutoEllipsisChanged(this, e);
		}
		#endregion
	}
}

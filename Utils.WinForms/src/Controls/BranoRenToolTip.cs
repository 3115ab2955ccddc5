using System.ComponentModel;
using System.Windows.Forms;

namespace Utils.WinForms.Controls
{
	/// <summary>
	/// Adds default-styled tooltips to the BranoRen suite of applications.
	/// </summary>
	public class BranoRenToolTip : ToolTip
	{
		private IContainer components;

		/// <summary>
		/// Creates a new BranoRen-style tooltip
		/// </summary>
		public BranoRenToolTip()
		{
			InitializeTooltip();
		}

		/// <summary>
		/// Creates a new BranoRen-style tooltip in the indicated container.
		/// </summary>
		/// <param name="cont"></param>
		public BranoRenToolTip(IContainer cont)
			: base(cont)
		{
			InitializeTooltip();
		}

		/// <summary>
		/// Shared by both constructors, so a tooltip gets the same icon, title and timings whether
		/// or not it is created in a container.
		/// </summary>
		private void InitializeTooltip()
		{
			this.ToolTipIcon = ToolTipIcon.Info;
			this.ToolTipTitle = "What's This?";

			// Delays are in milliseconds. A tip stays up for 30 seconds, appears after half a
			// second, and reappears 100 ms after moving to another control.
			this.AutoPopDelay = 30 * 1000;
			this.InitialDelay = 500;
			this.ReshowDelay = 100;
		}

		/// <summary>
		/// Runs cleanup process after the control is disposed.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.components = new System.ComponentModel.Container();
		}
	}
}

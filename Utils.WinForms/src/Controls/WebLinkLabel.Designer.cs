namespace Utils.WinForms.Controls
{
	partial class WebLinkLabel
	{
		private BranoRenToolTip dalraLixToolTip1;
		private System.ComponentModel.IContainer components;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dalraLixToolTip1 = new Utils.WinForms.Controls.BranoRenToolTip(this.components);
		}
	}
}

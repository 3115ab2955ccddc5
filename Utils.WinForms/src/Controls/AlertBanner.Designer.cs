namespace Utils.WinForms.Controls
{
	partial class AlertBanner
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.Label lblText;
		private WebLinkLabel lnkMoreInfo;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Button btnDismiss;

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlertBanner));
			this.lblText = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.btnDismiss = new System.Windows.Forms.Button();
			this.lnkMoreInfo = new Utils.WinForms.Controls.WebLinkLabel();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.flowLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblText
			// 
			this.lblText.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lblText.AutoEllipsis = true;
			this.lblText.AutoSize = true;
			this.lblText.BackColor = System.Drawing.Color.Transparent;
			this.lblText.Location = new System.Drawing.Point(25, 9);
			this.lblText.MinimumSize = new System.Drawing.Size(0, 10);
			this.lblText.Name = "lblText";
			this.lblText.Size = new System.Drawing.Size(21, 15);
			this.lblText.TabIndex = 1;
			this.lblText.Text = "{0}";
			this.lblText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.pictureBox1.Image = global::Utils.WinForms.Properties.Resources.error_16px;
			this.pictureBox1.Location = new System.Drawing.Point(3, 9);
			this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.pictureBox1);
			this.flowLayoutPanel1.Controls.Add(this.lblText);
			this.flowLayoutPanel1.Controls.Add(this.lnkMoreInfo);
			this.flowLayoutPanel1.Controls.Add(this.btnDismiss);
			this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(950, 32);
			this.flowLayoutPanel1.TabIndex = 3;
			this.flowLayoutPanel1.WrapContents = false;
			// 
			// btnDismiss
			// 
			this.btnDismiss.AutoSize = true;
			this.btnDismiss.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.btnDismiss.Location = new System.Drawing.Point(137, 3);
			this.btnDismiss.Margin = new System.Windows.Forms.Padding(0, 3, 3, 6);
			this.btnDismiss.Name = "btnDismiss";
			this.btnDismiss.Size = new System.Drawing.Size(57, 25);
			this.btnDismiss.TabIndex = 3;
			this.btnDismiss.Text = "Dismiss";
			this.btnDismiss.UseVisualStyleBackColor = true;
			// 
			// lnkMoreInfo
			// 
			this.lnkMoreInfo.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lnkMoreInfo.AutoSize = true;
			this.lnkMoreInfo.Cursor = System.Windows.Forms.Cursors.Help;
			this.lnkMoreInfo.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.lnkMoreInfo.ForeColor = System.Drawing.Color.FromArgb(0, 102, 204);
			this.lnkMoreInfo.Image = ((System.Drawing.Image)(resources.GetObject("lnkMoreInfo.Image")));
			this.lnkMoreInfo.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lnkMoreInfo.LinkURL = null;
			this.lnkMoreInfo.Location = new System.Drawing.Point(52, 9);
			this.lnkMoreInfo.MinimumSize = new System.Drawing.Size(16, 16);
			this.lnkMoreInfo.Name = "lnkMoreInfo";
			this.lnkMoreInfo.Padding = new System.Windows.Forms.Padding(18, 0, 5, 0);
			this.lnkMoreInfo.Size = new System.Drawing.Size(82, 16);
			this.lnkMoreInfo.TabIndex = 2;
			this.lnkMoreInfo.TabStop = true;
			this.lnkMoreInfo.Text = "More Info";
			this.lnkMoreInfo.ToolTip = null;
			// 
			// AlertBanner
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.FromArgb(252, 248, 232);
			this.Controls.Add(this.flowLayoutPanel1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F);
			this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			this.Name = "AlertBanner";
			this.Size = new System.Drawing.Size(950, 32);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.flowLayoutPanel1.ResumeLayout(false);
			this.flowLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}

using System.Windows.Forms;
namespace C1.Win.FlexGrid
{
	partial class FilterEditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Panel _panel;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			var resources = new System.ComponentModel.ComponentResourceManager(typeof(FilterEditorForm));
			this._panel = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			//
			// panel
			//
			this._panel.Dock = DockStyle.Fill;
			//
			// FilterEditorForm
			//
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.Controls.Add(this._panel);
			this.ClientSize = new System.Drawing.Size(150, 300);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MaximumSize = new System.Drawing.Size(550, 550);
			this.Name = "FilterEditorForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}

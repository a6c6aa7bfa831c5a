namespace Ixsalix
{
    partial class GraphicalPanel
    {
        private System.ComponentModel.IContainer components = null;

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
            this.SuspendLayout();
            // 
            // GraphicalPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(100, 100);
            this.DoubleBuffered = true;
            this.Name = "GraphicalPanel";
            this.Size = new System.Drawing.Size(435, 343);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.GraphicalPanel_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.GraphicalPanel_MouseMove);
            this.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.GraphicalPanel_MouseDoubleClick);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.GraphicalPanel_Scroll);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.GraphicalPanel_KeyUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.GraphicalPanel_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.GraphicalPanel_MouseUp);
            this.SizeChanged += new System.EventHandler(this.GraphicalPanel_SizeChanged);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.GraphicalPanel_KeyDown);
            this.ResumeLayout(false);
        }
    }
}

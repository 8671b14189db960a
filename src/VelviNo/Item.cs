/*
 * Builds a tile control from a text label and an icon panel laid out by designer code, then
 * repaints the icon panel whenever the tile is resized. The constructor creates the child controls
 * before it subscribes to Resize, so the handler never sees a null panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VelviNo
{
    /// <summary>
    /// Fixed 148x140 tile: the 70x70 icon area sits centred at x=39, (148-70)/2, above a 140-wide
    /// title label with 4-pixel side margins, all scaled by DPI from 96.
    /// </summary>
    public class Item : UserControl
    {
        public Label TextLayer;
        public Panel IconLayer;
        private System.ComponentModel.IContainer components = null;

        public Item()
        {
            // Runs before the Resize subscription, so the size set in here triggers no repaint.
            InitializeComponent();
            InitializeControls();
            InitializeControlEvents();
        }

        private void InitializeControls()
        {
        }
        private void InitializeControlEvents()
        {
            this.Resize += new EventHandler(Item_Resize);
        }

        private void Item_Resize(object sender, EventArgs e)
        {
            // Repaints the icon area immediately after a resize.
            this.IconLayer.Refresh();
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
	        // Only an explicit Dispose call releases components; the finalizer path goes straight
	        // to the base.
	        if( disposing ) {
		        if(components != null) {
			        components.Dispose();
		        }
	        }
	        base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.TextLayer = new System.Windows.Forms.Label();
            this.IconLayer = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // TextLayer
            // 
            this.TextLayer.BackColor = System.Drawing.Color.Blue;
            this.TextLayer.ForeColor = System.Drawing.Color.White;
            this.TextLayer.Location = new System.Drawing.Point(4, 78);
            this.TextLayer.Name = "TextLayer";
            this.TextLayer.Size = new System.Drawing.Size(140, 60);
            this.TextLayer.Text = "This is the Application Title Text";
            this.TextLayer.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // IconLayer
            // 
            this.IconLayer.BackColor = System.Drawing.Color.Lime;
            this.IconLayer.Location = new System.Drawing.Point(39, 2);
            this.IconLayer.Name = "IconLayer";
            this.IconLayer.Size = new System.Drawing.Size(70, 70);
            // 
            // Item
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.TextLayer);
            this.Controls.Add(this.IconLayer);
            this.Name = "Item";
            this.Size = new System.Drawing.Size(148, 140);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}

/*
 * A side panel with a header bar, holding a title label and a close picture, above a body panel
 * that callers fill through pnlBody. Hovering the close picture switches its background to
 * ActiveCaption, and leaving restores the header's GradientActiveCaption. Clicking it collapses
 * the WPF WindowsFormsHost stored in Tag.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows;

namespace Torsalin.Gis.MapX.Controls
{
    public class ctSidePanel : UserControl
    {
        #region Элементы управления

        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.Panel pnlBody;
        protected System.Windows.Forms.Panel pnlHead;
        protected System.Windows.Forms.Label lblTitle;
        public System.Windows.Forms.PictureBox pctClose;

        #endregion

        #region Свойства

        /// <summary>
        /// Reads and writes the header label text directly.
        /// </summary>
        public string HeadText
        {
            get
            {
                return lblTitle.Text;
            }
            set
            {
                lblTitle.Text = value;
            }
        }

        #endregion Свойства

        public ctSidePanel()
        {
            InitializeComponent();

            pctClose.MouseEnter += new EventHandler(pctClose_MouseEnter);
            pctClose.MouseLeave += new EventHandler(pctClose_MouseLeave);
        }

        void pctClose_MouseLeave(object sender, EventArgs e)
        {
            pctClose.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
        }

        void pctClose_MouseEnter(object sender, EventArgs e)
        {
            pctClose.BackColor = System.Drawing.SystemColors.ActiveCaption;
        }

        /// <summary>
        /// Tag must hold the WindowsFormsHost that contains this panel; the host is collapsed, not
        /// disposed.
        /// </summary>
        private void pctClose_Click(object sender, EventArgs e)
        {
            (Tag as System.Windows.Forms.Integration.WindowsFormsHost).Visibility = Visibility.Collapsed;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Инициализация компонентов

        /// <summary>
        /// The header is 17 pixels high and the body starts at y 17. Both stretch with the control,
        /// and the 17 by 17 close picture stays pinned to the top-right corner.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBody = new System.Windows.Forms.Panel();
            this.pnlHead = new System.Windows.Forms.Panel();
            this.pctClose = new System.Windows.Forms.PictureBox();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctClose)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBody.Location = new System.Drawing.Point(0, 17);
            this.pnlBody.Margin = new System.Windows.Forms.Padding(0);
            this.pnlBody.Name = "pnlBody";
            this.pnlBody.Size = new System.Drawing.Size(200, 527);
            this.pnlBody.TabIndex = 0;
            // 
            // pnlHead
            // 
            this.pnlHead.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlHead.BackColor = System.Drawing.SystemColors.GradientActiveCaption;
            this.pnlHead.Controls.Add(this.pctClose);
            this.pnlHead.Controls.Add(this.lblTitle);
            this.pnlHead.Location = new System.Drawing.Point(0, 0);
            this.pnlHead.Margin = new System.Windows.Forms.Padding(0);
            this.pnlHead.Name = "pnlHead";
            this.pnlHead.Size = new System.Drawing.Size(200, 17);
            this.pnlHead.TabIndex = 1;
            // 
            // pctClose
            // 
            this.pctClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pctClose.Image = global::Torsalin.Gis.MapX.Properties.Resources.delete2;
            this.pctClose.Location = new System.Drawing.Point(183, 0);
            this.pctClose.Margin = new System.Windows.Forms.Padding(0);
            this.pctClose.Name = "pctClose";
            this.pctClose.Size = new System.Drawing.Size(17, 17);
            this.pctClose.TabIndex = 2;
            this.pctClose.TabStop = false;
            this.pctClose.Click += new System.EventHandler(this.pctClose_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Location = new System.Drawing.Point(5, 1);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(35, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "label1";
            // 
            // ctSidePanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlHead);
            this.Controls.Add(this.pnlBody);
            this.Name = "ctSidePanel";
            this.Size = new System.Drawing.Size(200, 544);
            this.pnlHead.ResumeLayout(false);
            this.pnlHead.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctClose)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}

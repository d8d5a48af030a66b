namespace Torsalin.Gis.MapX.Controls
{
    partial class ctUserLayer
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeLayers = new System.Windows.Forms.TreeView();
            this.pnlBody.SuspendLayout();
            this.pnlHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctClose)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBody
            // 
            this.pnlBody.Controls.Add(this.treeLayers);
            this.pnlBody.Size = new System.Drawing.Size(187, 444);
            // 
            // pnlHead
            // 
            this.pnlHead.Size = new System.Drawing.Size(187, 17);
            // 
            // pctClose
            // 
            this.pctClose.Location = new System.Drawing.Point(170, 0);
            // 
            // treeLayers
            // 
            this.treeLayers.CheckBoxes = true;
            this.treeLayers.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeLayers.HideSelection = false;
            this.treeLayers.ItemHeight = 18;
            this.treeLayers.Location = new System.Drawing.Point(0, 0);
            this.treeLayers.Name = "treeLayers";
            this.treeLayers.Size = new System.Drawing.Size(187, 444);
            this.treeLayers.TabIndex = 0;
            // 
            // ctUserLayer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Name = "ctUserLayer";
            this.Size = new System.Drawing.Size(187, 461);
            this.Load += new System.EventHandler(this.ctUserLayer_Load);
            this.pnlBody.ResumeLayout(false);
            this.pnlHead.ResumeLayout(false);
            this.pnlHead.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pctClose)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.TreeView treeLayers;


    }
}

namespace Torsalin.Gis.MapX.Controls
{
    partial class ctStyleSelector
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.treeMOlist = new System.Windows.Forms.TreeView();
            this.gpbMobObj = new System.Windows.Forms.GroupBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.сохранитьСтильВФайлToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pnlText = new System.Windows.Forms.Panel();
            this.pnlSymbol = new System.Windows.Forms.Panel();
            this.gpbTrack = new System.Windows.Forms.GroupBox();
            this.pnlPoint = new System.Windows.Forms.Panel();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.gpbArea = new System.Windows.Forms.GroupBox();
            this.pnlFlyAreaText = new System.Windows.Forms.Panel();
            this.pnlFlyArea = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gpbIsdm = new System.Windows.Forms.GroupBox();
            this.pnlISDMText = new System.Windows.Forms.Panel();
            this.pnlISDM = new System.Windows.Forms.Panel();
            this.gpbFlightTask = new System.Windows.Forms.GroupBox();
            this.pnlFlightPlanText = new System.Windows.Forms.Panel();
            this.pnlFlightPlanPoint = new System.Windows.Forms.Panel();
            this.pnlFlightPlanLine = new System.Windows.Forms.Panel();
            this.ctrSplitCont = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.gpbMobObj.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.gpbTrack.SuspendLayout();
            this.gpbArea.SuspendLayout();
            this.panel1.SuspendLayout();
            this.gpbIsdm.SuspendLayout();
            this.gpbFlightTask.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ctrSplitCont)).BeginInit();
            this.ctrSplitCont.Panel1.SuspendLayout();
            this.ctrSplitCont.Panel2.SuspendLayout();
            this.ctrSplitCont.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeMOlist
            // 
            this.treeMOlist.CheckBoxes = true;
            this.treeMOlist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeMOlist.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.treeMOlist.FullRowSelect = true;
            this.treeMOlist.HideSelection = false;
            this.treeMOlist.Location = new System.Drawing.Point(0, 26);
            this.treeMOlist.Name = "treeMOlist";
            this.treeMOlist.ShowNodeToolTips = true;
            this.treeMOlist.Size = new System.Drawing.Size(140, 444);
            this.treeMOlist.TabIndex = 0;
            this.treeMOlist.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeMOlist_AfterCheck);
            this.treeMOlist.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeMOlist_AfterSelect);
            // 
            // gpbMobObj
            // 
            this.gpbMobObj.ContextMenuStrip = this.contextMenuStrip1;
            this.gpbMobObj.Controls.Add(this.pnlText);
            this.gpbMobObj.Controls.Add(this.pnlSymbol);
            this.gpbMobObj.Location = new System.Drawing.Point(6, 3);
            this.gpbMobObj.Name = "gpbMobObj";
            this.gpbMobObj.Size = new System.Drawing.Size(189, 111);
            this.gpbMobObj.TabIndex = 1;
            this.gpbMobObj.TabStop = false;
            this.gpbMobObj.Tag = "mobobj";
            this.gpbMobObj.Text = "Подвижный объект";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.сохранитьСтильВФайлToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(208, 26);
            // 
            // сохранитьСтильВФайлToolStripMenuItem
            // 
            this.сохранитьСтильВФайлToolStripMenuItem.Name = "сохранитьСтильВФайлToolStripMenuItem";
            this.сохранитьСтильВФайлToolStripMenuItem.Size = new System.Drawing.Size(207, 22);
            this.сохранитьСтильВФайлToolStripMenuItem.Text = "Сохранить стиль в файл";
            this.сохранитьСтильВФайлToolStripMenuItem.Click += new System.EventHandler(this.сохранитьСтильВФайлToolStripMenuItem_Click);
            // 
            // pnlText
            // 
            this.pnlText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlText.Location = new System.Drawing.Point(97, 19);
            this.pnlText.Name = "pnlText";
            this.pnlText.Size = new System.Drawing.Size(85, 85);
            this.pnlText.TabIndex = 9;
            this.pnlText.Click += new System.EventHandler(this.pnlText_Click);
            this.pnlText.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlText_Paint);
            // 
            // pnlSymbol
            // 
            this.pnlSymbol.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlSymbol.Location = new System.Drawing.Point(6, 19);
            this.pnlSymbol.Name = "pnlSymbol";
            this.pnlSymbol.Size = new System.Drawing.Size(85, 85);
            this.pnlSymbol.TabIndex = 9;
            this.pnlSymbol.Click += new System.EventHandler(this.pnlSymbol_Click);
            this.pnlSymbol.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlSymbol_Paint);
            // 
            // gpbTrack
            // 
            this.gpbTrack.ContextMenuStrip = this.contextMenuStrip1;
            this.gpbTrack.Controls.Add(this.pnlPoint);
            this.gpbTrack.Controls.Add(this.pnlLine);
            this.gpbTrack.Location = new System.Drawing.Point(203, 3);
            this.gpbTrack.Name = "gpbTrack";
            this.gpbTrack.Size = new System.Drawing.Size(189, 111);
            this.gpbTrack.TabIndex = 2;
            this.gpbTrack.TabStop = false;
            this.gpbTrack.Tag = "track";
            this.gpbTrack.Text = "Трек";
            // 
            // pnlPoint
            // 
            this.pnlPoint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlPoint.Location = new System.Drawing.Point(97, 19);
            this.pnlPoint.Name = "pnlPoint";
            this.pnlPoint.Size = new System.Drawing.Size(85, 85);
            this.pnlPoint.TabIndex = 9;
            this.pnlPoint.Click += new System.EventHandler(this.pnlPoint_Click);
            this.pnlPoint.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlPoint_Paint);
            // 
            // pnlLine
            // 
            this.pnlLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlLine.Location = new System.Drawing.Point(6, 19);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(85, 85);
            this.pnlLine.TabIndex = 9;
            this.pnlLine.Click += new System.EventHandler(this.pnlLine_Click);
            this.pnlLine.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlLine_Paint);
            // 
            // gpbArea
            // 
            this.gpbArea.ContextMenuStrip = this.contextMenuStrip1;
            this.gpbArea.Controls.Add(this.pnlFlyAreaText);
            this.gpbArea.Controls.Add(this.pnlFlyArea);
            this.gpbArea.Location = new System.Drawing.Point(6, 120);
            this.gpbArea.Name = "gpbArea";
            this.gpbArea.Size = new System.Drawing.Size(189, 111);
            this.gpbArea.TabIndex = 3;
            this.gpbArea.TabStop = false;
            this.gpbArea.Tag = "area";
            this.gpbArea.Text = "Облет";
            // 
            // pnlFlyAreaText
            // 
            this.pnlFlyAreaText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFlyAreaText.Location = new System.Drawing.Point(97, 19);
            this.pnlFlyAreaText.Name = "pnlFlyAreaText";
            this.pnlFlyAreaText.Size = new System.Drawing.Size(85, 85);
            this.pnlFlyAreaText.TabIndex = 10;
            this.pnlFlyAreaText.Click += new System.EventHandler(this.pnlFlyAreaText_Click);
            this.pnlFlyAreaText.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFlyAreaText_Paint);
            // 
            // pnlFlyArea
            // 
            this.pnlFlyArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFlyArea.Location = new System.Drawing.Point(6, 19);
            this.pnlFlyArea.Name = "pnlFlyArea";
            this.pnlFlyArea.Size = new System.Drawing.Size(85, 85);
            this.pnlFlyArea.TabIndex = 9;
            this.pnlFlyArea.Click += new System.EventHandler(this.pnlFlyArea_Click);
            this.pnlFlyArea.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFlyArea_Paint);
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.gpbIsdm);
            this.panel1.Controls.Add(this.gpbFlightTask);
            this.panel1.Controls.Add(this.gpbMobObj);
            this.panel1.Controls.Add(this.gpbArea);
            this.panel1.Controls.Add(this.gpbTrack);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(400, 470);
            this.panel1.TabIndex = 4;
            // 
            // gpbIsdm
            // 
            this.gpbIsdm.ContextMenuStrip = this.contextMenuStrip1;
            this.gpbIsdm.Controls.Add(this.pnlISDMText);
            this.gpbIsdm.Controls.Add(this.pnlISDM);
            this.gpbIsdm.Location = new System.Drawing.Point(203, 120);
            this.gpbIsdm.Name = "gpbIsdm";
            this.gpbIsdm.Size = new System.Drawing.Size(189, 111);
            this.gpbIsdm.TabIndex = 5;
            this.gpbIsdm.TabStop = false;
            this.gpbIsdm.Tag = "isdm";
            this.gpbIsdm.Text = "Пожары ИСДМ";
            // 
            // pnlISDMText
            // 
            this.pnlISDMText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlISDMText.Location = new System.Drawing.Point(97, 19);
            this.pnlISDMText.Name = "pnlISDMText";
            this.pnlISDMText.Size = new System.Drawing.Size(85, 85);
            this.pnlISDMText.TabIndex = 10;
            this.pnlISDMText.Click += new System.EventHandler(this.pnlISMDText_Click);
            this.pnlISDMText.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlISMDText_Paint);
            // 
            // pnlISDM
            // 
            this.pnlISDM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlISDM.Location = new System.Drawing.Point(6, 19);
            this.pnlISDM.Name = "pnlISDM";
            this.pnlISDM.Size = new System.Drawing.Size(85, 85);
            this.pnlISDM.TabIndex = 9;
            this.pnlISDM.Click += new System.EventHandler(this.pnlISMD_Click);
            this.pnlISDM.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlISMD_Paint);
            // 
            // gpbFlightTask
            // 
            this.gpbFlightTask.ContextMenuStrip = this.contextMenuStrip1;
            this.gpbFlightTask.Controls.Add(this.pnlFlightPlanText);
            this.gpbFlightTask.Controls.Add(this.pnlFlightPlanPoint);
            this.gpbFlightTask.Controls.Add(this.pnlFlightPlanLine);
            this.gpbFlightTask.Location = new System.Drawing.Point(6, 237);
            this.gpbFlightTask.Name = "gpbFlightTask";
            this.gpbFlightTask.Size = new System.Drawing.Size(280, 111);
            this.gpbFlightTask.TabIndex = 4;
            this.gpbFlightTask.TabStop = false;
            this.gpbFlightTask.Tag = "flightplan";
            this.gpbFlightTask.Text = "Маршрут";
            // 
            // pnlFlightPlanText
            // 
            this.pnlFlightPlanText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFlightPlanText.Location = new System.Drawing.Point(188, 19);
            this.pnlFlightPlanText.Name = "pnlFlightPlanText";
            this.pnlFlightPlanText.Size = new System.Drawing.Size(85, 85);
            this.pnlFlightPlanText.TabIndex = 11;
            this.pnlFlightPlanText.Click += new System.EventHandler(this.pnlFlightPlanText_Click);
            this.pnlFlightPlanText.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFlightPlanText_Paint);
            // 
            // pnlFlightPlanPoint
            // 
            this.pnlFlightPlanPoint.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFlightPlanPoint.Location = new System.Drawing.Point(97, 19);
            this.pnlFlightPlanPoint.Name = "pnlFlightPlanPoint";
            this.pnlFlightPlanPoint.Size = new System.Drawing.Size(85, 85);
            this.pnlFlightPlanPoint.TabIndex = 10;
            this.pnlFlightPlanPoint.Click += new System.EventHandler(this.pnlFlightPlanPoint_Click);
            this.pnlFlightPlanPoint.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFlightPlanPoint_Paint);
            // 
            // pnlFlightPlanLine
            // 
            this.pnlFlightPlanLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFlightPlanLine.Location = new System.Drawing.Point(6, 19);
            this.pnlFlightPlanLine.Name = "pnlFlightPlanLine";
            this.pnlFlightPlanLine.Size = new System.Drawing.Size(85, 85);
            this.pnlFlightPlanLine.TabIndex = 9;
            this.pnlFlightPlanLine.Click += new System.EventHandler(this.pnlFlightPlanLine_Click);
            this.pnlFlightPlanLine.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlFlightPlanLine_Paint);
            // 
            // ctrSplitCont
            // 
            this.ctrSplitCont.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrSplitCont.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.ctrSplitCont.Location = new System.Drawing.Point(0, 0);
            this.ctrSplitCont.Name = "ctrSplitCont";
            // 
            // ctrSplitCont.Panel1
            // 
            this.ctrSplitCont.Panel1.Controls.Add(this.treeMOlist);
            this.ctrSplitCont.Panel1.Controls.Add(this.label1);
            // 
            // ctrSplitCont.Panel2
            // 
            this.ctrSplitCont.Panel2.Controls.Add(this.panel1);
            this.ctrSplitCont.Size = new System.Drawing.Size(544, 470);
            this.ctrSplitCont.SplitterDistance = 140;
            this.ctrSplitCont.TabIndex = 10;
            // 
            // label1
            // 
            this.label1.AutoEllipsis = true;
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(223, 26);
            this.label1.TabIndex = 1;
            this.label1.Text = "Поставьте галочку, чтобы добавить\r\nабонента в группу для автоцентрирования";
            // 
            // ctStyleSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ctrSplitCont);
            this.Name = "ctStyleSelector";
            this.Size = new System.Drawing.Size(544, 470);
            this.Load += new System.EventHandler(this.ctStyleSelector_Load);
            this.gpbMobObj.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.gpbTrack.ResumeLayout(false);
            this.gpbArea.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.gpbIsdm.ResumeLayout(false);
            this.gpbFlightTask.ResumeLayout(false);
            this.ctrSplitCont.Panel1.ResumeLayout(false);
            this.ctrSplitCont.Panel1.PerformLayout();
            this.ctrSplitCont.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ctrSplitCont)).EndInit();
            this.ctrSplitCont.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TreeView treeMOlist;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlText;
        private System.Windows.Forms.Panel pnlSymbol;
        private System.Windows.Forms.Panel pnlPoint;
        private System.Windows.Forms.Panel pnlLine;
        private System.Windows.Forms.Panel pnlFlyArea;
        private System.Windows.Forms.Panel pnlFlyAreaText;
        private System.Windows.Forms.Panel pnlFlightPlanText;
        private System.Windows.Forms.Panel pnlFlightPlanPoint;
        private System.Windows.Forms.Panel pnlFlightPlanLine;
        private System.Windows.Forms.Panel pnlISDM;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem сохранитьСтильВФайлToolStripMenuItem;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.SplitContainer ctrSplitCont;
        public System.Windows.Forms.GroupBox gpbMobObj;
        public System.Windows.Forms.GroupBox gpbTrack;
        public System.Windows.Forms.GroupBox gpbArea;
        public System.Windows.Forms.GroupBox gpbFlightTask;
        public System.Windows.Forms.GroupBox gpbIsdm;
        private System.Windows.Forms.Panel pnlISDMText;
    }
}

using System;
using System.Windows.Forms;

namespace Torsalin.Gis.MapX.Controls
{
    /// <summary>
    /// Флажок на панели инструментов
    /// </summary>
    public class ToolStripCheckBox : ToolStripControlHost
    {
        public ToolStripCheckBox() : base(new CheckBox())
        {
            CheckBoxControl.CheckedChanged += (s, e) => OnCheckedChanged(e);
        }

        public CheckBox CheckBoxControl
        {
            get { return (CheckBox)Control; }
        }

        public bool Checked
        {
            get { return CheckBoxControl.Checked; }
            set { CheckBoxControl.Checked = value; }
        }

        public event EventHandler CheckedChanged;

        protected virtual void OnCheckedChanged(EventArgs e)
        {
            if (CheckedChanged != null) CheckedChanged(this, e);
        }
    }

    /// <summary>
    /// Кнопка с выпадающим меню, которая может быть нажатой (выбранный инструмент)
    /// </summary>
    public class MyToolStripDropDownButton : ToolStripDropDownButton
    {
        private bool _checked;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                _checked = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_checked)
                ControlPaint.DrawBorder3D(e.Graphics, new System.Drawing.Rectangle(System.Drawing.Point.Empty, Size), Border3DStyle.SunkenOuter);
        }
    }

    /// <summary>
    /// Кнопка, которая повторяет нажатие, пока её держат
    /// </summary>
    public class ToolStripRepeatButton : ToolStripButton
    {
        private readonly Timer _timer = new Timer { Interval = 300 };

        public ToolStripRepeatButton()
        {
            _timer.Tick += (s, e) => PerformClick();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left) _timer.Start();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _timer.Stop();
            base.OnMouseUp(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _timer.Stop();
            base.OnMouseLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) _timer.Dispose();
            base.Dispose(disposing);
        }
    }
}

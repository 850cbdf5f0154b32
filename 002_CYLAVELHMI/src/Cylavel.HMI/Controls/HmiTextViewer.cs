using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cylavel.HMI.Controls
{
    /// <summary>
    /// A read-only text in a rounded box; the text scrolls by dragging or with the wheel.
    /// </summary>
    public class HmiTextViewer : HmiRoundPanel
    {
        private int _scroll;
        private int _dragY = -1;
        private int _textHeight;

        public HmiTextViewer()
        {
            ScrollBarColor = Color.Gray;
        }

        public Color ScrollBarColor { get; set; }

        protected override void OnTextChanged(EventArgs e) { Invalidate(); base.OnTextChanged(e); }

        protected override void OnMouseDown(MouseEventArgs e) { _dragY = e.Y; base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { _dragY = -1; base.OnMouseUp(e); }
        protected override void OnMouseWheel(MouseEventArgs e) { scrollTo(_scroll - e.Delta / 4); base.OnMouseWheel(e); }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_dragY >= 0)
            {
                scrollTo(_scroll + _dragY - e.Y);
                _dragY = e.Y;
            }
            base.OnMouseMove(e);
        }

        private void scrollTo(int y)
        {
            _scroll = Math.Max(0, Math.Min(y, _textHeight - textArea().Height));
            Invalidate();
        }

        private Rectangle textArea()
        {
            return Rectangle.Inflate(ClientRectangle, -Math.Max(6, Radius / 2), -6);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = textArea();
            _textHeight = (int)Math.Ceiling(e.Graphics.MeasureString(Text, Font, r.Width).Height);
            _scroll = Math.Max(0, Math.Min(_scroll, _textHeight - r.Height));
            e.Graphics.SetClip(r);
            using (SolidBrush brush = new SolidBrush(ForeColor))
            {
                e.Graphics.DrawString(Text, Font, brush, new RectangleF(r.X, r.Y - _scroll, r.Width, _textHeight));
            }
            e.Graphics.ResetClip();
            if (_textHeight > r.Height)
            {
                int h = Math.Max(10, r.Height * r.Height / _textHeight);
                int y = r.Y + (r.Height - h) * _scroll / Math.Max(1, _textHeight - r.Height);
                using (SolidBrush bar = new SolidBrush(ScrollBarColor))
                {
                    e.Graphics.FillRectangle(bar, r.Right + 1, y, 3, h);
                }
            }
        }
    }
}

// Stand-in for mirabyte.Mobile.TouchControls2.TouchListBox (mirabyte Touch Controls for .NET CF): a list that
// owner-draws its items one under the other, scrolls by drag or wheel, keeps SelectedIndex (in view) and reports
// selection changes and item clicks. Written from the HMI's calls; no animation, no cache.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace mirabyte.Mobile.TouchControls2
{
    public enum AnimationDirection { None }
    public enum AnimationType { None }

    public class ItemEventArgs : EventArgs
    {
        public ItemEventArgs(TouchListItem item) { Item = item; }
        public TouchListItem Item { get; private set; }
    }

    public class TouchListBox : Control
    {
        public delegate void SelectedIndexChanged(object sender, int oldIndex, int newIndex);
        public delegate void OnItemClick(object sender, ItemEventArgs e);

        public event SelectedIndexChanged OnSelectedIndexChanged;
        public event OnItemClick ItemClick;

        private const int DragThreshold = 6;
        private int _selectedIndex = -1;
        private TouchListItem _selectedItem;
        private int _offset;
        private int _downY, _downOffset;
        private bool _down, _dragging;

        public TouchListBox()
        {
            Items = new List<TouchListItem>();
            ScrollBarColor = Color.Gray;
            ScrollBarWidth = 6;
            ScrollBarMinHeight = 20;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.ResizeRedraw, true);
        }

        public List<TouchListItem> Items { get; private set; }

        public int CacheDistance { get; set; }
        public bool UseCache { get; set; }
        public bool FlipBack { get; set; }
        public int SelectionTimerInterval { get; set; }
        public bool ShowScrollBar { get; set; }
        public Color ScrollBarColor { get; set; }
        public int ScrollBarWidth { get; set; }
        public int ScrollBarMinHeight { get; set; }

        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= Items.Count) value = -1;
                if (value >= 0) BringIntoView(value);
                if (value == _selectedIndex) return;
                int old = _selectedIndex;
                _selectedIndex = value;
                _selectedItem = value < 0 ? null : Items[value];
                Redraw();
                if (OnSelectedIndexChanged != null) OnSelectedIndexChanged(this, old, value);
            }
        }

        public int FirstViewableItemIndex { get { return ItemAt(0); } }

        public int LastViewableItemIndex
        {
            get { int i = ItemAt(ClientSize.Height - 1); return i >= 0 ? i : Items.Count - 1; }
        }

        public void UpdateList() { UpdateList(true); }

        /// <summary>Lays the list out again after its items changed (a selected item that is gone is no longer
        /// selected); false scrolls back to the top.</summary>
        public void UpdateList(bool keepPosition)
        {
            if (_selectedIndex >= Items.Count || (_selectedIndex >= 0 && Items[_selectedIndex] != _selectedItem)) _selectedIndex = -1;
            _offset = keepPosition ? Clamp(_offset) : 0;
            Redraw();
        }

        public void UpdateList(AnimationDirection direction, AnimationType type, bool keepPosition) { UpdateList(keepPosition); }

        /// <summary>The original snapshots the list for an animated change; this list does not animate.</summary>
        public void PrepareAnimation() { }

        /// <summary>Called when a scroll (drag or wheel) has come to its end.</summary>
        protected virtual void scrollingevent(object o, EventArgs e) { }

        internal void Redraw()
        {
            if (InvokeRequired) BeginInvoke(new MethodInvoker(Invalidate));
            else Invalidate();
        }

        private int TotalHeight()
        {
            int h = 0;
            foreach (TouchListItem item in Items) h += item.Height;
            return h;
        }

        private int Clamp(int offset)
        {
            return Math.Max(0, Math.Min(offset, TotalHeight() - ClientSize.Height));
        }

        /// <summary>Scrolls the list, where needed, so that the item is in view.</summary>
        private void BringIntoView(int index)
        {
            int top = 0;
            for (int i = 0; i < index; i++) top += Items[i].Height;
            int offset = Clamp(Math.Max(Math.Min(_offset, top), top + Items[index].Height - ClientSize.Height));
            if (offset == _offset) return;
            _offset = offset;
            Redraw();
        }

        /// <summary>Index of the item at the given y of the control, or -1.</summary>
        private int ItemAt(int y)
        {
            int top = -_offset;
            for (int i = 0; i < Items.Count; i++)
            {
                if (y >= top && y < top + Items[i].Height) return i;
                top += Items[i].Height;
            }
            return -1;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            int top = -_offset;
            foreach (TouchListItem item in Items.ToArray())
            {
                if (top + item.Height > 0 && top < ClientSize.Height)
                {
                    var state = g.Save();
                    var rect = new Rectangle(0, 0, ClientSize.Width, item.Height);
                    g.TranslateTransform(0, top);
                    g.SetClip(rect);
                    item.OnPaint(new PaintEventArgs(g, rect));
                    g.Restore(state);
                }
                top += item.Height;
            }
            int total = top + _offset;
            if (ShowScrollBar && total > ClientSize.Height)
            {
                int h = ClientSize.Height;
                int thumb = Math.Max(ScrollBarMinHeight, h * h / total);
                int y = (int)((long)_offset * (h - thumb) / (total - h));
                using (var brush = new SolidBrush(ScrollBarColor))
                    g.FillRectangle(brush, ClientSize.Width - ScrollBarWidth, y, ScrollBarWidth, thumb);
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            _down = true;
            _dragging = false;
            _downY = e.Y;
            _downOffset = _offset;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_down && (_dragging || Math.Abs(e.Y - _downY) > DragThreshold))
            {
                _dragging = true;
                _offset = Clamp(_downOffset - (e.Y - _downY));
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            bool click = _down && !_dragging;
            _down = false;
            if (_dragging)
                scrollingevent(this, EventArgs.Empty);
            else if (click)
            {
                int index = ItemAt(e.Y);
                if (index >= 0)
                {
                    TouchListItem item = Items[index];
                    if (item.IsSelectable) SelectedIndex = index;
                    var args = new ItemEventArgs(item);
                    item.RaiseItemClick(args);
                    if (ItemClick != null) ItemClick(this, args);
                }
            }
            base.OnMouseUp(e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            _offset = Clamp(_offset - e.Delta / 3);
            Invalidate();
            scrollingevent(this, EventArgs.Empty);
            base.OnMouseWheel(e);
        }
    }
}

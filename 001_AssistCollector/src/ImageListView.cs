/*
 * Thumbnail grid that holds only the item count, the current item and the selected indexes, while
 * the owner paints each visible cell through DrawItem. Columns and visible rows are derived from
 * imageSize, Font and the client size. The scroll bar counts whole rows, so the first shown item
 * is its Value times columns. Mouse and key input goes through setCurrent, which applies Ctrl and
 * Shift selection, scrolls into view and raises CurrentIndexChange. The property setters and
 * Activate change state without raising it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AssistCollector
{
    /// <summary>
    /// サムネイル一覧コントロール
    /// 項目の内容は持たず、件数と選択状態だけを管理し、各項目の描画は DrawItem で所有者に任せる
    /// </summary>
    public class ImageListView : UserControl
    {
        /// <summary>
        /// カレントサムネイルの枠線用ペン
        /// </summary>
        public static readonly Pen CurThumbPen = new Pen(Color.Orange, 2);

        /// <summary>項目の余白</summary>
        private const int ItemMargin = 4;

        /// <summary>縦スクロールバー（１行単位）</summary>
        private VScrollBar vScrollBar;

        /// <summary>イメージの大きさ</summary>
        private Size imageSize = new Size(144, 108);

        /// <summary>項目数</summary>
        private int count = 0;

        /// <summary>カレント項目</summary>
        private int currentIndex = -1;

        /// <summary>Shift選択の起点</summary>
        private int anchorIndex = -1;

        /// <summary>ドラッグを始めない範囲（左ボタンで項目を押した位置の周り）</summary>
        private Rectangle dragBox = Rectangle.Empty;

        /// <summary>ボタンを離す時に選択する項目（選択中の項目を押した時）</summary>
        private int pressedIndex = -1;

        /// <summary>選択中の項目</summary>
        private SortedSet<int> selectedSet = new SortedSet<int>();

        /// <summary>カレント項目または選択が利用者の操作で変わった時のイベント</summary>
        public event EventHandler CurrentIndexChange;

        /// <summary>項目の描画要求（Bounds は項目全体、State は選択状態）</summary>
        public event DrawItemEventHandler DrawItem;

        /// <summary>選択項目のドラッグ開始（DragData と Effect を設定されればドラッグする）</summary>
        public event ACViewDragAndDropEventHandler DragStart;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ImageListView()
        {
            // Every state change repaints through Invalidate, so double buffering keeps the redraw
            // from flickering.
            this.DoubleBuffered = true;
            this.BackColor = SystemColors.Window;
            this.vScrollBar = new VScrollBar();
            this.vScrollBar.Dock = DockStyle.Right;
            // Scrolling changes only which rows are shown, so a repaint is all it needs.
            this.vScrollBar.ValueChanged += new EventHandler(vScrollBar_ValueChanged);
            this.Controls.Add(this.vScrollBar);
        }

        #region プロパティ
        /// <summary>イメージの大きさ</summary>
        public Size ImageSize
        {
            get { return imageSize; }
        }

        /// <summary>項目数（減った時は範囲外のカレントと選択を外す）</summary>
        public int Count
        {
            get { return count; }
            set
            {
                count = value;
                // Example: shrinking from 10 to 5 items turns the selection {2, 7} into {2} and a
                // current item of 8 into 4. With 0 items, current becomes -1.
                selectedSet.RemoveWhere((int i) => i >= count);
                if (currentIndex >= count) currentIndex = count - 1;
                updateScrollBar();
                Invalidate();
            }
        }

        /// <summary>カレント項目（-1 はなし）</summary>
        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                // Past-the-end values become the last item, and anything below count is stored as
                // given. Selection is left unchanged, and no event is raised.
                currentIndex = (value < count) ? value : count - 1;
                Invalidate();
            }
        }

        /// <summary>表示先頭の項目</summary>
        public int FirstDisplayIndex
        {
            get { return vScrollBar.Value * columns; }
            // The setter rounds down to a whole row. For example, with 4 columns, setting 10 shows
            // row 2, and the getter then returns 8.
            set { setFirstRow(value / columns); }
        }

        /// <summary>表示最後の項目</summary>
        public int LastDisplayIndex
        {
            // One extra row covers the partly visible row at the bottom. Example: Value 2, 3
            // visible rows, 4 columns and 30 items gives min(30, 24) - 1 = 23.
            get { return Math.Min(count, (vScrollBar.Value + visibleRows + 1) * columns) - 1; }
        }

        /// <summary>選択中の項目（昇順）</summary>
        public int[] SelectedIndex
        {
            get
            {
                int[] ret = new int[selectedSet.Count];
                selectedSet.CopyTo(ret);
                return ret;
            }
            set
            {
                selectedSet.Clear();
                foreach (int i in value)
                {
                    // Out-of-range indexes are dropped and duplicates collapse. SelectUpperLimit
                    // is not applied here.
                    if (0 <= i && i < count) selectedSet.Add(i);
                }
                Invalidate();
            }
        }

        /// <summary>選択できる項目数の上限</summary>
        public int SelectUpperLimit { get; set; }

        /// <summary>１行の項目数</summary>
        private int columns
        {
            // At least one column, even when the control is narrower than an item.
            get { return Math.Max(1, (ClientSize.Width - vScrollBar.Width) / itemSize.Width); }
        }

        /// <summary>表示できる行数</summary>
        private int visibleRows
        {
            get { return Math.Max(1, ClientSize.Height / itemSize.Height); }
        }

        /// <summary>項目の大きさ（イメージと１行の文字）</summary>
        private Size itemSize
        {
            // Example: a 144 x 108 image with a 12-pixel font gives 152 x 132.
            get { return new Size(imageSize.Width + ItemMargin * 2, imageSize.Height + Font.Height + ItemMargin * 3); }
        }
        #endregion

        #region メソッド
        /// <summary>
        /// 表示を開始する（イメージの大きさ、項目数、カレント項目、表示先頭項目を合わせて設定）
        /// </summary>
        public void Activate(Size imageSize, int count, int curentIndex, int firstDisplayIndex)
        {
            this.imageSize = imageSize;
            this.count = count;
            this.selectedSet.Clear();
            // Unlike the CurrentIndex setter, an out-of-range index here means no current item.
            // The scroll range is rebuilt before FirstDisplayIndex is set, so the new first row is
            // clamped to the new count.
            this.currentIndex = (curentIndex < count) ? curentIndex : -1;
            if (0 <= this.currentIndex) this.selectedSet.Add(this.currentIndex);
            this.anchorIndex = this.currentIndex;
            updateScrollBar();
            FirstDisplayIndex = firstDisplayIndex;
            Invalidate();
        }

        /// <summary>
        /// 全て選択する
        /// </summary>
        public void SelectAll()
        {
            // With no items, the range 0 to -1 selects nothing. The current item stays as it is.
            selectRange(0, count - 1);
            raiseCurrentIndexChange();
        }

        /// <summary>
        /// 項目が見える位置までスクロールする
        /// </summary>
        public void EnsureVisible(int index)
        {
            if (index < 0) return;
            int row = index / columns;
            // Scrolls as little as needed: a row above the view becomes the top row, and a row
            // below becomes the bottom row. Example: with 3 visible rows and Value 0, row 5 makes
            // Value 3.
            if (row < vScrollBar.Value)
            {
                setFirstRow(row);
            }
            else if (row >= vScrollBar.Value + visibleRows)
            {
                setFirstRow(row - visibleRows + 1);
            }
        }

        /// <summary>
        /// 位置にある項目を返す（なければ -1）
        /// </summary>
        public int HitTest(Point pt)
        {
            // Points right of the last column, such as the gap before the scroll bar, hit nothing.
            if (pt.X >= columns * itemSize.Width) return -1;
            int index = (vScrollBar.Value + pt.Y / itemSize.Height) * columns + pt.X / itemSize.Width;
            return (0 <= index && index < count) ? index : -1;
        }

        /// <summary>
        /// 項目の表示領域を返す
        /// </summary>
        private Rectangle getItemRect(int index)
        {
            // The row is relative to the top shown row, so items off screen get rectangles outside
            // the client area.
            int row = index / columns - vScrollBar.Value;
            int col = index % columns;
            return new Rectangle(col * itemSize.Width, row * itemSize.Height, itemSize.Width, itemSize.Height);
        }

        /// <summary>
        /// 範囲を選択する（上限を超える場合は通知して上限までにする）
        /// </summary>
        private void selectRange(int from, int to)
        {
            selectedSet.Clear();
            // A limit of 0 or less means no limit. Otherwise the range is cut from its start.
            // Example: from 3 to 20 with a limit of 10 selects 3 to 12.
            if (SelectUpperLimit > 0 && to - from + 1 > SelectUpperLimit)
            {
                MessageBox.Show(this, string.Format(ResMgr.Msgs.M00037, SelectUpperLimit), ResMgr.ACAplName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                to = from + SelectUpperLimit - 1;
            }
            for (int i = from; i <= to; i++)
            {
                selectedSet.Add(i);
            }
            Invalidate();
        }

        /// <summary>
        /// 利用者の操作でカレント項目を変える
        /// </summary>
        private void setCurrent(int index, Keys modifiers)
        {
            // Ctrl toggles the item and moves the anchor. Shift selects from the anchor and keeps
            // it, so repeated Shift clicks all measure from the same item. Any other click selects
            // only the item. In every case the item becomes current, even when Ctrl has just
            // deselected it.
            if ((modifiers & Keys.Control) == Keys.Control)
            {
                if (!selectedSet.Remove(index)) selectedSet.Add(index);
                anchorIndex = index;
            }
            else if ((modifiers & Keys.Shift) == Keys.Shift && 0 <= anchorIndex)
            {
                selectRange(Math.Min(anchorIndex, index), Math.Max(anchorIndex, index));
            }
            else
            {
                selectedSet.Clear();
                selectedSet.Add(index);
                anchorIndex = index;
            }
            currentIndex = index;
            EnsureVisible(index);
            Invalidate();
            raiseCurrentIndexChange();
        }

        private void raiseCurrentIndexChange()
        {
            if (CurrentIndexChange != null)
            {
                CurrentIndexChange(this, EventArgs.Empty);
            }
        }

        private void setFirstRow(int row)
        {
            // The highest first row keeps a full page in view. The ScrollBar.Value setter throws
            // outside Minimum to Maximum, so the value is clamped. Example: 10 rows with 3 visible
            // gives a maximum of 7.
            int max = Math.Max(0, vScrollBar.Maximum - vScrollBar.LargeChange + 1);
            vScrollBar.Value = Math.Max(0, Math.Min(row, max));
        }

        private void updateScrollBar()
        {
            // Rounds up, so a partly filled last row counts. Example: 10 items in 4 columns makes
            // 3 rows.
            int rows = (count + columns - 1) / columns;
            vScrollBar.LargeChange = visibleRows;
            vScrollBar.SmallChange = 1;
            vScrollBar.Maximum = Math.Max(0, rows - 1);
            vScrollBar.Enabled = rows > visibleRows;
            // Clamps the current position again, because the range may just have shrunk.
            setFirstRow(vScrollBar.Value);
        }
        #endregion

        #region イベント
        private void vScrollBar_ValueChanged(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // A new size changes columns and visibleRows, so the scroll range must be rebuilt.
            updateScrollBar();
            Invalidate();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The font height is part of itemSize, so the row layout changes with it.
            updateScrollBar();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            for (int i = FirstDisplayIndex; i <= LastDisplayIndex; i++)
            {
                Rectangle rect = getItemRect(i);
                // Only items inside the area being repainted are drawn.
                if (!rect.IntersectsWith(e.ClipRectangle)) continue;

                bool selected = selectedSet.Contains(i);
                if (selected)
                {
                    // The translucent fill is drawn first, so the owner's drawing appears over it.
                    using (Brush brush = new SolidBrush(Color.FromArgb(80, SystemColors.Highlight)))
                    {
                        e.Graphics.FillRectangle(brush, rect);
                    }
                }
                if (DrawItem != null)
                {
                    DrawItem(this, new DrawItemEventArgs(e.Graphics, Font, rect, i,
                        selected ? DrawItemState.Selected : DrawItemState.None));
                }
                if (i == currentIndex)
                {
                    // The border is drawn last, over the owner's drawing, and inset by 1 so the
                    // 2-pixel pen stays inside the cell.
                    e.Graphics.DrawRectangle(CurThumbPen, rect.X + 1, rect.Y + 1, rect.Width - 2, rect.Height - 2);
                }
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            // Cleared first, so a press outside any item, or with the right button, can never
            // start a drag.
            dragBox = Rectangle.Empty;
            int index = HitTest(e.Location);
            if (index < 0) return;

            if (e.Button == MouseButtons.Left)
            {
                // 選択中の項目を押した時は、選択した項目全てをドラッグできるよう、選択の変更をボタンを離す時まで待つ
                pressedIndex = selectedSet.Contains(index) ? index : -1;
                if (pressedIndex < 0)
                {
                    setCurrent(index, Control.ModifierKeys);
                }
                Size dragSize = SystemInformation.DragSize;
                // The box is centred on the press point and sized to the system drag threshold.
                dragBox = new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize);
            }
            else if (e.Button == MouseButtons.Right && !selectedSet.Contains(index))
            {
                // 右クリックした項目が未選択なら、その項目だけを選択してからメニューを出す
                setCurrent(index, Keys.None);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // A drag starts only while the left button is held and the pointer has left the box.
            // Clearing the box allows just one drag per press.
            if (e.Button != MouseButtons.Left || dragBox.IsEmpty || dragBox.Contains(e.Location)) return;

            dragBox = Rectangle.Empty;
            if (DragStart != null)
            {
                ACViewDragAndDropEventArgs args = new ACViewDragAndDropEventArgs(SelectedIndex);
                DragStart(this, args);
                if (args.DragData != null && args.Effect != DragDropEffects.None)
                {
                    // DoDragDrop returns only when the drag ends. By then the box is empty, so
                    // OnMouseUp leaves the selection as it was dragged.
                    DoDragDrop(args.DragData, args.Effect);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // The selection deferred on the press is applied only if no drag began.
            if (!dragBox.IsEmpty && 0 <= pressedIndex)
            {
                setCurrent(pressedIndex, Control.ModifierKeys);
            }
            dragBox = Rectangle.Empty;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            // Moves one row per 120 units of wheel delta, and turning the wheel away scrolls up.
            // Because of integer division, deltas under 120 do not scroll.
            setFirstRow(vScrollBar.Value - e.Delta / 120);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Claims the arrow keys so they reach OnKeyDown instead of moving the focus.
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (count == 0) return;

            if (e.KeyCode == Keys.A && e.Control)
            {
                SelectAll();
                return;
            }

            // With no current item, Right goes to item 0, and Left goes to -2, which is then
            // clamped to 0.
            int index = currentIndex;
            switch (e.KeyCode)
            {
                case Keys.Left: index--; break;
                case Keys.Right: index++; break;
                case Keys.Up: index -= columns; break;
                case Keys.Down: index += columns; break;
                case Keys.Home: index = 0; break;
                case Keys.End: index = count - 1; break;
                default: return;
            }
            // Example: with 4 columns, current item 9 and 12 items, Down gives 13, which is
            // clamped to 11. The modifiers are passed on, so Shift extends the selection and Ctrl
            // toggles the new item.
            setCurrent(Math.Max(0, Math.Min(count - 1, index)), e.Modifiers);
            e.Handled = true;
        }
        #endregion
    }
}

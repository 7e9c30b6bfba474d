// Stand-in for the SourceGrid and DevAge grid libraries, which no package registry serves.
// Only the members the program calls: grids that paint their fixed header row and column and
// every cell with its value and view, and let the user select a cell or a rectangle with the
// mouse or with Shift+arrows.
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SourceGrid
{
    public enum GridSelectionMode { Cell, Row, Column }
    public enum CellOptimizeMode { None, ForRows, ForColumns }

    public struct Position
    {
        public int Row { get; }
        public int Column { get; }
        public Position(int row, int column) { Row = row; Column = column; }
    }

    public struct Range
    {
        public Position Start { get; }
        public Position End { get; }
        public Range(Position a, Position b)
        {
            Start = new Position(Math.Min(a.Row, b.Row), Math.Min(a.Column, b.Column));
            End = new Position(Math.Max(a.Row, b.Row), Math.Max(a.Column, b.Column));
        }
    }

    namespace Selection
    {
    public class SelectionBase
    {
        public Position? Anchor { get; private set; }
        public bool EnableMultiSelection { get; set; } = true;
        public Position ActivePosition { get; private set; }

        /// <summary>Selects the rectangle from anchor to active; without multi-selection only active.</summary>
        public void Select(Position anchorPos, Position active)
        {
            Anchor = EnableMultiSelection ? anchorPos : active;
            ActivePosition = active;
        }

        public IEnumerable<Range> GetSelectionRegion()
        {
            if (Anchor.HasValue) yield return new Range(Anchor.Value, ActivePosition);
        }

        public bool Contains(int r, int c)
        {
            return GetSelectionRegion().Any(x => r >= x.Start.Row && r <= x.End.Row && c >= x.Start.Column && c <= x.End.Column);
        }
    }
    }

    /// <summary>The number of rows or columns of a grid.</summary>
    public class GridLines
    {
        public int Count { get; }
        public GridLines(int count) { Count = count; }
    }

    public class ColumnInfo
    {
        public Cells.Cell DataCell { get; } = new Cells.Cell(null, typeof(object));
        public ColumnInfo(GridVirtual grid) { }
    }

    public class CellContext
    {
        public GridVirtual Grid { get; }
        public Position Position { get; }
        public CellContext(GridVirtual grid, Position position) { Grid = grid; Position = position; }
    }

    /// <summary>
    /// Common painting, scrolling and selection of the grids. A subclass tells the size, the
    /// value at a position and its cell, if it has one.
    /// </summary>
    public abstract class GridVirtual : ScrollableControl
    {
        /// <summary>
        /// Every cell here has this one fixed size, whereas SourceGrid gives each column its own
        /// width and each row its own height, and the user can change them.
        /// </summary>
        protected const int CellWidth = 44, CellHeight = 18;

        public int FixedRows { get; set; }
        public int FixedColumns { get; set; }
        /// <summary>
        /// Stored only: nothing here sorts, while SourceGrid sorts a column when its header is
        /// clicked if sorting is enabled. ColumnHeader.AutomaticSortEnabled is likewise only kept.
        /// </summary>
        public bool EnableSort { get; set; }
        public string ToolTipText { get; set; }
        /// <summary>
        /// Stored only: painting and selection here always work cell by cell, while in SourceGrid
        /// the Row and Column modes select whole rows or columns.
        /// </summary>
        public GridSelectionMode SelectionMode { get; set; }
        public CellOptimizeMode OptimizeMode { get; set; }
        public BorderStyle BorderStyle { get; set; }
        public Selection.SelectionBase Selection { get; } = new Selection.SelectionBase();
        public GridLines Rows => new GridLines(RowsCount);

        public abstract int RowsCount { get; }
        public abstract int ColumnsCount { get; }
        protected abstract object GetValue(int r, int c);
        protected virtual Cells.Cell GetCell(int r, int c) { return null; }

        protected GridVirtual()
        {
            SetStyle(ControlStyles.Selectable | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            AutoScroll = true;
            BackColor = Color.White;
        }

        protected void UpdateScrollSize()
        {
            AutoScrollMinSize = new Size(ColumnsCount * CellWidth, RowsCount * CellHeight);
            Invalidate();
        }

        public Rectangle PositionToRectangle(Position p)
        {
            return new Rectangle(p.Column * CellWidth + AutoScrollPosition.X, p.Row * CellHeight + AutoScrollPosition.Y, CellWidth, CellHeight);
        }

        private Position? PositionAt(Point pt)
        {
            int r = (pt.Y - AutoScrollPosition.Y) / CellHeight, c = (pt.X - AutoScrollPosition.X) / CellWidth;
            if (r < FixedRows || c < FixedColumns || r >= RowsCount || c >= ColumnsCount) return null;
            return new Position(r, c);
        }

        private Font bold;

        protected override void OnPaint(PaintEventArgs e)
        {
            bold = bold ?? new Font(Font, FontStyle.Bold);
            for (int r = 0; r < RowsCount; r++)
            {
                for (int c = 0; c < ColumnsCount; c++)
                {
                    Rectangle rc = PositionToRectangle(new Position(r, c));
                    if (!e.ClipRectangle.IntersectsWith(rc)) continue;
                    bool isFixed = r < FixedRows || c < FixedColumns;
                    Cells.Views.Cell view = GetCell(r, c)?.View;
                    Color back = view?.BackColor ?? (isFixed ? SystemColors.Control : Color.White);
                    if (!isFixed && Selection.Contains(r, c)) back = SystemColors.Highlight;
                    using (Brush b = new SolidBrush(back)) e.Graphics.FillRectangle(b, rc);
                    e.Graphics.DrawRectangle(Pens.Gray, rc);
                    string text = string.Format("{0:0.###}", GetValue(r, c));
                    TextRenderer.DrawText(e.Graphics, text, view?.Font ?? (isFixed ? bold : Font), rc, view?.ForeColor ?? Color.Black,
                        TextFormatFlags.VerticalCenter | TextFormatFlags.Right | TextFormatFlags.SingleLine);
                }
            }
            base.OnPaint(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            Position? p = PositionAt(e.Location);
            if (p.HasValue && e.Button == MouseButtons.Left)
            {
                Selection.Select(ModifierKeys == Keys.Shift ? Selection.Anchor ?? p.Value : p.Value, p.Value);
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            Position? p = PositionAt(e.Location);
            if (e.Button == MouseButtons.Left && p.HasValue && Selection.Anchor.HasValue)
            {
                Selection.Select(Selection.Anchor.Value, p.Value);
                Invalidate();
            }
            base.OnMouseMove(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return (keyData & Keys.KeyCode) >= Keys.Left && (keyData & Keys.KeyCode) <= Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            int dr = e.KeyCode == Keys.Up ? -1 : e.KeyCode == Keys.Down ? 1 : 0;
            int dc = e.KeyCode == Keys.Left ? -1 : e.KeyCode == Keys.Right ? 1 : 0;
            if ((dr != 0 || dc != 0) && Selection.Anchor.HasValue)
            {
                Position act = Selection.ActivePosition;
                Position next = new Position(Math.Max(FixedRows, Math.Min(RowsCount - 1, act.Row + dr)), Math.Max(FixedColumns, Math.Min(ColumnsCount - 1, act.Column + dc)));
                Selection.Select(e.Shift ? Selection.Anchor.Value : next, next);
                Invalidate();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }

    /// <summary>A grid of cells that the program places one by one.</summary>
    public class Grid : GridVirtual
    {
        private Cells.Cell[,] cells = new Cells.Cell[0, 0];

        public override int RowsCount => cells.GetLength(0);
        public override int ColumnsCount => cells.GetLength(1);
        public GridLines Columns => new GridLines(ColumnsCount);

        public Cells.Cell this[int r, int c]
        {
            get { return cells[r, c]; }
            set { cells[r, c] = value; Invalidate(); }
        }

        public void Redim(int rows, int cols)
        {
            cells = new Cells.Cell[rows, cols];
            UpdateScrollSize();
        }

        protected override object GetValue(int r, int c) { return cells[r, c]?.Value; }
        protected override Cells.Cell GetCell(int r, int c) { return cells[r, c]; }
    }

    /// <summary>Shows a two-dimensional array, cell (r, c) holding array[r, c].</summary>
    public class ArrayGrid : GridVirtual
    {
        private Array dataSource;
        public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();

        public Array DataSource
        {
            get { return dataSource; }
            set { dataSource = value; UpdateScrollSize(); }
        }

        public override int RowsCount => dataSource == null ? 0 : dataSource.GetLength(0);
        public override int ColumnsCount => dataSource == null ? 0 : Math.Min(Columns.Count, dataSource.GetLength(1));

        protected override object GetValue(int r, int c) { return dataSource.GetValue(r, c); }

        public override void Refresh()
        {
            UpdateScrollSize();
            base.Refresh();
        }
    }

    /// <summary>Shows a data view: a header row of column names, then one row for each record.</summary>
    public class DataGrid : GridVirtual
    {
        private DevAge.ComponentModel.BoundDataView dataSource;
        /// <summary>
        /// Kept but never shown, since this grid deletes no rows, whereas SourceGrid's DataGrid
        /// asks this question before deleting the selected rows.
        /// </summary>
        public string DeleteQuestionMessage { get; set; }
        public List<ColumnInfo> Columns { get; } = new List<ColumnInfo>();

        public DevAge.ComponentModel.BoundDataView DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                Columns.Clear();
                foreach (DataColumn col in value.DataView.Table.Columns) Columns.Add(new ColumnInfo(this));
                value.DataView.ListChanged += (s, e) => Invalidate();
                UpdateScrollSize();
            }
        }

        public override int RowsCount => dataSource == null ? 0 : dataSource.DataView.Count + 1;
        public override int ColumnsCount => Columns.Count;

        protected override object GetValue(int r, int c)
        {
            return r == 0 ? dataSource.DataView.Table.Columns[c].ColumnName : dataSource.DataView[r - 1][c];
        }
    }

    namespace Utils
    {
        public interface IPerformanceCounter
        {
            double GetMilisec();
        }
    }

    namespace Cells
    {
        public class Cell
        {
            public object Value { get; set; }
            public object Tag { get; set; }
            public Views.Cell View { get; set; }
            public Editors.EditorBase Editor { get; } = new Editors.EditorBase();
            /// <summary>
            /// The type argument is ignored here. SourceGrid uses it to give the cell an editor
            /// that converts and checks what the user types for that type.
            /// </summary>
            public Cell(object value, Type type) { Value = value; }
        }

        public class Header : Cell
        {
            public Header(object value) : base(value, typeof(string)) { }
        }

        public class ColumnHeader : Header
        {
            public bool AutomaticSortEnabled { get; set; }
            public ColumnHeader(object value) : base(value) { }
        }

        public class RowHeader : Header
        {
            public RowHeader(object value) : base(value) { }
        }

        namespace Views
        {
            public class Cell
            {
                public Color BackColor { get; set; } = Color.White;
                public Color ForeColor { get; set; } = Color.Black;
                public Font Font { get; set; }
            }
        }

        namespace Editors
        {
            public class EditorBase
            {
                /// <summary>
                /// Only kept: no cell can be edited in this stub whatever this says, while in
                /// SourceGrid a cell whose editor has this set opens for editing.
                /// </summary>
                public bool EnableEdit { get; set; } = true;
            }
        }

        namespace Controllers { }
    }

    namespace Conditions { }
}

namespace DevAge.ComponentModel
{
    public class BoundDataView
    {
        public DataView DataView { get; }
        public BoundDataView(DataView view) { DataView = view; }
    }

    namespace Validator
    {
        public class ValidatorTypeConverter : System.ComponentModel.Component { }
    }
}

namespace DevAge.Windows.Forms
{
    public static class ErrorDialog
    {
        public static void Show(IWin32Window owner, Exception ex, string caption)
        {
            // Only the exception's message is shown, in a plain message box. DevAge's ErrorDialog
            // is a form of its own that can also show the exception's details.
            MessageBox.Show(owner, ex.Message, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

/*
 * Extension methods on DataGridView for selecting rows, filtering rows by cell content and drawing
 * runs of equal adjacent cells as one merged cell. SelectRows and FilterRows look at every row.
 * ForeachDisplayedRow walks only the visible rows now on screen, and both IsRowDisplayed, which
 * DisplayFirstSelectedRow uses to decide on scrolling, and MergeColumnCells are built on it.
 * Merging paints directly through CreateGraphics, so the drawing is not retained and the grid's
 * next paint covers it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;


namespace Ralsavel.DVRClient.EventConfigurator
{
    internal static class DataGridTools
    {
        public delegate bool RowCondition(DataGridViewRow row);
        public delegate bool CellCondition(DataGridViewCell cell);
        private delegate void RowCallback(DataGridViewRow row);


        /// <summary>
        /// Selects each visible row that passes the condition without clearing any earlier
        /// selection. In a single-select grid it stops at the first match, and it then scrolls so
        /// the first selected row is on screen.
        /// </summary>
        public static void SelectRows(this DataGridView grid, RowCondition rowCondition)
        {
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.Visible && rowCondition(row))
                {
                    row.Selected = true;
                    if (!grid.MultiSelect) break;
                }
            }
            DisplayFirstSelectedRow(grid);
        }

        #region Filter Rows

        /// <summary>
        /// DisplayedRowCount(true) includes a partly shown last row. Hidden rows take no screen
        /// space, so each hidden row met pushes the end of the range down by one, capped at the
        /// grid's last row. For example, with first row 10 and a count of 5, lastRow starts at 14;
        /// if row 12 is hidden it becomes 15, and the callback gets rows 10, 11, 13, 14 and 15.
        /// </summary>
        private static void ForeachDisplayedRow(this DataGridView grid, RowCallback rowCallback)
        {
            int displayedRowCount = grid.DisplayedRowCount(true);
            if (displayedRowCount == 0) return;

            int firstRow = grid.FirstDisplayedCell.RowIndex;
            int lastRow = firstRow + displayedRowCount - 1;

            for (int currentRow = firstRow; currentRow <= lastRow; currentRow++)
            {
                DataGridViewRow gridRow = grid.Rows[currentRow];
                if (gridRow.Visible)
                {
                    rowCallback(gridRow);
                }
                else
                {
                    if (lastRow < grid.Rows.Count - 1) lastRow++;
                }
            }
        }

        /// <summary>
        /// Compares by row index and always walks the whole displayed range, with no early exit.
        /// </summary>
        private static bool IsRowDisplayed(this DataGridView grid, DataGridViewRow rowToCheck)
        {
            bool rowDisplayed = false;

            grid.ForeachDisplayedRow(row =>
            {
                if (row.Index == rowToCheck.Index) rowDisplayed = true;
            });

            return rowDisplayed;
        }

        /// <summary>
        /// Only SelectedRows[0] is considered. If it is off screen, making its first cell the
        /// FirstDisplayedCell scrolls the grid to it.
        /// </summary>
        public static void DisplayFirstSelectedRow(this DataGridView grid)
        {
            if (grid.SelectedRows.Count == 0) return;

            DataGridViewRow selectedRow = grid.SelectedRows[0];
            if (!grid.IsRowDisplayed(selectedRow))
            {
                grid.FirstDisplayedCell = selectedRow.Cells[0];
            }
        }

        /// <summary>
        /// Each row is hidden first and shown again as soon as any one of its cells passes the
        /// condition, so a row with no matching cell stays hidden. Layout is suspended while the
        /// rows are toggled.
        /// </summary>
        public static void FilterRows(this DataGridView grid, CellCondition cellCondition)
        {
            grid.SuspendLayout();

            foreach (DataGridViewRow row in grid.Rows)
            {
                row.Visible = false;

                foreach (DataGridViewCell cell in row.Cells)
                {
                    if (cellCondition(cell))
                    {
                        row.Visible = true;
                        break;
                    }
                }
            }

            grid.ResumeLayout();
        }
        #endregion

        #region Merge Cells

        /// <summary>
        /// Tracks a run of consecutive displayed rows whose cells in the column compare equal
        /// (result 0). The run starts at the previous row and ends at the latest matching row, and
        /// it is painted when a comparison fails. For values A, A, B, B, B in rows 0 to 4, rows 0
        /// to 1 are painted inside the walk, and rows 2 to 4 are painted by the check after it.
        /// </summary>
        public static void MergeColumnCells(this DataGridView grid,
                                            DataGridViewColumn column,
                                            Comparison<DataGridViewCell> compareCells)
        {
            int mergeStartRowIndex = -1, mergeEndRowIndex = -1, prevVisibleRowIndex = -1;

            grid.ForeachDisplayedRow(row =>
            {
                if (prevVisibleRowIndex != -1)
                {
                    if (compareCells(grid.Rows[prevVisibleRowIndex].Cells[column.Index],
                                     grid.Rows[row.Index].Cells[column.Index]) == 0)
                    {
                        if (mergeStartRowIndex == -1)
                        {
                            mergeStartRowIndex = prevVisibleRowIndex;
                        }
                        mergeEndRowIndex = row.Index;
                    }
                    else if (mergeStartRowIndex != -1)
                    {
                        MergeColumnCells(grid, column.Index, mergeStartRowIndex, mergeEndRowIndex);
                        mergeStartRowIndex = -1;
                    }
                }
                prevVisibleRowIndex = row.Index;
            });

            if (mergeStartRowIndex != -1)
            {
                MergeColumnCells(grid, column.Index, mergeStartRowIndex, mergeEndRowIndex);
            }
        }

        /// <summary>
        /// Returns true if any cell of the column in the inclusive row range is selected, and
        /// returns false at once when the grid has no selected cells.
        /// </summary>
        private static bool ContainsSelectedCells(this DataGridView grid, int columnIndex, int startRowIndex, int endRowIndex)
        {
            if (grid.SelectedCells.Count == 0) return false;

            for (int rowIndex = startRowIndex; rowIndex <= endRowIndex; rowIndex++)
            {
                if (grid.Rows[rowIndex].Cells[columnIndex].Selected) return true;
            }

            return false;
        }

        /// <summary>
        /// The rectangle starts as the first cell's display rectangle and grows by the height of
        /// each later row. It is then shifted one pixel up and left so its border lands on the grid
        /// lines. If any cell in the run is selected, the selection colors are used for the whole
        /// block.
        /// </summary>
        private static void MergeColumnCells(DataGridView grid, int columnIndex, int startRowIndex, int endRowIndex)
        {
            bool containsSelectedCells = grid.ContainsSelectedCells(columnIndex, startRowIndex, endRowIndex);

            Graphics graphics = grid.CreateGraphics();
            Rectangle mergeRectangle = grid.GetCellDisplayRectangle(columnIndex, startRowIndex, true);

            for (int rowIndex = startRowIndex + 1; rowIndex <= endRowIndex; rowIndex++)
            {
                mergeRectangle.Height += grid.GetCellDisplayRectangle(columnIndex, rowIndex, true).Height;
            }

            var r = new Rectangle(mergeRectangle.X - 1, mergeRectangle.Y - 1, mergeRectangle.Width, mergeRectangle.Height);
            var backColorBrush = new SolidBrush(!containsSelectedCells ? grid.DefaultCellStyle.BackColor : grid.DefaultCellStyle.SelectionBackColor);

            graphics.FillRectangle(backColorBrush, r);
            var gridPen = new Pen(grid.GridColor);
            graphics.DrawRectangle(gridPen, r);

            // Only the first cell's text is drawn, and the cast throws InvalidCastException if
            // that value is not a string.
            var val = (string) grid.Rows[startRowIndex].Cells[columnIndex].Value;
            var foreColorBrush = new SolidBrush(!containsSelectedCells ? grid.DefaultCellStyle.ForeColor : grid.DefaultCellStyle.SelectionForeColor);

            graphics.DrawString(val, grid.DefaultCellStyle.Font, foreColorBrush, r);

            foreColorBrush.Dispose();
            gridPen.Dispose();
            backColorBrush.Dispose();
            graphics.Dispose();
        }

        #endregion
    }
}

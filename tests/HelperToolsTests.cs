/*
 * Checks the DataGridView extensions FilterRows, SelectRows, DisplayFirstSelectedRow and
 * MergeColumnCells on small grids, then the lookup helpers of the event map, the type list and a
 * device. The grids are shown on a real form with their first cell set as displayed, so scrolling
 * and painting happen as they would on screen. The merge test reads pixels back from the screen,
 * so it needs the window visible and uncovered. The lookup tests read the seeded configuration
 * through EventManager.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DVRServerEventsShared;
using Xunit;

namespace Ralsavel.DVRClient.EventConfigurator.Tests
{
    public class HelperToolsTests : TestSupport
    {
        /// <summary>
        /// A shown grid of 22-pixel rows; "a|b" makes a row of two cells. No new row: FilterRows
        /// throws trying to hide it.
        /// </summary>
        private static DataGridView Grid(int height, params string[] rows)
        {
            // The client height decides how many 22-pixel rows fit. 44 fits two, and 100 fits four
            // full rows plus part of a fifth.
            var form = new Form { ClientSize = new Size(200, height) };
            var grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false, ColumnHeadersVisible = false };
            // Column count comes from the first row, so every row must split into the same number
            // of cells.
            foreach (var cell in rows[0].Split('|'))
                grid.Columns.Add(cell, cell);
            foreach (var row in rows)
                grid.Rows.Add(row.Split('|'));
            form.Controls.Add(grid);
            form.Show();
            // DoEvents lets the shown form finish its layout before the first displayed cell is
            // set.
            Application.DoEvents();
            grid.FirstDisplayedCell = grid.Rows[0].Cells[0]; // Mono only reports what was set.
            return grid;
        }

        private static int[] Where(DataGridView grid, System.Func<DataGridViewRow, bool> state)
        {
            // Indexes of the rows that pass state, in ascending order.
            return grid.Rows.Cast<DataGridViewRow>().Where(state).Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        private static Color Pixel(Control control, int x, int y)
        {
            using (var bitmap = new Bitmap(1, 1))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                    graphics.CopyFromScreen(control.PointToScreen(new Point(x, y)), Point.Empty, new Size(1, 1));
                return bitmap.GetPixel(0, 0);
            }
        }

        [Fact]
        public void FilterRowsShowsExactlyTheRowsWithAMatchingCell()
        {
            var grid = Grid(200, "a|x", "b|y", "c|a", "d|z");
            // Row 2 starts hidden yet matches, and rows 1 and 3 start visible but don't match, so
            // FilterRows must both show and hide rows.
            grid.Rows[2].Visible = false;
            grid.FilterRows(cell => (string) cell.Value == "a");
            Assert.Equal(new[] { 0, 2 }, Where(grid, r => r.Visible));
        }

        [Fact]
        public void SelectRowsSelectsTheMatchingVisibleRowsAndShowsTheFirst()
        {
            // Only two rows fit in 44 pixels, so row 3 is off screen until SelectRows scrolls to
            // it.
            var grid = Grid(44, "b", "b", "b", "a", "a", "a"); // row 3 is off screen
            grid.Rows[4].Visible = false;
            grid.ClearSelection();
            // With single select, only the first matching visible row, 3, is selected; hidden row
            // 4 is skipped.
            grid.MultiSelect = false;
            grid.SelectRows(row => (string) row.Cells[0].Value == "a");
            Assert.Equal(new[] { 3 }, Where(grid, r => r.Selected));
            Assert.Same(grid.Rows[3].Cells[0], grid.FirstDisplayedCell);

            grid.MultiSelect = true;
            grid.Rows[1].Selected = true;
            // With multiselect, rows 3 and 5 are added to the already selected row 1 instead of
            // replacing it.
            grid.SelectRows(row => (string) row.Cells[0].Value == "a");
            Assert.Equal(new[] { 1, 3, 5 }, Where(grid, r => r.Selected));
        }

        [Fact]
        public void DisplayFirstSelectedRowCountsHiddenRowsAsTakingNoScreen()
        {
            var grid = Grid(100, Enumerable.Range(0, 10).Select(i => "r" + i).ToArray());
            grid.ClearSelection();
            for (int i = 1; i <= 3; i++)
                grid.Rows[i].Visible = false;
            grid.Rows[6].Selected = true; // on screen: rows 0, 4, 5, 6 and 7 fill the five slots
            // Row 6 is already on screen because hidden rows take no height, so the grid does not
            // scroll and row 0 stays first.
            grid.DisplayFirstSelectedRow();
            Assert.Same(grid.Rows[0].Cells[0], grid.FirstDisplayedCell);
        }

        [Fact]
        public void MergeColumnCellsPaintsOverTheGridLinesInsideEachRunOfEqualCells()
        {
            var grid = Grid(120, "a", "a", "b", "b");
            grid.GridColor = Color.Black;
            grid.DefaultCellStyle.BackColor = Color.White;
            grid.DefaultCellStyle.SelectionBackColor = Color.Blue;
            grid.ClearSelection();
            grid.Rows[1].Cells[0].Selected = true;
            Application.DoEvents();

            // Rows 0 and 1 form one run of a, and rows 2 and 3 one run of b.
            grid.MergeColumnCells(grid.Columns[0], (x, y) => string.CompareOrdinal((string) x.Value, (string) y.Value));

            // The grid line under row i is the bottom pixel row of its cell.
            var lines = Enumerable.Range(0, 3).Select(i => grid.GetCellDisplayRectangle(0, i, true))
                .Select(r => Pixel(grid, r.Right - 10, r.Bottom - 1).ToArgb());
            // Under row 0, inside the a run, the line takes the blue of the selected row 1. Under
            // row 1, between runs, the black grid line stays. Under row 2, inside the b run, it
            // takes the white back color.
            Assert.Equal(new[] { Color.Blue, Color.Black, Color.White }.Select(c => c.ToArgb()), lines);
        }

        [Fact]
        public void EventMapFindsEventsAndTheActionsMappedToEachEvent()
        {
            var map = EventManager.GetEventMap();
            // camera1.motion is in the map and mapped to camera1.record. camera2.motion has no
            // entry, so both lookups for it give false.
            Assert.True(map.ContainsEvent("camera1.motion"));
            Assert.False(map.ContainsEvent("camera2.motion"));
            Assert.True(map.ContainsEventAction("camera1.motion", "camera1.record"));
            Assert.False(map.ContainsEventAction("camera2.motion", "camera1.record"));
        }

        [Fact]
        public void GetTypeFindsAListedDeviceTypeOrNull()
        {
            var types = EventManager.GetTypes(TYPE_LIST.TL_EMDEVICE);
            Assert.Equal("Test sequence", types.GetType(EM_TYPE.ET_EMDEVICE_SET_TEST).Title);
            // ET_EMDEVICE_SERVER is not in the device type list, so GetType gives null instead of
            // throwing.
            Assert.Null(types.GetType(EM_TYPE.ET_EMDEVICE_SERVER));
        }

        [Fact]
        public void DeviceFindsItsEventsAndActionsByIdentifierOrNull()
        {
            var camera = EventManager.GetDevices().Single(d => d.Identifier == "camera2");
            Assert.Equal("Door contact", camera.GetEvent("camera2.door").Title);
            // Events and actions are looked up separately: an action id asked of GetEvent, or an
            // event id asked of GetAction, gives null.
            Assert.Null(camera.GetEvent("camera2.gate"));
            Assert.Equal("Gate view", camera.GetAction("camera2.gate").Title);
            Assert.Null(camera.GetAction("camera2.door"));
        }
    }
}

/*
 * xUnit tests build the chart the way a caller does, with one column caption and seven row
 * captions and tooltips. They check the rows and combo-box items, the column width limit,
 * shot-number round trips, clearing, row-caption painting and loss of selection on focus change.
 * The assembly attribute makes these tests run one at a time.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AutoReclosingHelp.Tests
{
    public class BuildingBlocksSettingsChartTests
    {
        /// <summary>
        /// This is the first combo-box item and each cell's starting value, and it stands for shot
        /// number zero.
        /// </summary>
        private static readonly String notInUse = "0 not in use";
        private static readonly String[] rowCaptions = { "Block 1", "Block 2", "Block 3", "Block 4", "Block 5", "Block 6", "Block 7" };
        private static readonly String[] rowHeaderTooltips = { "Tip 1", "Tip 2", "Tip 3", "Tip 4", "Tip 5", "Tip 6", "Tip 7" };

        //Таблица, как ее строит вызывающая программа
        private static BuildingBlocksSettingsChart createChart(String columnCaption)
        {
            ResourceManager resourceManager = new ResourceManager("AutoReclosingHelp.Strings", typeof(BuildingBlocksSettingsChart).Assembly);
            return new BuildingBlocksSettingsChart(resourceManager, new String[] { columnCaption }, rowCaptions, rowHeaderTooltips);
        }

        [Fact]
        public void chartHasSevenRowsWithOneComboBoxColumn()
        {
            BuildingBlocksSettingsChart chart = createChart("Shot");

            Assert.Equal(7, chart.Rows.Count);
            DataGridViewComboBoxColumn column = Assert.IsType<DataGridViewComboBoxColumn>(Assert.Single(chart.Columns));
            Assert.Equal("Shot", column.Name);
            // The items are the zero text followed by the strings "1" to "5", so a shot number
            // ranges from 0 to 5.
            Assert.Equal(new Object[] { notInUse, "1", "2", "3", "4", "5" }, column.Items.Cast<Object>());
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal(notInUse, chart.Rows[i].Cells[0].Value);
                Assert.Equal(rowHeaderTooltips[i], chart.Rows[i].HeaderCell.ToolTipText);
            }
        }

        [Fact]
        public void columnWidthIsMeasuredAndCappedAtMaximum()
        {
            BuildingBlocksSettingsChart shortChart = createChart("Shot");
            // The expected width is the measured caption width plus 10 pixels, truncated to an
            // int. For example, a caption measuring 27.6 gives 37.
            int measuredWidth = (int)(shortChart.CreateGraphics().MeasureString("Shot", shortChart.Font).Width + 10);
            Assert.Equal(measuredWidth, shortChart.Columns[0].Width);
            Assert.Equal(DataGridViewContentAlignment.MiddleCenter, shortChart.Columns[0].HeaderCell.Style.Alignment);
            // With a single column, ColumnWidthSum is expected to be the row header width plus
            // that column's width.
            Assert.Equal(shortChart.RowHeadersWidth + measuredWidth, shortChart.ColumnWidthSum);

            // This caption measures wider than the cap, so the width is held at 100 and the header
            // aligns left instead of centered.
            BuildingBlocksSettingsChart longChart = createChart("Shot number of the building block");
            Assert.Equal(100, longChart.Columns[0].Width);
            Assert.Equal(DataGridViewContentAlignment.MiddleLeft, longChart.Columns[0].HeaderCell.Style.Alignment);
            Assert.Equal(longChart.RowHeadersWidth + 100, longChart.ColumnWidthSum);
        }

        [Fact]
        public void shotNumbersAreGivenBackAsSet()
        {
            BuildingBlocksSettingsChart chart = createChart("Shot");

            // Zeros at positions 0 and 3 check that zero shows as the notInUse text. Other values
            // show as digit strings, so the 3 at row 4 reads "3".
            chart.setShotNumbers(new int[] { 0, 1, 2, 0, 3, 4, 5 });

            Assert.Equal(notInUse, chart.Rows[0].Cells[0].Value);
            Assert.Equal("3", chart.Rows[4].Cells[0].Value);
            Assert.Equal(new int[] { 0, 1, 2, 0, 3, 4, 5 }, chart.getShotNumbers());
        }

        [Fact]
        public void clearSetsAllShotNumbersToZero()
        {
            BuildingBlocksSettingsChart chart = createChart("Shot");
            chart.setShotNumbers(new int[] { 1, 2, 3, 4, 5, 1, 2 });

            chart.clear();

            // new int[7] is seven zeros, one per row.
            Assert.Equal(new int[7], chart.getShotNumbers());
        }

        [Fact]
        public void rowCaptionsArePaintedInRowHeaders()
        {
            BuildingBlocksSettingsChart chart = createChart("Shot");
            // The width leaves room for the row headers and the column.
            chart.Size = new Size(chart.ColumnWidthSum + 10, 300);
            Bitmap bitmap = new Bitmap(chart.Width, chart.Height);

            chart.DrawToBitmap(bitmap, new Rectangle(0, 0, chart.Width, chart.Height));

            //Внутренняя часть заголовка первой строки, без рамки
            Rectangle header = new Rectangle(3, chart.ColumnHeadersHeight + 3, chart.RowHeadersWidth - 6, chart.Rows[0].Height - 6);
            int darkPixels = 0;
            for (int x = header.Left; x < header.Right; x++)
            {
                for (int y = header.Top; y < header.Bottom; y++)
                {
                    // A pixel with brightness below 0.3 counts as caption ink, and a single one is
                    // enough for the test to pass.
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.3)
                    {
                        darkPixels++;
                    }
                }
            }
            Assert.True(darkPixels > 0);
        }

        [Fact]
        public void selectionIsClearedWhenChartLosesFocus()
        {
            // The chart sits on a shown form beside a text box, so focus has somewhere to move.
            using (Form form = new Form())
            {
                BuildingBlocksSettingsChart chart = createChart("Shot");
                TextBox textBox = new TextBox();
                textBox.Top = 250;
                form.Controls.Add(chart);
                form.Controls.Add(textBox);
                form.Show();
                chart.Focus();
                chart.Rows[2].Cells[0].Selected = true;
                // DoEvents processes pending messages so the focus and selection take effect
                // before the check.
                Application.DoEvents();
                Assert.NotEmpty(chart.SelectedCells);

                textBox.Focus();
                // After focus moves to the text box, the chart's selected cells are expected to be
                // empty.
                Application.DoEvents();

                Assert.Empty(chart.SelectedCells);
            }
        }
    }
}

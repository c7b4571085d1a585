/*
 * Builds a form holding a shot-number chart with one column and seven building-block rows, and
 * optionally fills the chart from seven command-line integers. It prints the numbers and the
 * column width sum, then prints the numbers again on every change. Finally it sizes the form to
 * the chart and runs it.
 */
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace AutoReclosingHelp.Example
{
    static class Program
    {
        [STAThread]
        static void Main(String[] args)
        {
            ResourceManager resourceManager = new ResourceManager("AutoReclosingHelp.Strings", typeof(BuildingBlocksSettingsChart).Assembly);
            String[] columnCaptions = { "Shot" };
            String[] rowCaptions = new String[7];
            String[] rowHeaderTooltips = new String[7];
            // Each row gets a one-based caption and tooltip, so row 0 reads "Building block 1".
            for (int i = 0; i < 7; i++)
            {
                rowCaptions[i] = "Building block " + (i + 1);
                rowHeaderTooltips[i] = "Shot number of building block " + (i + 1);
            }

            Form form = new Form();
            form.Text = "AutoReclosingHelp";
            BuildingBlocksSettingsChart chart = new BuildingBlocksSettingsChart(resourceManager, columnCaptions, rowCaptions, rowHeaderTooltips);
            form.Controls.Add(chart);

            //Номера циклов задаем после добавления таблицы на форму
            if (args.Length == 7)
            {
                // int.Parse throws on any non-numeric argument, and any other argument count
                // leaves the chart at its initial values.
                chart.setShotNumbers(Array.ConvertAll(args, int.Parse));
            }
            Console.WriteLine("Shot numbers: " + String.Join(" ", chart.getShotNumbers()) + ", ColumnWidthSum: " + chart.ColumnWidthSum);

            // The handler is attached after the command-line values are set, so it never reports
            // that initial load.
            chart.shotNumberValueChanged += delegate(Object source)
            {
                Console.WriteLine("Shot numbers: " + String.Join(" ", chart.getShotNumbers()));
            };

            //Размер формы по ширине колонок и высоте строк таблицы
            chart.Size = new Size(chart.ColumnWidthSum + 3, chart.ColumnHeadersHeight + chart.Rows.GetRowsHeight(DataGridViewElementStates.Visible) + 3);
            // The client area matches the chart exactly, so the chart fills the form with no
            // margin.
            form.ClientSize = chart.Size;
            Application.Run(form);
        }
    }
}

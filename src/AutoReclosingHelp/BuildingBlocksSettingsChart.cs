/*
 * A DataGridView with a single combo-box column and seven rows, where each row picks a value from
 * 0 to 5 and 0 is shown with a localized "not in use" label. The constructor first measures the
 * captions to size the row headers and the column, then builds the column and rows, and only then
 * assigns the row tooltips, because those need the rows to exist. getShotNumbers and
 * setShotNumbers convert between the cell strings and an int array that the control keeps and
 * returns. Choosing a value commits it at once and raises shotNumberValueChanged. Row header
 * captions are drawn by hand after each row paints.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;

namespace AutoReclosingHelp
{
    public class BuildingBlocksSettingsChart : DataGridView
    {
        /// <summary>
        /// Upper limit applied to the measured caption width in calculateColumnWidth.
        /// </summary>
        private const int MAX_COLUMN_WIDTH = 100; //Максимальная ширина колонки

        private ResourceManager resourceManager;

        private String[] columnCaptions; //Заголовки колонок
        private String[] rowCaptions; //Заголовки строк
        private String[] rowHeaderTooltips; //Всплывающие сообщения заголовков
        /// <summary>
        /// After construction it has seven entries; setShotNumbers replaces it with the caller's
        /// array, and getShotNumbers then writes into that same array.
        /// </summary>
        private int[] shotNumbers; //Значения атомат. посл.
        public delegate void ShotNumberValueChanged(Object source);
        /// <summary>
        /// Holds the subscribers of shotNumberValueChanged; null when there are none.
        /// </summary>
        private ShotNumberValueChanged shotNumberValueChangedHandler;

        private int rowHeaderWidth; //Ширина заголовоков выбранного языка
        private int columnWidth; //Ширина колонки выбранного языка

        //Конструктор
        public BuildingBlocksSettingsChart(ResourceManager resourceManager, String[] columnCaptions, String[] rowCaptions, String[] rowHeaderTooltips)
            : base()
        {
            this.resourceManager = resourceManager;

            this.columnCaptions = columnCaptions;
            this.rowCaptions = rowCaptions;
            this.rowHeaderTooltips = rowHeaderTooltips;

            //Инициализация ширин
            setRowHeaderWidth();
            // Both widths must be known before the column is built, because the column takes
            // columnWidth.
            calculateColumnWidth();
            
            //Задаем цвет ячеек-заголовков
            ColumnHeadersDefaultCellStyle.BackColor = Color.LightGray;
            RowHeadersDefaultCellStyle.BackColor = Color.LightGray;

            DoubleBuffered = true;

            //Задаем первоначальные параметры компоненты
            AutoGenerateColumns = false;
            AutoSize = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToOrderColumns = false;
            AllowUserToResizeColumns = false;
            AllowUserToResizeRows = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            EditMode = DataGridViewEditMode.EditOnEnter;

            CurrentCellDirtyStateChanged += new EventHandler(this.BuildingBlocksSettingsChart_CurrentCellDirtyStateChanged);
            RowPostPaint += new DataGridViewRowPostPaintEventHandler(this.BuildingBlocksSettingsChart_RowPostPaint);
            this.LostFocus += new EventHandler(this.BuildingBlocksSettingsChart_LostFocus);

            //Заполняем массив отображаемых в ячейках таблицы значений
            String[] items = new String[6];
            // Item 0 is "0 " plus the localized text, and items 1 to 5 are plain digits, so
            // items[3] is "3".
            for (int i = 0; i < 6; i++)
            {
                if (i == 0)
                {
                    items[i] = i + " " + resourceManager.GetString("notInUse");
                }
                else
                {
                    items[i] = i + "";
                }
            }

            Graphics graphics = CreateGraphics();
            DataGridViewComboBoxColumn columnType = new DataGridViewComboBoxColumn();
            columnType.Width = columnWidth;
            //Выравниваем header колонки таблицы
            if (graphics.MeasureString(columnCaptions[0], this.Font).Width > columnWidth)
            {
                columnType.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleLeft;
            }
            else
            {
                columnType.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
            }

            columnType.Name = columnCaptions[0]; //Устанавливаем header колонки
            columnType.Items.AddRange(items); //Добавляем возможные значения
            columnType.DisplayMember = "0 " + resourceManager.GetString("notInUse");
            columnType.ValueMember = "0 " + resourceManager.GetString("notInUse");
            Columns.Add(columnType); //Добавить колонку в таблицу

            // The row count is fixed at seven, and the other methods index rows on that basis;
            // rowCaptions needs an entry for every row because the paint handler indexes it by
            // row.
            for (int i = 0; i < 7; i++)
            {
                Rows.Add("0 " + resourceManager.GetString("notInUse"));
                Rows[i].HeaderCell.Style.ForeColor = RowHeadersDefaultCellStyle.ForeColor;
            }
            
            shotNumbers = new int[7];

            setRowHeaderTooltips();
        }

        public event ShotNumberValueChanged shotNumberValueChanged
        {
            add { shotNumberValueChangedHandler += value; }
            remove { shotNumberValueChangedHandler -= value; }
        }

        //Выдать значения автомат. последовательности
        public int[] getShotNumbers()
        {
            for (int i = 0; i < 7; i++)
            {
                // A cell holding the "not in use" text maps to 0, and any other cell is parsed as
                // a number, so "4" gives 4; every cell must hold a value.
                if (Rows[i].Cells[0].Value.ToString().Equals("0 " + resourceManager.GetString("notInUse")))
                {
                    shotNumbers[i] = 0;
                }
                else
                {
                    shotNumbers[i] = int.Parse(Rows[i].Cells[0].Value.ToString());
                }
            }
            // Callers get the internal array itself, so a later read or set changes what they
            // hold.
            return shotNumbers;
        }

        public int ColumnWidthSum
        {
            get
            {
                // Starts from the row header width and adds columnWidth once per column, so a 120
                // pixel header and one 80 pixel column give 200.
                int columnWidthSum = RowHeadersWidth;
                for(int i = 0; i < Columns.Count; i++)
                {
                    columnWidthSum += columnWidth;
                }

                return columnWidthSum;
            }
        }

        //Задать значения автомат. последовательности
        public void setShotNumbers(int[] shotNumbers)
        {
            this.shotNumbers = shotNumbers;
            // The array may be shorter than seven, and rows past its end keep their values; values
            // outside 0 to 5 give strings that are not among the column's items.
            for (int i = 0; i < shotNumbers.Length; i++)
            {
                if (shotNumbers[i] == 0)
                {
                    // Builds the same string as item 0, so getShotNumbers maps it back to 0.
                    Rows[i].Cells[0].Value = shotNumbers[i] + " " + resourceManager.GetString("notInUse");
                }
                else
                {
                    Rows[i].Cells[0].Value = shotNumbers[i] + "";
                }
            }
            Invalidate();
        }

        //Очистить таблицу
        public void clear()
        {
            // Only resets the cells; shotNumbers is rewritten on the next getShotNumbers call.
            for (int i = 0; i < Rows.Count; i++)
            {
                Rows[i].Cells[0].Value = "0 " + resourceManager.GetString("notInUse");
            }
        }

        //Установить ширину заголовков строк
        private void setRowHeaderWidth()
        {
            rowHeaderWidth = 0;                     
            SizeF size;
            Graphics graphics = CreateGraphics();
            for (int i = 0; i < rowCaptions.Length; i++)
            {
                size = graphics.MeasureString(rowCaptions[i], Font);

                // Each caption gets 20 pixels of padding, and the widest one wins: a widest
                // caption of 95.4 pixels gives 115.
                if (rowHeaderWidth < (int)(size.Width + 20))
                {
                    rowHeaderWidth = (int)(size.Width + 20);
                }
            }

            RowHeadersWidth = rowHeaderWidth;
        }

        //Установить всплывающие сообщения заголовков строк
        private void setRowHeaderTooltips()
        {
            for (int i = 0; i < rowHeaderTooltips.Length; i++)
            {
                Rows[i].HeaderCell.ToolTipText = rowHeaderTooltips[i];
            }
        }

        //Расчет ширины колонки
        private void calculateColumnWidth()
        {
            Graphics graphics = CreateGraphics();
            SizeF size;
            int columnStrWidth = 0;
            for(int i = 0; i < columnCaptions.Length; i++)
            {
                size = graphics.MeasureString(columnCaptions[i], Font);
                // Each caption gets 10 pixels of padding before the cap: a 120 pixel caption gives
                // 130, which is then cut to 100.
                if (columnStrWidth < (int)(size.Width + 10))
                {
                    columnStrWidth = (int)(size.Width + 10);
                }
            }

            columnWidth = columnStrWidth;

            if (columnWidth > MAX_COLUMN_WIDTH)
            {
                columnWidth = MAX_COLUMN_WIDTH;
            }
        }
        
        /// <summary>
        /// Removes the highlight from the cell so nothing looks selected once focus has moved away.
        /// </summary>
        private void BuildingBlocksSettingsChart_LostFocus(Object sender, EventArgs e)
        {
            ClearSelection();
        }

        private void BuildingBlocksSettingsChart_CurrentCellDirtyStateChanged(Object sender, EventArgs e)
        {
            // A combo box becomes dirty as soon as a new item is picked; committing here stores
            // the value before subscribers run, so getShotNumbers already sees it.
            if (IsCurrentCellDirty)
            {
                CommitEdit(DataGridViewDataErrorContexts.Commit);
                // Copies the delegate to a local so the null check and the call use the same
                // value.
                ShotNumberValueChanged handler = shotNumberValueChangedHandler;
                if (handler != null)
                {
                    handler(this);
                }
                // Leaving the cell ends the edit, so the next pick makes the cell dirty again and
                // raises the event again.
                CurrentCell = null;
            }
        }

        private void BuildingBlocksSettingsChart_RowPostPaint(Object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // Repaints the cells and the header without its content background, then draws the
            // caption itself, 10 pixels from the left and centred vertically.
            e.PaintCells(e.ClipBounds, DataGridViewPaintParts.All);
            e.PaintHeader(DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);
            // Used for the vertical centring: a 22 pixel row and a 15 pixel caption put the text
            // 3.5 pixels below the row top.
            SizeF rowHeaderSize = e.Graphics.MeasureString(rowCaptions[e.RowIndex], Font);
            Brush brush = new SolidBrush(RowHeadersDefaultCellStyle.ForeColor);
            Rows[e.RowIndex].HeaderCell.Style.ForeColor = RowHeadersDefaultCellStyle.ForeColor;
            e.Graphics.DrawString(rowCaptions[e.RowIndex], Font, brush, e.RowBounds.Location.X + 10, e.RowBounds.Location.Y + ((e.RowBounds.Height - rowHeaderSize.Height) / 2));
        }        
    }
}

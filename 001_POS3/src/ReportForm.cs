/*
 * Shows daily sales totals from the Bills table in the SQLite file data.db in the application's
 * startup folder, filtered by a date range, and can print them under a business header.
 * SetupLayout builds a five-row layout, wires the filter, print and close buttons, sets the range
 * to the last seven days and loads the report at once. LoadFilteredReport binds the query result
 * to the grid and sums its amounts into lblTotal. PrintReport then reads the grid rows and
 * lblTotal's text back, so the printed rows are those of the last load even if the pickers changed
 * since.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace POS3
{
    public class ReportForm : Form
    {
        private DateTimePicker fromDate, toDate;
        private DataGridView reportGrid;
        private Label lblTotal;
        private IContainer components = null;
        /// <summary>
        /// One document is reused for every preview. Its PrintPage handler is attached only once,
        /// in SetupLayout.
        /// </summary>
        private PrintDocument printDoc = new PrintDocument();
        /// <summary>
        /// The database file is located in the application's startup folder.
        /// </summary>
        private string dbPath = Path.Combine(Application.StartupPath, "data.db");

        public ReportForm()
        {
            InitializeComponent();
            this.Text = "Sales Report - HONEYCOMB POS 1.0";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;
            SetupLayout();
        }

        private void SetupLayout()
        {
            TableLayoutPanel layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 1,
                RowCount = 5,
                Padding = new Padding(20)
            };
            // Rows from top to bottom: filter bar, print button, grid (which takes all remaining
            // height), total label, close button.
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));

            // Top Filter Panel
            FlowLayoutPanel filterPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                Padding = new Padding(5),
                WrapContents = false,
                AutoSize = true
            };

            fromDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Font = new Font("Segoe UI", 12), Width = 130 };
            toDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Font = new Font("Segoe UI", 12), Width = 130 };

            var filterBtn = new Button
            {
                Text = "🔍 Filter",
                Font = new Font("Segoe UI", 12, FontStyle.Bold),
                Width = 100,
                Height = 40,
                BackColor = Color.LightSteelBlue
            };
            // Reloads using the picker values at the moment of the click.
            filterBtn.Click += (s, e) => LoadFilteredReport();

            filterPanel.Controls.Add(new Label { Text = "From:", Font = new Font("Segoe UI", 12), AutoSize = true, Padding = new Padding(0, 10, 5, 0) });
            filterPanel.Controls.Add(fromDate);
            filterPanel.Controls.Add(new Label { Text = "To:", Font = new Font("Segoe UI", 12), AutoSize = true, Padding = new Padding(15, 10, 5, 0) });
            filterPanel.Controls.Add(toDate);
            filterPanel.Controls.Add(filterBtn);

            layout.Controls.Add(filterPanel, 0, 0);

            // Print Button
            var printBtn = new Button
            {
                Text = "🖨️ Print",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                Height = 40,
                Width = 120,
                BackColor = Color.LightGreen
            };
            // Showing the preview makes printDoc raise PrintPage, which runs PrintReport. The
            // dialog is disposed when it closes.
            printBtn.Click += (s, e) => { using (var preview = new PrintPreviewDialog { Document = printDoc }) preview.ShowDialog(); };
            layout.Controls.Add(printBtn, 0, 1);

            // Report Grid
            reportGrid = new DataGridView
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                Font = new Font("Segoe UI", 12)
            };
            layout.Controls.Add(reportGrid, 0, 2);

            lblTotal = new Label
            {
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleRight
            };
            layout.Controls.Add(lblTotal, 0, 3);

            var closeBtn = new Button
            {
                Text = "❌ Close",
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                Height = 40,
                Width = 120,
                BackColor = Color.LightCoral
            };
            closeBtn.Click += (s, e) => Close();
            layout.Controls.Add(closeBtn, 0, 4);

            this.Controls.Add(layout);

            // Attached here once. A second attachment would run the drawing code twice per page.
            printDoc.PrintPage += PrintReport;

            // ✅ DEFAULT FILTER SETUP
            fromDate.Value = DateTime.Today.AddDays(-7);
            // Both pickers must hold their defaults before the first load, because
            // LoadFilteredReport reads them.
            toDate.Value = DateTime.Today;

            // Runs during construction, so the database is queried before the form is first shown.
            // A failure to open it surfaces from the constructor.
            LoadFilteredReport(); // ✅ Show last 7 days on open
        }

        private void LoadFilteredReport()
        {
            // A new connection is opened for each load, and the using block closes it after the
            // grid is filled.
            using (var conn = new SQLiteConnection($"Data Source={dbPath};Version=3;"))
            {
                conn.Open();
                // DATE() strips the time part so bills group by calendar day. BETWEEN includes
                // both ends, so a range from two days ago to today covers three days. Days with no
                // bills produce no row.
                string query = @"
                        SELECT 
                            DATE(Date) AS 'Date',
                            COUNT(*) AS 'Total Bills',
                            SUM(Total) AS 'Total Amount'
                        FROM Bills
                        WHERE DATE(Date) BETWEEN DATE(@from) AND DATE(@to)
                        GROUP BY DATE(Date)
                        ORDER BY DATE(Date) DESC;
                    ";

                SQLiteCommand cmd = new SQLiteCommand(query, conn);
                // Dates are passed as yyyy-MM-dd text so they compare correctly with the date
                // strings DATE() returns.
                cmd.Parameters.AddWithValue("@from", fromDate.Value.ToString("yyyy-MM-dd"));
                cmd.Parameters.AddWithValue("@to", toDate.Value.ToString("yyyy-MM-dd"));

                SQLiteDataAdapter adapter = new SQLiteDataAdapter(cmd);
                DataTable dt = new DataTable();
                adapter.Fill(dt);

                // The column aliases become the grid headers. PrintReport reads cells by position
                // 0, 1, 2, so it depends on this column order.
                reportGrid.DataSource = dt;

                decimal total = 0;
                foreach (DataRow row in dt.Rows)
                {
                    // Going through ToString and TryParse accepts whatever numeric type SQLite
                    // returns for SUM. A DBNull cell fails to parse and is skipped.
                    if (decimal.TryParse(row["Total Amount"].ToString(), out decimal amt))
                        total += amt;
                }
                // The currency is looked up again on each load.
                string currencySymbol = DatabaseHelper.GetCurrency();
                lblTotal.Text = $"Total Sales: {currencySymbol}{total:N2}";

            }
        }


        private void PrintReport(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;
            int pageWidth = e.PageBounds.Width;
            // yPos is the running vertical position on the page. Each section draws at it and then
            // advances it.
            int yPos = 40;

            // Logo & Business Info
            string logoPath = Path.Combine(Application.StartupPath, "logo.png");
            // The tuple order matters: business name, address, contact number, then GST number.
            var (businessName, address, contactNo, gstNo) = DatabaseHelper.GetBusinessInfo();

            using Font headerFont = new Font("Segoe UI", 14, FontStyle.Bold);
            using Font normalFont = new Font("Segoe UI", 10);
            Brush textBrush = Brushes.Black;
            Image logo = null;

            int logoWidth = 80;
            int logoHeight = 80;

            // ✅ Load Logo
            if (File.Exists(logoPath))
                logo = Image.FromFile(logoPath);

            // ✅ Measure Texts
            SizeF bizSize = g.MeasureString(businessName.ToUpper(), headerFont);
            SizeF addrSize = g.MeasureString(address, normalFont);
            SizeF contactSize = g.MeasureString("📞 " + contactNo + "    GSTIN: " + gstNo, normalFont);

            // The widest of the three header lines sets the width of the text block used for
            // centring.
            int maxTextWidth = (int)Math.Max(Math.Max(bizSize.Width, addrSize.Width), contactSize.Width);
            int textGap = 20;

            int totalHeaderWidth = logo != null ? logoWidth + textGap + maxTextWidth : maxTextWidth;
            // Centres the logo and text together as one block. For example, a page width of 850
            // with logo 80, gap 20 and text 300 gives startX = (850 - 400) / 2 = 225.
            int startX = (pageWidth - totalHeaderWidth) / 2;

            // ✅ Draw Logo
            if (logo != null)
                g.DrawImage(logo, startX, yPos, logoWidth, logoHeight);

            // ✅ Draw Texts
            int textX = logo != null ? startX + logoWidth + textGap : startX;
            int textY = yPos;

            g.DrawString(businessName.ToUpper(), headerFont, textBrush, textX, textY); textY += 25;
            g.DrawString(address, normalFont, textBrush, textX, textY); textY += 20;
            g.DrawString("📞 " + contactNo + "    GSTIN: " + gstNo, normalFont, textBrush, textX, textY); textY += 25;

            // Advances by the logo height plus 10 whether or not a logo was drawn. The three text
            // lines start 0, 25 and 45 below yPos, inside that 80-unit band.
            yPos += logoHeight + 10;

            // ✅ Date Range
            string dateRangeText = $"Date Range: {fromDate.Value.ToShortDateString()} to {toDate.Value.ToShortDateString()}";
            SizeF rangeSize = g.MeasureString(dateRangeText, normalFont);
            // Centred on the page using its own measured width.
            float rangeX = (pageWidth - rangeSize.Width) / 2;
            g.DrawString(dateRangeText, normalFont, textBrush, rangeX, yPos);
            yPos += 30;

            // ✅ Separator
            g.DrawLine(Pens.Black, 60, yPos, pageWidth - 60, yPos);
            yPos += 5;

            // ✅ Headings
            using Font gridHeader = new Font("Segoe UI", 10, FontStyle.Bold);
            // Fixed x positions are shared by the headings and every row, so the columns line up.
            int colDate = 100, colBills = 300, colAmt = 500;

            g.DrawString("Date", gridHeader, Brushes.Black, colDate, yPos);
            g.DrawString("Total Bills", gridHeader, Brushes.Black, colBills, yPos);
            g.DrawString("Total Amount", gridHeader, Brushes.Black, colAmt, yPos);
            yPos += 25;

            foreach (DataGridViewRow row in reportGrid.Rows)
            {
                if (row.IsNewRow) continue;

                string date = row.Cells[0]?.Value?.ToString();
                string bills = row.Cells[1]?.Value?.ToString();
                string currencySymbol = DatabaseHelper.GetCurrency();
                // Convert.ToDecimal turns the stored SUM value into a decimal for N2 formatting.
                // For example, 1234.5 prints as 1,234.50 after the currency symbol.
                string amount = $"{currencySymbol}{Convert.ToDecimal(row.Cells[2].Value):N2}";

                g.DrawString(date, normalFont, Brushes.Black, colDate, yPos);
                g.DrawString(bills, normalFont, Brushes.Black, colBills, yPos);
                g.DrawString(amount, normalFont, Brushes.Black, colAmt, yPos);
                yPos += 25;
            }

            // ✅ Total

            yPos += 10;
            // Reuses the on-screen total text, drawn 20 units left of the amount column.
            g.DrawString(lblTotal.Text, headerFont, Brushes.DarkGreen, colAmt - 20, yPos);
            // The logo is loaded on each page render and released here, so the image file is not
            // kept open.
            logo?.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(800, 450);
            Text = "ReportForm";
        }
    }
}

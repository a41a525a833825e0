/*
 * Shows bill payments and ledger entries from the local SQLite file for a chosen date range, with
 * credit, debit and balance totals, a printable report and drill-down into a bill's items.
 * LoadAccounts runs at construction and on each Filter click, binding a fresh DataTable to the
 * grid and rewriting the totals label. Printing reads the grid rather than the database, so it
 * reflects the last load, and printRowIndex carries its position from page to page.
 * Double-clicking a bill row opens BillDetailForm for that bill.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SQLite;

namespace POS3
{
    public class AccountsForm : Form
    {
        /// <summary>
        /// The currency symbol is read once, as the form is created and before the constructor body
        /// runs, so a currency changed later appears only in a newly opened form.
        /// </summary>
        private string currencySymbol = DatabaseHelper.GetCurrency();

        private DataGridView dgvAccounts;
        private Label lblTotals;
        private DateTimePicker fromDate, toDate;
        private System.ComponentModel.IContainer components;

        private System.Drawing.Printing.PrintDocument printDoc = new System.Drawing.Printing.PrintDocument();
        /// <summary>
        /// This is the index of the next grid row to print. PrintPage resumes from it, and it is
        /// reset to 0 at BeginPrint and after the final page, so every print run starts at the
        /// first row.
        /// </summary>
        private int printRowIndex = 0;

        public AccountsForm()
        {
            InitializeComponent();
            this.Text = "Accounts Summary - VELMETRA BEE POS";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;
            // SetupLayout must run before LoadAccounts. LoadAccounts reads the date pickers and
            // writes lblTotals and dgvAccounts, which exist only after SetupLayout, and the first
            // load uses the default range that SetupLayout sets at its end.
            SetupLayout();
            LoadAccounts();
        }

private void SetupLayout()
{
   var table = new TableLayoutPanel
{
    Dock = DockStyle.Fill,
    ColumnCount = 1,
    RowCount = 5,
    Padding = new Padding(20)
};
table.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));  // Filter Panel
table.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));  // Print Panel
table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));  // DataGrid
table.RowStyles.Add(new RowStyle(SizeType.Absolute, 40));  // Totals
table.RowStyles.Add(new RowStyle(SizeType.Absolute, 60));  // Close Button

// === Filter Panel ===
var filterPanel = new FlowLayoutPanel
{
    Dock = DockStyle.Fill,
    FlowDirection = FlowDirection.LeftToRight
};

fromDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Font = new Font("Segoe UI", 12) };
toDate = new DateTimePicker { Format = DateTimePickerFormat.Short, Font = new Font("Segoe UI", 12) };

filterPanel.Controls.Add(new Label { Text = "From:", Font = new Font("Segoe UI", 12), AutoSize = true, Padding = new Padding(0, 8, 0, 0) });
filterPanel.Controls.Add(fromDate);
filterPanel.Controls.Add(new Label { Text = "To:", Font = new Font("Segoe UI", 12), AutoSize = true, Padding = new Padding(10, 8, 0, 0) });
filterPanel.Controls.Add(toDate);

var filterButton = new Button
{
    Text = "🔍 Filter",
    Font = new Font("Segoe UI", 12),
    Height = 36,
    Width = 100
};
filterButton.Click += (s, e) => LoadAccounts();
filterPanel.Controls.Add(filterButton);

table.Controls.Add(filterPanel, 0, 0);

// === Print Panel ===
var printPanel = new FlowLayoutPanel
{
    Dock = DockStyle.Fill,
    FlowDirection = FlowDirection.LeftToRight
};

var btnPrint = new Button
{
    Text = "🖨️ Print",
    Font = new Font("Segoe UI", 12),
    Height = 40,
    Width = 120,
    BackColor = Color.LightGray
};
printPanel.Controls.Add(btnPrint);

// Each click builds a fresh preview over the shared printDoc and disposes it once the modal dialog
// closes. Rendering the preview fires BeginPrint, so paging always starts at row 0.
btnPrint.Click += (s, e) =>
{
    var previewDialog = new PrintPreviewDialog
    {
        Document = printDoc
    };
    using (previewDialog) previewDialog.ShowDialog();
};

table.Controls.Add(printPanel, 0, 1);

// === DataGridView ===
dgvAccounts = new DataGridView
{
    Dock = DockStyle.Fill,
    ReadOnly = true,
    AllowUserToAddRows = false,
    SelectionMode = DataGridViewSelectionMode.FullRowSelect,
    AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
    Font = new Font("Segoe UI", 12),
    RowTemplate = { Height = 40 },
    BorderStyle = BorderStyle.Fixed3D
};
table.Controls.Add(dgvAccounts, 0, 2);

// A bill row opens its items
dgvAccounts.CellDoubleClick += (s, e) =>
{
    if (e.RowIndex < 0) return;
    DataGridViewRow row = dgvAccounts.Rows[e.RowIndex];
    // Only bill rows drill down. For these rows the Date cell holds the bill's stored date text
    // and the Notes cell holds its payment method, and BillDetailForm uses these two values to
    // find the bill.
    if (row.Cells["Type"].Value?.ToString() == "Bill Payment")
        using (var detail = new BillDetailForm(row.Cells["Date"].Value.ToString(), row.Cells["Notes"].Value.ToString()))
            if (!detail.IsDisposed) detail.ShowDialog(); // a form that found no bill has closed itself
};

// === Totals Label ===
lblTotals = new Label
{
    Dock = DockStyle.Fill,
    Font = new Font("Segoe UI", 14, FontStyle.Bold),
    TextAlign = ContentAlignment.MiddleRight
};
table.Controls.Add(lblTotals, 0, 3);

// === Close Button ===
var btnClose = new Button
{
    Text = "❌ Close",
    Font = new Font("Segoe UI", 14),
    Height = 40,
    Width = 120,
    BackColor = Color.LightCoral
};
btnClose.Click += (s, e) => this.Close();
table.Controls.Add(btnClose, 0, 4);

// === Add all to form ===
this.Controls.Add(table);

// === Assign Print Events ===
printDoc.BeginPrint += (s, e) => printRowIndex = 0;
printDoc.PrintPage += PrintDoc_PrintPage;

// === Default Dates ===
fromDate.Value = DateTime.Today.AddDays(-7);
// The default range runs from seven days ago through today. Both ends are included because the
// query compares with BETWEEN.
toDate.Value = DateTime.Today;
}

        private void LoadAccounts()
        {
            // The columns are declared before Fill so that Amount is decimal. Fill maps the
            // query's aliased columns onto these by name, and the grid later finds cells by the
            // same names.
            DataTable dt = new DataTable();
            dt.Columns.Add("Date");
            dt.Columns.Add("Type");
            dt.Columns.Add("Particular");
            dt.Columns.Add("Amount", typeof(decimal));
            dt.Columns.Add("Notes");

            decimal totalCredit = 0, totalDebit = 0;

            using (var conn = new SQLiteConnection("Data Source=data.db;Version=3;"))
            {
                conn.Open();

                // Both halves compare the first ten characters of the stored Date text with
                // yyyy-MM-dd strings, so a value stored as yyyy-MM-dd HH:mm matches by its day
                // alone. Any Ledger type other than 'Credit' is labelled 'Expense'. UNION ALL
                // keeps every row, and ORDER BY sorts the Date text newest first.
                string query = @"
                SELECT Date, 'Bill Payment' AS Type, 'Customer Bill' AS Particular, Total AS Amount, PaymentMethod AS Notes 
                FROM Bills 
                WHERE substr(Date, 1, 10) BETWEEN @from AND @to

                UNION ALL

                SELECT Date, CASE Type WHEN 'Credit' THEN 'Credit' ELSE 'Expense' END AS Type, Particular, Amount, Notes 
                FROM Ledger 
                WHERE substr(Date, 1, 10) BETWEEN @from AND @to

                ORDER BY Date DESC";

                SQLiteCommand cmd = new SQLiteCommand(query, conn);
                // Formatting both pickers as yyyy-MM-dd drops their time parts and produces the
                // same text form that the substr calls compare against.
                cmd.Parameters.AddWithValue("@from", fromDate.Value.ToString("yyyy-MM-dd"));
                cmd.Parameters.AddWithValue("@to", toDate.Value.ToString("yyyy-MM-dd"));

                SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                da.Fill(dt);
            }

            // Calculate Totals
            foreach (DataRow row in dt.Rows)
            {
                decimal amount = Convert.ToDecimal(row["Amount"]);
                string type = row["Type"].ToString();
                // The query yields only three types, so each row lands in exactly one total. For
                // example, a 500 bill and a 200 credit against a 150 expense give credit 700,
                // debit 150 and balance 550.
                if (type == "Bill Payment" || type == "Credit") totalCredit += amount;
                if (type == "Expense") totalDebit += amount;
            }

            lblTotals.Text = $"💰 Total Credit: {currencySymbol}{totalCredit:N2}    💸 Total Debit: {currencySymbol}{totalDebit:N2}    📊 Balance: {currencySymbol}{(totalCredit - totalDebit):N2}";
            dgvAccounts.DataSource = dt;
        }

        /// <summary>
        /// Each call draws one page: the business header from DatabaseHelper, the column titles and
        /// a rule, then grid rows from printRowIndex onward. After any row that ends below 60 units
        /// above the bottom margin, it saves the next index, sets HasMorePages and returns. The
        /// header therefore repeats on every page and the totals boxes appear only on the last. If
        /// the final row crosses that line, the next page holds only the header and the totals.
        /// </summary>
        private void PrintDoc_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
{
    // Setup fonts
    using Font titleFont = new Font("Segoe UI", 14, FontStyle.Bold);
    using Font subFont = new Font("Segoe UI", 10);
    using Font rowFont = new Font("Segoe UI", 9);

    int y = 20;
    int pageLeft = e.MarginBounds.Left;
    int pageRight = pageLeft + e.MarginBounds.Width;

    var rightAlign = new StringFormat { Alignment = StringAlignment.Far };
    var leftAlign = new StringFormat { Alignment = StringAlignment.Near };
    var centerAlign = new StringFormat { Alignment = StringAlignment.Center };

    // 🔹 Business Info from Database
    var (name, address, phone, gst) = DatabaseHelper.GetBusinessInfo();

    // 🔹 Business Header
    string headerImage = System.IO.Path.Combine(Application.StartupPath, "logo.png");
    // The logo is drawn 80 units square, centered on the margin area. With margin Left 100 and
    // Width 650 the center is 425, so the image starts at 385.
    if (System.IO.File.Exists(headerImage))
{
    using System.Drawing.Image logo = System.Drawing.Image.FromFile(headerImage);
    e.Graphics.DrawImage(logo, pageLeft + (pageRight - pageLeft) / 2 - 40, y, 80, 80);
    y += 90;
}
    e.Graphics.DrawString(name, titleFont, Brushes.Black, (pageLeft + pageRight) / 2, y, centerAlign);
    y += 25;
    e.Graphics.DrawString(address, subFont, Brushes.Black, (pageLeft + pageRight) / 2, y, centerAlign);
    y += 20;
    e.Graphics.DrawString($"Phone: {phone}  |  GST: {gst}", subFont, Brushes.Black, (pageLeft + pageRight) / 2, y, centerAlign);
    y += 30;

    // 🔹 Table Settings
    int xDate = 60;
    // Date, Type and Particular start at fixed x positions 60, 160 and 260. Amount is
    // right-aligned at 520, and Notes is right-aligned 20 units inside the right margin, which is
    // 730 for 100-unit margins on an 850-wide page.
    int xType = xDate + 100;
    int xParticular = xType + 100;
    int xAmount = xParticular + 260;
    int xNotes = e.MarginBounds.Right - 20;

    // 🔹 Columns Header
    e.Graphics.DrawString("Date", rowFont, Brushes.Black, xDate, y, leftAlign);
    e.Graphics.DrawString("Type", rowFont, Brushes.Black, xType, y, leftAlign);
    e.Graphics.DrawString("Particular", rowFont, Brushes.Black, xParticular, y, leftAlign);
    e.Graphics.DrawString("Amount", rowFont, Brushes.Black, xAmount, y, rightAlign);
    e.Graphics.DrawString("Notes", rowFont, Brushes.Black, xNotes, y, rightAlign);
    y += 22;
    e.Graphics.DrawLine(Pens.Black, pageLeft, y, pageLeft + e.MarginBounds.Width, y);
    y += 10;

    // 🔹 Table Rows
   for (int r = printRowIndex; r < dgvAccounts.Rows.Count; r++)
{
    DataGridViewRow row = dgvAccounts.Rows[r];
    if (row.IsNewRow) continue;

    string date = Convert.ToDateTime(row.Cells["Date"].Value).ToString("yyyy-MM-dd");
    string type = row.Cells["Type"].Value?.ToString();
    string particular = row.Cells["Particular"].Value?.ToString();
    string amount = $"{currencySymbol}{Convert.ToDecimal(row.Cells["Amount"].Value):N2}";
    string notes = row.Cells["Notes"].Value?.ToString();

    // Particular wraps within 520-260-10 = 250 units so it stays clear of the right-aligned
    // Amount. Date and type go on the first wrapped line and amount and notes on the last. Each
    // line adds 18, so a three-line entry takes 54 units.
    string[] lines = WrapText(e.Graphics, particular, rowFont, xAmount - xParticular - 10);
    int totalLines = lines.Length;
    int lineHeight = 18;

    for (int i = 0; i < totalLines; i++)
    {
        if (i == 0)
        {
            e.Graphics.DrawString(date, rowFont, Brushes.Black, xDate, y, leftAlign);
            e.Graphics.DrawString(type, rowFont, Brushes.Black, xType, y, leftAlign);
        }
        e.Graphics.DrawString(lines[i], rowFont, Brushes.Black, xParticular, y, leftAlign);

        if (i == totalLines - 1)
        {
            e.Graphics.DrawString(amount, rowFont, Brushes.Black, xAmount, y, rightAlign);
            e.Graphics.DrawString(notes, rowFont, Brushes.Black, xNotes, y, rightAlign);
        }
        y += lineHeight;
    }

    // The check runs only after the whole row is drawn, so a row may extend into the 60-unit band.
    // With Bottom at 1000, a row ending at 950 stays on this page and the next page starts at r +
    // 1.
    if (y > e.MarginBounds.Bottom - 60)
    {
        printRowIndex = r + 1;
        e.HasMorePages = true;
        return;
    }
}
    printRowIndex = 0;

    // === TOTALS ===
    decimal totalCredit = 0, totalDebit = 0;

    // The totals are recomputed from the grid rows. Because the query yields only three types,
    // sending every type other than bills and credits to debit gives the same split as
    // LoadAccounts.
    foreach (DataGridViewRow row in dgvAccounts.Rows)
    {
        if (row.IsNewRow) continue;

        decimal amt = Convert.ToDecimal(row.Cells["Amount"].Value);
        string type = row.Cells["Type"].Value.ToString();
        if (type == "Bill Payment" || type == "Credit") totalCredit += amt;
        else totalDebit += amt;
    }

    decimal balance = totalCredit - totalDebit;
    int totalY = y + 10;

    // 🔲 Boxed Area for Totals
    int boxWidth = (e.MarginBounds.Right - e.MarginBounds.Left) / 3;
Rectangle boxCredit = new Rectangle(e.MarginBounds.Left, totalY, boxWidth, 30);
Rectangle boxDebit = new Rectangle(e.MarginBounds.Left + boxWidth, totalY, boxWidth, 30);
Rectangle boxBalance = new Rectangle(e.MarginBounds.Left + 2 * boxWidth, totalY, boxWidth, 30);


    e.Graphics.DrawRectangle(Pens.Black, boxCredit);
    e.Graphics.DrawRectangle(Pens.Black, boxDebit);
    e.Graphics.DrawRectangle(Pens.Black, boxBalance);

    // ✍️ Print Amounts (Centered)
    using Font totalFont = new Font("Segoe UI", 10, FontStyle.Bold);

    var leftCenter = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };

    e.Graphics.DrawString($"💰 Credit: {currencySymbol}{totalCredit:N2}", totalFont, Brushes.DarkGreen, boxCredit, leftCenter);
    e.Graphics.DrawString($"💸 Debit: {currencySymbol}{totalDebit:N2}", totalFont, Brushes.DarkRed, boxDebit, leftCenter);

    Brush balanceBrush = (balance >= 0) ? Brushes.Green : Brushes.Red;
    string label = (balance >= 0) ? $"📊 Profit: {currencySymbol}{balance:N2}" : $"📉 Loss: {currencySymbol}{Math.Abs(balance):N2}";

    e.Graphics.DrawString(label, totalFont, balanceBrush, boxBalance, leftCenter);
}


        /// <summary>
        /// This is a greedy word wrap. Words split on single spaces are appended while the measured
        /// line stays narrower than maxWidth; otherwise the line is flushed and the word starts a
        /// new one. A word wider than maxWidth is not broken. Empty text yields one empty line, so
        /// callers always get at least one element.
        /// </summary>
        private string[] WrapText(Graphics g, string text, Font font, int maxWidth)
        {
            List<string> lines = new List<string>();
            string[] words = text.Split(' ');
            string line = "";

            foreach (var word in words)
            {
                string testLine = string.IsNullOrEmpty(line) ? word : line + " " + word;
                if (g.MeasureString(testLine, font).Width < maxWidth)
                    line = testLine;
                else
                {
                    lines.Add(line);
                    line = word;
                }
            }
            if (!string.IsNullOrEmpty(line) || lines.Count == 0)
                lines.Add(line);
            return lines.ToArray();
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
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Text = "AccountsForm";
        }
    }
}

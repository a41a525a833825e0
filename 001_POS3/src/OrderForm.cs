/*
 * Runs the order screen for one table as a three-column window: category buttons, the item buttons
 * of the chosen category, and a bill panel with action buttons and a running total. The bill lives
 * in the billItems list. Item clicks and the plus, minus and remove buttons change that list and
 * then call RefreshBill, which rebuilds every row and the total from it. The print buttons render
 * the same list through PrintDocument handlers shown in a preview dialog, and the pay button hands
 * it to PaymentForm and saves it when payment completes. Table status on the owning Form1 is
 * updated by matching the table name recovered from the window title.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;

namespace POS3
{
    public class OrderForm : Form
    {
        string tableGroup = "";
        private FlowLayoutPanel categoryPanel;
        private FlowLayoutPanel itemPanel;
        private Panel billPanel;
        private FlowLayoutPanel billItemsPanel;
        private Label lblTotal;
        /// <summary>
        /// Row that the plus, minus and remove buttons act on. RefreshBill matches it by reference
        /// to highlight it, and it is reset to null when that item is removed or the bill is
        /// cleared.
        /// </summary>
        private BillItem selectedBillItem = null;
        /// <summary>
        /// Passed unchanged to DatabaseHelper.SaveBill when payment completes; it is an empty
        /// string when the constructor's optional argument is omitted.
        /// </summary>
        private string selectedDeliveryPlatform = "";
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The KOT and BAR documents get their PrintPage handler and paper size on each button
        /// click, not here.
        /// </summary>
        private PrintDocument printDocumentKOT = new PrintDocument();
        private PrintDocument printDocumentBAR = new PrintDocument();


        // store per-row labels
        private Dictionary<string, Label> qtyLabels = new Dictionary<string, Label>();
        /// <summary>
        /// Both maps are keyed by item name, so two rows with the same name share one entry and the
        /// later row wins; both are cleared and refilled on every RefreshBill.
        /// </summary>
        private Dictionary<string, Label> priceLabels = new Dictionary<string, Label>();

        private List<BillItem> billItems = new List<BillItem>(); // working bill we rebuild from
        private PrintDocument printDocumentCustomer = new PrintDocument();
        /// <summary>
        /// Read once when the form is created and placed before every amount on screen and on the
        /// receipt.
        /// </summary>
        private string currencySymbol = DatabaseHelper.GetCurrency();
        /// <summary>
        /// The constructor only stores state and sizes the customer receipt; SetupLayout builds the
        /// controls later. previousBill is kept by reference, not copied, so adding, changing or
        /// clearing items here also changes the caller's list; null starts an empty bill.
        /// </summary>
        public OrderForm(string tableName, List<BillItem> previousBill, string deliveryPlatform = "")
        {
            InitializeComponent();
            // PaperSize is in hundredths of an inch, so the receipt is 2.8 inches wide and 10
            // inches long; the print handlers lay out text against the same width of 280.
            printDocumentCustomer.DefaultPageSettings.PaperSize = new PaperSize("Receipt", 280, 1000);
            // The title is later the only source of the table name: other handlers strip the ORDER
            // - prefix from Text to recover it, so the recovered name is in uppercase.
            this.Text = $"ORDER - {tableName.ToUpper()}";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;

            // initialize working bill from passed previousBill
            this.billItems = (previousBill != null) ? previousBill : new List<BillItem>();
            selectedDeliveryPlatform = deliveryPlatform;
            if (tableName.Contains(" "))
            {
                tableGroup = tableName.Split(' ')[0];
            }

            // Shown fires once, after the window is first displayed maximized, so the controls are
            // built at full size; RefreshBill sizes each bill row from billItemsPanel's client
            // width at that point.
            this.Shown += (s, e) => SetupLayout();
        }

        private void SetupLayout()
        {
            // Removes whatever InitializeComponent added before the three-column layout is
            // installed.
            this.Controls.Clear();

            TableLayoutPanel mainLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 3
            };
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));
            mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33f));

            categoryPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.Moccasin,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = true,
                Padding = new Padding(10)
            };

            itemPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.PaleTurquoise,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = true,
                Padding = new Padding(10)
            };

            billPanel = new Panel
            {
                Dock = DockStyle.Fill,
                BackColor = Color.Beige
            };

            TableLayoutPanel billSplitLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                RowCount = 3
            };
            // The bill column splits into the scrolling item rows, a fixed 200-pixel band for the
            // eight action buttons in a 4 by 2 grid, and a 40-pixel total line.
            billSplitLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 70f));
            billSplitLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 200f));
            billSplitLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 40f));

            billItemsPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                AutoScroll = true,
                BackColor = Color.White,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false
            };

            TableLayoutPanel billButtons = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 4,
                RowCount = 2,
                Padding = new Padding(10)
            };
            for (int i = 0; i < 4; i++)
                billButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25f));
            billButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
            billButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));

            // The buttons fill the 4 by 2 grid row by row: add, subtract, remove and print bill on
            // top, and KOT, BAR, pay and back below.
            var buttons = new Button[]
    {
    CreateBillButton("➕", () => {
        // Each quantity button acts only on the selected row and does nothing when no row is
        // selected.
        if (selectedBillItem != null)
        {
            selectedBillItem.Quantity++;
            RefreshBill();
        }
    }),
    CreateBillButton("➖", () => {
        // Quantity stops at 1, so the remove button is the only way to drop a row.
        if (selectedBillItem != null && selectedBillItem.Quantity > 1)
        {
            selectedBillItem.Quantity--;
            RefreshBill();
        }
    }),
    CreateBillButton("❌", () => {
        if (selectedBillItem != null)
        {
            billItems.Remove(selectedBillItem);
            // Cleared so that no button keeps pointing at an item that is no longer in the list.
            selectedBillItem = null;
            RefreshBill();
        }
    }),
    CreateBillButton("🧾", () => {
        // Printing the customer bill is refused until DatabaseHelper reports activation; the
        // activation form opens modally, and the click ends after it closes.
        if (!DatabaseHelper.IsActivated())
        {
            MessageBox.Show("🚫 Activation required to print the bill.\nPlease activate your product first.",
                            "Not Activated", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            using (var activation = new ActivationForm()) activation.ShowDialog();
            return;
        }

        // Detaching before attaching keeps exactly one PrintCustomerBill handler on the shared
        // document however often the button is pressed; otherwise each earlier click would add
        // another drawing pass on the same page.
        printDocumentCustomer.PrintPage -= PrintCustomerBill;
        printDocumentCustomer.PrintPage += PrintCustomerBill;

        var preview = new PrintPreviewDialog { Document = printDocumentCustomer };
        using (preview) preview.ShowDialog();

        // Runs after the preview closes, whether or not the user printed from it, and marks the
        // table Unpaid. The key is found by a case-insensitive walk over TableStatuses, because
        // the title holds the name in uppercase.
        if (this.Owner is Form1 mainForm)
        {
            string tableNameOnly = this.Text.Replace("ORDER - ", "").Trim();

            foreach (var key in mainForm.TableStatuses.Keys)
            {
                if (string.Equals(key, tableNameOnly, StringComparison.OrdinalIgnoreCase))
                {
                    mainForm.UpdateTableStatus(key, TableStatus.Unpaid); // aka Billed
                    break;
                }
            }
        }
    }),
        CreateBillButton("🍽️ KOT",() => {
    // Uses the same detach-then-attach pattern as the customer bill; the paper size is set to 280
    // by 1000 again on every click.
    printDocumentKOT.PrintPage -= PrintKOTBill;
    printDocumentKOT.PrintPage += PrintKOTBill;
    printDocumentKOT.DefaultPageSettings.PaperSize = new PaperSize("KOT", 280, 1000);
    var kotPreview = new PrintPreviewDialog { Document = printDocumentKOT };
    using (kotPreview) kotPreview.ShowDialog();
    }),
    CreateBillButton("🍷 BAR", () => {
    printDocumentBAR.PrintPage -= PrintBARBill;
    printDocumentBAR.PrintPage += PrintBARBill;
    printDocumentBAR.DefaultPageSettings.PaperSize = new PaperSize("BAR", 280, 1000);
    var barPreview = new PrintPreviewDialog { Document = printDocumentBAR };
    using (barPreview) barPreview.ShowDialog();
    }),
    CreateBillButton("💳", () => {
        // An empty bill stops here, so PaymentForm is never opened with a zero total.
        if (billItems.Count == 0)
        {
            MessageBox.Show("No items to pay for.");
            return;
        }

        // 🔥 Calculate total
        var total = billItems.Sum(b => b.Price * b.Quantity);

        // 🔥 Open PaymentForm with total + IMPORTANT billItems
        var paymentForm = new PaymentForm(total, billItems);

        // The handler is attached before the modal ShowDialog below, so it is in place for the
        // whole time the payment form is open. BeginInvoke queues the work on this form's UI
        // thread instead of running it inside PaymentForm's event.
        paymentForm.PaymentCompleted += (method, amount) =>
        {
            this.BeginInvoke(new Action(() =>
            {
                // SaveBill runs first. If it throws, the message box reports the error and the
                // bill and table status stay as they were, so the pay button can be pressed again.
                try
                {
                    // ✅ Save bill with delivery platform
                    DatabaseHelper.SaveBill(billItems, amount, method, selectedDeliveryPlatform);

                    MessageBox.Show($"Paid {currencySymbol}{amount:N2} via {method}!");

                    // ✅ Update table status
                    if (this.Owner is Form1 mainForm)
                    {
                        string tableNameOnly = this.Text.Replace("ORDER - ", "").Trim();

                        foreach (var key in mainForm.TableStatuses.Keys)
                        {
                            if (string.Equals(key, tableNameOnly, StringComparison.OrdinalIgnoreCase))
                            {
                                // The table shows Paid first. A WinForms timer on the UI thread
                                // switches it to Vacant 1.5 seconds later and stops itself on that
                                // first tick.
                                mainForm.UpdateTableStatus(key, TableStatus.Paid);
                                mainForm.Refresh();

                                var timer = new Timer();
                                timer.Interval = 1500;

                                timer.Tick += (s, args) =>
                                {
                                    timer.Stop();
                                    mainForm.UpdateTableStatus(key, TableStatus.Vacant);
                                };

                                timer.Start();
                                break;
                            }
                        }
                    }

                    // ✅ Clear bill
                    billItems.Clear();
                    // The Clear above also empties the list the caller passed to the constructor,
                    // because the form holds that list by reference.
                    selectedBillItem = null;
                    RefreshBill();

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Database Error\nFailed to save bill: " + ex.Message);
                }
            }));
        };

        // ShowDialog blocks this click handler until the payment form closes, and the using block
        // then disposes the form.
        using (paymentForm) paymentForm.ShowDialog();
}),
        CreateBillButton("⬅️", () => {
            // Back leaves the table Vacant when the bill is empty and Occupied otherwise, then
            // closes; without a Form1 owner it only closes. The name is passed as recovered from
            // the title, in uppercase, with no key lookup.
            if (this.Owner is Form1 mainForm)
            {
                // Extract table name only (remove "ORDER - " prefix)
                string tableNameOnly = this.Text.Replace("ORDER - ", "").Trim();
                if (billItems.Count == 0)
                {
                    mainForm.UpdateTableStatus(tableNameOnly, TableStatus.Vacant);
                }
                else
                {
                    mainForm.UpdateTableStatus(tableNameOnly, TableStatus.Occupied);
                }
            }
            this.Close();
        })
    };

            foreach (var btn in buttons)
                billButtons.Controls.Add(btn);

            // The placeholder text is replaced by UpdateTotal when RefreshBill runs at the end of
            // this method, using the configured currency symbol.
            lblTotal = new Label
            {
                Text = "TOTAL: ₹0.00",
                Dock = DockStyle.Fill,
                Font = new Font("Segoe UI", 14, FontStyle.Bold),
                TextAlign = ContentAlignment.MiddleRight,
                Padding = new Padding(0, 0, 20, 0),
                BackColor = Color.WhiteSmoke
            };

            billSplitLayout.Controls.Add(billItemsPanel, 0, 0);
            billSplitLayout.Controls.Add(billButtons, 0, 1);
            billSplitLayout.Controls.Add(lblTotal, 0, 2);

            billPanel.Controls.Add(billSplitLayout);

            mainLayout.Controls.Add(categoryPanel, 0, 0);
            mainLayout.Controls.Add(itemPanel, 1, 0);
            mainLayout.Controls.Add(billPanel, 2, 0);

            this.Controls.Add(mainLayout);

            // Only categories load at start; the item column stays empty until a category is
            // clicked.
            LoadCategories();
            RefreshBill();
        }

        // ✅ KOT Print Function
        private void PrintKOTBill(object sender, PrintPageEventArgs e)
        {
            // Draws a kitchen ticket with names and quantities only, no prices, for the whole
            // bill. HasMorePages is never set, so everything goes on one page, with each row 18
            // units below the last.
            var g = e.Graphics;
            using var regFont = new Font("Segoe UI", 9, FontStyle.Regular);
            using var boldFont = new Font("Segoe UI", 11, FontStyle.Bold);
            Brush dark = Brushes.Black;

            int pageWidth = 280;
            float y = 10;

            // This local helper centres text on the 280-wide page and moves y below it. For text
            // 180 wide, x is (280 - 180) / 2 = 50, and y grows by the text height plus 2.
            void DrawCentered(string text, Font font)
            {
                var size = g.MeasureString(text, font);
                float x = (pageWidth - size.Width) / 2;
                g.DrawString(text, font, dark, x, y);
                y += size.Height + 2;
            }

            DrawCentered("KITCHEN ORDER TICKET", boldFont);
            DrawCentered("Date: " + DateTime.Now.ToString("g"), regFont);
            y += 5;

            g.DrawLine(Pens.Black, 10, y, pageWidth - 10, y);
            y += 5;

            foreach (var item in billItems)
            {
                // Names longer than 24 characters are cut to their first 24, and the quantity is
                // drawn at x = 220, which is 60 from the right edge.
                string name = item.Name.Length > 24 ? item.Name.Substring(0, 24) : item.Name;
                string qty = "x" + item.Quantity;

                g.DrawString(name, regFont, dark, 20, y);
                g.DrawString(qty, regFont, dark, pageWidth - 60, y);
                y += 18;
            }

            y += 10;
            DrawCentered("Send to Kitchen", regFont);
        }


        // ✅ BAR Print Function
        private void PrintBARBill(object sender, PrintPageEventArgs e)
        {
            // Uses the same layout as the kitchen ticket with the bar heading and footer, and it
            // also lists every item in the bill.
            var g = e.Graphics;
            using var regFont = new Font("Segoe UI", 9, FontStyle.Regular);
            using var boldFont = new Font("Segoe UI", 11, FontStyle.Bold);
            Brush dark = Brushes.Black;

            int pageWidth = 280;
            float y = 10;

            void DrawCentered(string text, Font font)
            {
                var size = g.MeasureString(text, font);
                float x = (pageWidth - size.Width) / 2;
                g.DrawString(text, font, dark, x, y);
                y += size.Height + 2;
            }

            DrawCentered("BAR ORDER TICKET", boldFont);
            DrawCentered("Date: " + DateTime.Now.ToString("g"), regFont);
            y += 5;

            g.DrawLine(Pens.Black, 10, y, pageWidth - 10, y);
            y += 5;

            foreach (var item in billItems)
            {
                string name = item.Name.Length > 24 ? item.Name.Substring(0, 24) : item.Name;
                string qty = "x" + item.Quantity;

                g.DrawString(name, regFont, dark, 20, y);
                g.DrawString(qty, regFont, dark, pageWidth - 60, y);
                y += 18;
            }

            y += 10;
            DrawCentered("Send to Bar", regFont);
        }



        /// <summary>
        /// Wraps an action in a square, flat 90 by 90 button whose Click calls it; the emoji or
        /// short label is drawn in 20-point bold.
        /// </summary>
        private Button CreateBillButton(string emoji, Action action)
        {
            var btn = new Button
            {
                Text = emoji,
                Width = 90,
                Height = 90,
                Font = new Font("Segoe UI", 20, FontStyle.Bold),
                BackColor = Color.White,
                FlatStyle = FlatStyle.Flat
            };
            btn.Click += (s, e) => action();
            return btn;
        }

        /// <summary>
        /// Builds one button per category returned by DatabaseHelper after clearing the old ones.
        /// Each click handler captures that iteration's cat, because a foreach variable is fresh on
        /// each pass, so each button loads its own category.
        /// </summary>
        private void LoadCategories()
        {
            categoryPanel.Controls.Clear();
            foreach (var cat in DatabaseHelper.GetCategories())
            {
                var btn = new Button();
                btn.Text = cat;
                btn.Width = 160; btn.Height = 80;
                btn.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
                btn.BackColor = Color.LightSlateGray;
                btn.ForeColor = Color.White;
                btn.Margin = new Padding(10);
                btn.Tag = cat;
                btn.FlatStyle = FlatStyle.Flat;
                btn.Click += (s, e) => LoadItems(cat);
                categoryPanel.Controls.Add(btn);
            }
        }

        /// <summary>
        /// Replaces the item buttons with those of one category; each Item is stored in Tag and
        /// read back on click.
        /// </summary>
        private void LoadItems(string category)
{
    itemPanel.Controls.Clear();
    var items = DatabaseHelper.GetItems(category);

    foreach (var item in items)
    {
        var btn = new Button();
        btn.Text = item.Name;
        btn.Width = 180;
        btn.Height = 90;
        btn.Font = new Font("Segoe UI", 14F, FontStyle.Bold);
        btn.BackColor = Color.WhiteSmoke;
        btn.Tag = item;
        btn.Margin = new Padding(10);
        btn.FlatStyle = FlatStyle.Flat;
        btn.TextAlign = ContentAlignment.MiddleCenter;

        // 🔥 Add Click Event → Add item to bill
        btn.Click += (s, e) =>
        {
            Item clicked = (Item)btn.Tag;

            // Items merge by name: clicking a name already on the bill raises that row's quantity
            // and keeps its stored price, and otherwise a new row starts at quantity 1. Either way
            // the owner's table is then marked Occupied.
            var existing = billItems.FirstOrDefault(b => b.Name == clicked.Name);
            if (existing != null)
                existing.Quantity++;
            else
                billItems.Add(new BillItem { Name = clicked.Name, Price = clicked.Price, Quantity = 1 });
            if (this.Owner is Form1 mainForm)
            {
                string tableNameOnly = this.Text.Replace("ORDER - ", "").Trim();
                mainForm.UpdateTableStatus(tableNameOnly, TableStatus.Occupied);
            }
            RefreshBill(); // rebuild bill panel
        };

        itemPanel.Controls.Add(btn);
    }
}



        /// <summary>
        /// Called after every change to billItems or to the selection, so even selecting a row
        /// rebuilds the whole panel.
        /// </summary>
        private void RefreshBill()
        {
            // The panel and label maps are rebuilt from billItems every time, so billItems is the
            // only source of truth for the rows. The old rows are disposed with their fonts.
            var oldRows = billItemsPanel.Controls.Cast<Control>().ToList();
            billItemsPanel.Controls.Clear();
            foreach (var oldRow in oldRows)
            {
                // The fonts are gathered first and disposed after the row, since each label was
                // given its own new Font object.
                var fonts = oldRow.Controls.Cast<Control>().Select(c => c.Font).ToList();
                oldRow.Dispose();
                fonts.ForEach(f => f.Dispose());
            }
            qtyLabels.Clear();
            priceLabels.Clear();

            foreach (var item in billItems)
            {
                // Each row is 30 pixels narrower than the panel's client area, and it is
                // highlighted light blue when its item is the selected object, compared by
                // reference.
                var row = new FlowLayoutPanel
                {
                    Width = billItemsPanel.ClientSize.Width - 30,
                    Height = 55,
                    BackColor = (item == selectedBillItem) ? Color.LightBlue : Color.White,
                    FlowDirection = FlowDirection.LeftToRight,
                    WrapContents = false,
                    Padding = new Padding(8),
                    Margin = new Padding(5),
                    BorderStyle = BorderStyle.FixedSingle
                };

                Label nameLabel = new Label
                {
                    Text = item.Name,
                    Width = 200,
                    Height = 40,
                    Font = new Font("Segoe UI", 14, FontStyle.Bold),
                    TextAlign = ContentAlignment.MiddleLeft
                };

                Label qtyLabel = new Label
                {
                    Text = "x" + item.Quantity,
                    Width = 60,
                    Height = 40,
                    Font = new Font("Segoe UI", 14, FontStyle.Bold),
                    TextAlign = ContentAlignment.MiddleCenter
                };

                // The label shows the line total: price 120.50 with quantity 3 reads 361.50 after
                // the currency symbol, formatted N2.
                Label priceLabel = new Label
                {
                    Text = $"{currencySymbol}{(item.Price * item.Quantity):N2}",
                    Width = 100,
                    Height = 40,
                    Font = new Font("Segoe UI", 14, FontStyle.Bold),
                    TextAlign = ContentAlignment.MiddleRight
                };

                // store references
                qtyLabels[item.Name] = qtyLabel;
                priceLabels[item.Name] = priceLabel;

                // click handlers
                EventHandler handleSelect = (s, e) =>
                {
                    // A click on any of the row's three labels selects this item, and the rebuild
                    // then repaints the highlight.
                    selectedBillItem = item;
                    RefreshBill();
                };

                nameLabel.Click += handleSelect;
                qtyLabel.Click += handleSelect;
                priceLabel.Click += handleSelect;

                row.Controls.Add(nameLabel);
                row.Controls.Add(qtyLabel);
                row.Controls.Add(priceLabel);

                billItemsPanel.Controls.Add(row);
            }

            UpdateTotal();
        }

        private void UpdateTotal()
        {
            // The sum is recomputed from the list on every call, so it always matches the rows; an
            // empty bill shows 0.00.
            decimal total = billItems.Sum(b => b.Price * b.Quantity);
            lblTotal.Text = $"TOTAL: {currencySymbol}{total:N2}";
        }
        private void PrintCustomerBill(object sender, PrintPageEventArgs e)
        {
            // Draws the customer receipt: a business header, then item, quantity and amount
            // columns at x = 10, 150 and 200, then a total summed while drawing. Like the tickets
            // it uses one page and moves 18 units per row.
            var g = e.Graphics;
            using var regFont = new Font("Segoe UI", 9, FontStyle.Regular);
            using var boldFont = new Font("Segoe UI", 11, FontStyle.Bold);
            using var totalFont = new Font("Segoe UI", 10, FontStyle.Bold);
            Brush dark = Brushes.Black;

            int pageWidth = 280;
            float y = 10;

            void DrawCentered(string text, Font font)
            {
                var size = g.MeasureString(text, font);
                float x = (pageWidth - size.Width) / 2;
                g.DrawString(text, font, dark, x, y);
                y += size.Height + 2;
            }

            int left = 10;

            // Tuple items 1 to 4 are drawn, in that order, as the name, address, phone and GSTIN
            // lines.
            var info = DatabaseHelper.GetBusinessInfo();
            string name = info.Item1;
            string address = info.Item2;
            string phone = info.Item3;
            string gst = info.Item4;

            DrawCentered(name.ToUpper(), boldFont);
            DrawCentered(address, regFont);
            DrawCentered("📞 " + phone, regFont);
            DrawCentered("GSTIN: " + gst, regFont);
            DrawCentered("Date: " + DateTime.Now.ToString("g"), regFont);
            y += 5;

            g.DrawString("Item", regFont, dark, left, y);
            g.DrawString("Qty", regFont, dark, left + 140, y);
            g.DrawString("Amt", regFont, dark, left + 190, y);
            y += 18;
            g.DrawLine(Pens.Black, left, y, pageWidth - left, y);
            y += 5;

            decimal total = 0;
            foreach (var item in billItems)
            {
                // Names longer than 18 characters are cut to their first 18, which is shorter than
                // the 24 used on the tickets.
                string itemName = item.Name.Length > 18 ? item.Name.Substring(0, 18) : item.Name;
                string qty = "x" + item.Quantity;
                string amt = currencySymbol + (item.Price * item.Quantity).ToString("N2");

                g.DrawString(itemName, regFont, dark, left, y);
                g.DrawString(qty, regFont, dark, left + 140, y);
                g.DrawString(amt, regFont, dark, left + 190, y);
                y += 18;

                // This total is accumulated separately from UpdateTotal but from the same price
                // times quantity, so both give the same figure for the same list.
                total += item.Price * item.Quantity;
            }

            y += 5;
            g.DrawLine(Pens.Black, left, y, pageWidth - left, y);
            y += 5;
            g.DrawString("TOTAL", totalFont, dark, left + 100, y);
            g.DrawString(currencySymbol + total.ToString("N2"), totalFont, dark, left + 190, y);
            y += 20;

            DrawCentered("🙏 Thank you for dining!", regFont);
            DrawCentered("Please visit again 💛", regFont);
        }
        /// <summary>
        /// Returns the live list, not a copy, so a caller's changes appear here on the next
        /// RefreshBill.
        /// </summary>
        public List<BillItem> GetBillItems()
        {
            return billItems;
        }

        /// <summary>
        /// Releases the components container created in InitializeComponent before the base Form
        /// disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets only the container, the scaling mode and the defaults; the constructor then
        /// overwrites the title and the window is maximized.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(800, 450);
            this.Text = "OrderForm";
        }
    }
}

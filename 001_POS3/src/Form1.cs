/*
 * Main screen that lays out four groups of order slots (tables, delivery, outsider, takeaway) as
 * coloured buttons and opens an order window for each slot. SetupLayout builds the grids and seeds
 * four dictionaries keyed by slot name, holding status, bill list, group and delivery platform.
 * TableButton_Click reads these, runs the modal OrderForm, and when it closes sets the new status
 * through UpdateTableStatus, which recolours the matching button in its group's grid. The menu bar
 * opens the other management, report and help dialogs. A Table Setup change replaces the slot-name
 * map and rebuilds the whole layout, which resets every slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace POS3
{
    public class Form1 : Form
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Status per slot name, compared case-insensitively; exposed live through TableStatuses so
        /// other code can read and change it.
        /// </summary>
        private Dictionary<string, TableStatus> tableStatuses = new Dictionary<string, TableStatus>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Bill list per slot, created empty by SetupLayout and handed by reference to OrderForm;
        /// it uses the default case-sensitive comparer, so lookups must use the exact button text.
        /// </summary>
        private Dictionary<string, List<BillItem>> tableBillItems = new Dictionary<string, List<BillItem>>();
        private Dictionary<string, string> tableGroups = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Platform chosen for a delivery slot; it is empty for every slot until the selector
        /// returns OK.
        /// </summary>
        private Dictionary<string, string> deliveryPlatformPerTable = new Dictionary<string, string>();
        /// <summary>
        /// The grid built for each group name, used by UpdateTableStatus to find a slot's button; a
        /// rebuild overwrites each entry with the new grid.
        /// </summary>
        private Dictionary<string, TableLayoutPanel> groupGrids = new Dictionary<string, TableLayoutPanel>();
        /// <summary>
        /// Slot names per group from SetTableConfigForm; a group with no names keeps its ten
        /// default slots.
        /// </summary>
        private Dictionary<string, string> tableNameMap = new Dictionary<string, string>();
        /// <summary>
        /// Options passed to DeliverySelectorForm, shown as buttons in this order.
        /// </summary>
        private List<string> deliveryPlatforms = new List<string> { "Swiggy", "Zomato", "Own Delivery" };
        /// <summary>
        /// The grid of the "Table" group, and the only grid RefreshTableButtonColor searches.
        /// </summary>
        private TableLayoutPanel tableGridReference;

        /// <summary>
        /// Returns the dictionary itself, not a copy, so changes made through it are seen here.
        /// </summary>
        public Dictionary<string, TableStatus> TableStatuses => tableStatuses;

        public Form1()
        {
            InitializeComponent();

            this.WindowState = FormWindowState.Maximized;
            // Overrides the title set in InitializeComponent and appends the user who is current
            // when the form is built.
            this.Text = "VELMETRA BEE POS 1.0 - TABLES   👤 " + Program.CurrentUser;
            this.BackColor = Color.White;

            SetupMenuBar();
            SetupLayout();
        }

        #region UI Setup

        private void SetupMenuBar()
        {
            MenuStrip menuStrip = new MenuStrip();

            // File Menu
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("File");
            // Checked once while the menu is built, so the Login entry appears only if no user was
            // set at that moment, and it does not update later.
            if (string.IsNullOrEmpty(Program.CurrentUser))
            {
                fileMenu.DropDownItems.Add("Login", null, (s, e) => { using (var login = new LoginForm()) login.ShowDialog(); });
            }
            // Hides this window while the login dialog runs modally, then closes this window once
            // that dialog returns.
            fileMenu.DropDownItems.Add("Logout", null, (s, e) =>
            {
                this.Hide();
                using (var login = new LoginForm()) login.ShowDialog();
                this.Close();
            });
            fileMenu.DropDownItems.Add("User Management", null, (s, e) => { using (var form = new UserManagementForm()) form.ShowDialog(); });
            fileMenu.DropDownItems.Add("Exit", null, (s, e) => Application.Exit());
            menuStrip.Items.Add(fileMenu);

            // Edit Menu
            ToolStripMenuItem editMenu = new ToolStripMenuItem("Edit");
            editMenu.DropDownItems.Add("Add Category", null, (s, e) => { using (var form = new CategoryForm()) form.ShowDialog(); });
            editMenu.DropDownItems.Add("Add Item", null, (s, e) => { using (var form = new ItemForm()) form.ShowDialog(); });
            editMenu.DropDownItems.Add("Business Info", null, (s, e) => { using (var form = new BusinessInfoForm()) form.ShowDialog(); });
            editMenu.DropDownItems.Add("Currency Symbol", null, (s, e) => { using (var form = new CurrencyForm()) form.ShowDialog(); });
            // Only an OK result applies the new map; SetupLayout then rebuilds every group and
            // resets all slots to vacant with empty bills.
            editMenu.DropDownItems.Add("Table Setup", null, (s, e) =>
            {
                using (var config = new SetTableConfigForm())
                    if (config.ShowDialog() == DialogResult.OK)
                    {
                        tableNameMap = config.TableNameMap;
                        SetupLayout();
                    }
            });
            menuStrip.Items.Add(editMenu);

            // Accounts Menu
            ToolStripMenuItem accountsMenu = new ToolStripMenuItem("Accounts");
            accountsMenu.DropDownItems.Add("Ledger", null, (s, e) => { using (var form = new LedgerForm()) form.ShowDialog(); });
            menuStrip.Items.Add(accountsMenu);

            // Reports Menu
            ToolStripMenuItem reportsMenu = new ToolStripMenuItem("Reports");
            reportsMenu.DropDownItems.Add("Sales Report", null, (s, e) => { using (var form = new ReportForm()) form.ShowDialog(); });
            reportsMenu.DropDownItems.Add("Accounts Summary", null, (s, e) => { using (var form = new AccountsForm()) form.ShowDialog(); });
            menuStrip.Items.Add(reportsMenu);

            // Help Menu
            ToolStripMenuItem helpMenu = new ToolStripMenuItem("Help");
            ToolStripMenuItem activateMenu = new ToolStripMenuItem("Activate Product");
            activateMenu.Click += (s, e) =>
            {
                // An install that is already activated gets a notice, and the activation dialog is
                // not opened.
                if (DatabaseHelper.IsActivated())
                {
                    MessageBox.Show("🎉 VELMETRA BEE POS 1.0 is already activated!", "Already Activated", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                using (var form = new ActivationForm()) form.ShowDialog();
            };
            helpMenu.DropDownItems.Add(activateMenu);
            helpMenu.DropDownItems.Add("User Guide", null, (s, e) => { using (var form = new HelpGuideForm()) form.ShowDialog(); });
            helpMenu.DropDownItems.Add("About", null, (s, e) => { using (var form = new AboutForm()) form.ShowDialog(); });
            helpMenu.DropDownItems.Add("Contact", null, (s, e) =>
                MessageBox.Show("📞 123-456-7890\n📧 support@jaldaria.com", "Contact Info"));
            menuStrip.Items.Add(helpMenu);

            // Attach to form
            this.MainMenuStrip = menuStrip;
            this.Controls.Add(menuStrip);
        }

        private void SetupLayout()
        {
            // TableLayoutPanel derives from Panel, so this removes the previous main layout before
            // a rebuild; the MenuStrip is not a Panel and stays.
            this.Controls.OfType<Panel>().ToList().ForEach(p => Controls.Remove(p));

            TableLayoutPanel mainLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 4,
                RowCount = 1
            };

            for (int i = 0; i < 4; i++)
                mainLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));

            string[] groupNames = { "Table", "Delivery", "Outsider", "Takeaway" };
            Color[] groupColors = {
                Color.FromArgb(135, 206, 250),
                Color.FromArgb(230, 230, 250),
                Color.FromArgb(255, 182, 193),
                Color.FromArgb(255, 228, 181)
            };

            for (int g = 0; g < groupNames.Length; g++)
            {
                string group = groupNames[g];
                Color bgColor = groupColors[g];
                // Keys of the map whose value equals the group name exactly (case-sensitive)
                // become that group's slots, in dictionary order.
                List<string> names = tableNameMap.Where(t => t.Value == group).Select(t => t.Key).ToList();
                if (names.Count == 0)
                    names = Enumerable.Range(1, 10).Select(i => group + " " + i).ToList();
                // Two columns, so the row count rounds up: ten names give 5 rows, and seven give 4
                // rows with one button in the last row.
                int rows = (names.Count + 1) / 2;

                Panel panel = new Panel
                {
                    Dock = DockStyle.Fill,
                    BackColor = bgColor,
                    Padding = new Padding(10),
                    BorderStyle = BorderStyle.FixedSingle
                };

                TableLayoutPanel innerLayout = new TableLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    RowCount = 2,
                    ColumnCount = 1,
                    Padding = new Padding(0, 20, 0, 20)
                };

                innerLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 70));
                innerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));

                Label title = new Label
                {
                    Text = group.ToUpper(),
                    Dock = DockStyle.Fill,
                    Font = new Font("Segoe UI", 18, FontStyle.Bold),
                    ForeColor = Color.DarkSlateGray,
                    TextAlign = ContentAlignment.MiddleCenter,
                    Padding = new Padding(0, 10, 0, 10)
                };

                TableLayoutPanel grid = new TableLayoutPanel
                {
                    Dock = DockStyle.Fill,
                    RowCount = rows,
                    ColumnCount = 2,
                    Padding = new Padding(5)
                };

                groupGrids[group] = grid; // ✅ Track current group

                if (group == "Table")
                    tableGridReference = grid;

                for (int colIndex = 0; colIndex < 2; colIndex++)
                    grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                // Each row gets an equal share of the height, for example 20 percent each for 5
                // rows.
                for (int rowIndex = 0; rowIndex < rows; rowIndex++)
                    grid.RowStyles.Add(new RowStyle(SizeType.Percent, 100F / rows));

                int counter = 0;
                for (int row = 0; row < rows; row++)
                {
                    // The counter check stops partway through a row when the names run out, which
                    // leaves the last cell empty for an odd count.
                    for (int col = 0; col < 2 && counter < names.Count; col++)
                    {
                        string tableName = names[counter++];

                        // Each slot built here starts vacant with a new empty bill and no
                        // platform, overwriting any earlier state stored under the same name.
                        tableStatuses[tableName] = TableStatus.Vacant;
                        tableBillItems[tableName] = new List<BillItem>();
                        tableGroups[tableName] = group;
                        deliveryPlatformPerTable[tableName] = "";

                        Button btn = new Button
                        {
                            Text = tableName,
                            Dock = DockStyle.Fill,
                            Font = new Font("Segoe UI", 20, FontStyle.Bold),
                            BackColor = GetColorForStatus(TableStatus.Vacant),
                            ForeColor = Color.Black,
                            Tag = tableName,
                            Margin = new Padding(5),
                            FlatStyle = FlatStyle.Flat
                        };

                        btn.Click += TableButton_Click;
                        grid.Controls.Add(btn, col, row);
                    }
                }

                innerLayout.Controls.Add(title, 0, 0);
                innerLayout.Controls.Add(grid, 0, 1);
                panel.Controls.Add(innerLayout);
                mainLayout.Controls.Add(panel);
            }

            Controls.Add(mainLayout);
            // Bringing the fill layout to the front makes it dock last, so it takes the space left
            // below the docked menu strip instead of sitting under it.
            mainLayout.BringToFront();
        }
        #endregion

        #region Public Method
        /// <summary>
        /// Unknown names are ignored. Otherwise the status is stored, then the button is found
        /// through the slot's group grid by comparing its Tag case-insensitively, and only the
        /// first match is recoloured.
        /// </summary>
        public void UpdateTableStatus(string tableName, TableStatus status)
        {
            if (tableStatuses.ContainsKey(tableName))
            {
                tableStatuses[tableName] = status;

                if (tableGroups.TryGetValue(tableName, out string group) &&
                    groupGrids.TryGetValue(group, out TableLayoutPanel grid))
                {
                    foreach (Control ctrl in grid.Controls)
                    {
                        if (ctrl is Button btn && string.Equals(btn.Tag.ToString(), tableName, StringComparison.OrdinalIgnoreCase))
                        {
                            btn.BackColor = GetColorForStatus(status);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Events
        private void TableButton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            string tableName = btn.Tag.ToString();

            // The same list instance stays in tableBillItems and is passed to OrderForm, and its
            // count decides whether a delivery slot is starting a new order.
            List<BillItem> items = tableBillItems[tableName];
            // A delivery order asks for its platform when it starts; Cancel opens no order.
            if (tableGroups[tableName] == "Delivery" && items.Count == 0)
            {
                using (var selector = new DeliverySelectorForm(deliveryPlatforms))
                {
                    if (selector.ShowDialog() != DialogResult.OK)
                        return;
                    deliveryPlatformPerTable[tableName] = selector.SelectedPlatform;
                }
            }
            // Slots outside the delivery group pass the empty platform string set in SetupLayout.
            OrderForm orderForm = new OrderForm(tableName, items, deliveryPlatformPerTable[tableName]);
            orderForm.Owner = this;
            // Runs when the order window closes and sets the final status by checking in this
            // order: Paid becomes vacant, then an empty bill becomes vacant, an Unpaid slot stays
            // unpaid, and any other slot with items becomes occupied. Because Paid is checked
            // first, a paid slot is freed even if its bill still holds items.
            orderForm.FormClosed += (s, args) =>
            {
                if (tableStatuses[tableName] == TableStatus.Paid)
                    UpdateTableStatus(tableName, TableStatus.Vacant);
                else if (orderForm.GetBillItems().Count == 0)
                    UpdateTableStatus(tableName, TableStatus.Vacant);
                else if (tableStatuses[tableName] == TableStatus.Unpaid)
                    UpdateTableStatus(tableName, TableStatus.Unpaid);
                else
                    UpdateTableStatus(tableName, TableStatus.Occupied);
            };
            // ShowDialog blocks until the order window closes, so the FormClosed handler above has
            // already run when the next line executes; the using block disposes the window
            // afterward.
            using (orderForm) orderForm.ShowDialog();

            // Repaints the button from the stored status; it acts only on slots of the "Table"
            // group, which UpdateTableStatus has already recoloured.
            RefreshTableButtonColor(tableName);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Colours match the key in the help guide: vacant is green, occupied gold, unpaid tomato
        /// red and paid steel blue; any other value gives white.
        /// </summary>
        private Color GetColorForStatus(TableStatus status)
        {
            switch (status)
            {
                case TableStatus.Vacant: return Color.LightGreen;
                case TableStatus.Occupied: return Color.Gold;
                case TableStatus.Unpaid: return Color.Tomato;
                case TableStatus.Paid: return Color.SteelBlue;
                default: return Color.White;
            }
        }

        private void RefreshTableButtonColor(string tableName)
        {
            // Matches the Tag with case-sensitive equality, unlike UpdateTableStatus.
            if (tableGroups.ContainsKey(tableName) && tableGroups[tableName] == "Table" && tableGridReference != null)
            {
                foreach (Control ctrl in tableGridReference.Controls)
                {
                    if (ctrl is Button btn && btn.Tag.ToString() == tableName)
                    {
                        btn.BackColor = GetColorForStatus(tableStatuses[tableName]);
                        break;
                    }
                }
            }
        }
        #endregion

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
            this.ClientSize = new Size(800, 600);
            this.Text = "VELMETRA BEE POS";
        }
    }
}

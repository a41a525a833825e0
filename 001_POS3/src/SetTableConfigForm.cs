/*
 * Lets the user name the seats in four groups: Table, Delivery, Outsider and Takeaway. Each group
 * has a counter that sets how many editable name boxes it shows. InitializeComponent builds the
 * four group columns through CreateGroupPanel, which also fills each one with its default boxes,
 * plus a Save/Exit bar. Save rebuilds TableNameMap from the trimmed, non-blank box texts, mapping
 * each name to its group, then sets DialogResult to OK and closes so the caller can read the map.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace POS3
{
    public class SetTableConfigForm : Form
    {
        private IContainer components = null;
        private FlowLayoutPanel flowTable;
        private FlowLayoutPanel flowDelivery;
        private FlowLayoutPanel flowOutsider;
        private FlowLayoutPanel flowTakeaway;
        private NumericUpDown countTable;
        private NumericUpDown countDelivery;
        private NumericUpDown countOutsider;
        private NumericUpDown countTakeaway;
        private Button btnSave;
        private Button btnExit;
        /// <summary>
        /// Filled only by Save, so it stays empty until the user saves.
        /// </summary>
        private Dictionary<string, string> tableGroupMap = new Dictionary<string, string>();
        /// <summary>
        /// Returns the same dictionary instance, so the caller sees whatever Save last put in it.
        /// </summary>
        public Dictionary<string, string> TableNameMap => tableGroupMap;

        public SetTableConfigForm()
        {
            InitializeComponent();
        }

        private void SaveGroupData(FlowLayoutPanel panel, string groupType)
        {
            foreach (var ctrl in panel.Controls)
            {
                if (ctrl is TextBox tb && !string.IsNullOrWhiteSpace(tb.Text))
                {
                    // Names are keys, so a name repeated across boxes keeps only the group saved
                    // last, in the order Table, Delivery, Outsider, Takeaway. Indexer assignment
                    // overwrites an existing key, where Add would throw.
                    tableGroupMap[tb.Text.Trim()] = groupType; // ✅ Use map to assign group
                }
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Clearing first drops any name removed or renamed since an earlier save.
            tableGroupMap.Clear(); // ✅ Refresh map with new entries
            SaveGroupData(flowTable, "Table");
            SaveGroupData(flowDelivery, "Delivery");
            SaveGroupData(flowOutsider, "Outsider");
            SaveGroupData(flowTakeaway, "Takeaway");
            this.DialogResult = DialogResult.OK;
            this.Close();
        }


        private void AddTextBoxes(FlowLayoutPanel flow, NumericUpDown count, string prefix)
        {
            // Every change of count throws away the names typed so far. The old boxes and their
            // fonts are disposed, and fresh defaults are built; count 3 with prefix Table gives
            // Table 1, Table 2, Table 3.
            var oldBoxes = flow.Controls.Cast<Control>().ToList();
            flow.Controls.Clear();
            oldBoxes.ForEach(box => { var font = box.Font; box.Dispose(); font.Dispose(); });
            for (int i = 1; i <= count.Value; i++)
            {
                flow.Controls.Add(new TextBox
                {
                    Width = 160,
                    Font = new Font("Segoe UI", 12, FontStyle.Regular),
                    Text = $"{prefix} {i}",
                    Margin = new Padding(5)
                });
            }
        }

        /// <summary>
        /// Each counter rebuilds only its own group's boxes.
        /// </summary>
        private void countTable_ValueChanged(object sender, EventArgs e) => AddTextBoxes(flowTable, countTable, "Table");
        private void countDelivery_ValueChanged(object sender, EventArgs e) => AddTextBoxes(flowDelivery, countDelivery, "Delivery");
        private void countOutsider_ValueChanged(object sender, EventArgs e) => AddTextBoxes(flowOutsider, countOutsider, "Outsider");
        private void countTakeaway_ValueChanged(object sender, EventArgs e) => AddTextBoxes(flowTakeaway, countTakeaway, "Takeaway");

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
            this.Text = "Set Table Configuration";
            this.WindowState = FormWindowState.Maximized;
            this.BackColor = Color.White;

            TableLayoutPanel layout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 4,
                RowCount = 2,
                Padding = new Padding(20),
                BackColor = Color.White
            };

            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 90));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 10));

            flowTable = CreateGroupPanel("Table", out countTable, countTable_ValueChanged);
            flowDelivery = CreateGroupPanel("Delivery", out countDelivery, countDelivery_ValueChanged);
            flowOutsider = CreateGroupPanel("Outsider", out countOutsider, countOutsider_ValueChanged);
            flowTakeaway = CreateGroupPanel("Takeaway", out countTakeaway, countTakeaway_ValueChanged);

            layout.Controls.Add(flowTable.Parent.Parent, 0, 0);
            layout.Controls.Add(flowDelivery.Parent.Parent, 1, 0);
            layout.Controls.Add(flowOutsider.Parent.Parent, 2, 0);
            layout.Controls.Add(flowTakeaway.Parent.Parent, 3, 0);

            btnSave = new Button { Text = "Save", Width = 150, Height = 45, Font = new Font("Segoe UI", 12, FontStyle.Bold), BackColor = Color.LightGreen };
            btnSave.Click += btnSave_Click;

            btnExit = new Button { Text = "Exit", Width = 150, Height = 45, Font = new Font("Segoe UI", 12, FontStyle.Bold), BackColor = Color.IndianRed };
            btnExit.Click += (s, e) => { this.DialogResult = DialogResult.Cancel; };

            FlowLayoutPanel btnPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.RightToLeft,
                Padding = new Padding(10),
                AutoSize = true
            };
            btnPanel.Controls.Add(btnExit);
            btnPanel.Controls.Add(btnSave);

            layout.Controls.Add(btnPanel);
            layout.SetColumnSpan(btnPanel, 4);
            layout.SetCellPosition(btnPanel, new TableLayoutPanelCellPosition(0, 1));

            this.Controls.Add(layout);
        }

        /// <summary>
        /// The returned flow panel's Parent chain leads to the bordered outer panel that is placed
        /// in the grid. Counter starts at 2, with that many boxes; the ValueChanged handler rebuilds
        /// them when the count changes.
        /// </summary>
        private FlowLayoutPanel CreateGroupPanel(string title, out NumericUpDown counter, EventHandler onValueChanged)
        {
            // Nesting is panel, then innerLayout, then flow. That is why the caller reaches the
            // bordered panel through flow.Parent.Parent.
            Panel panel = new Panel
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.FixedSingle,
                Padding = new Padding(10)
            };

            // Main layout container
            TableLayoutPanel innerLayout = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                RowCount = 2,
                ColumnCount = 1
            };
            innerLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 60)); // Row 1: For count box
            innerLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100)); // Row 2: For textboxes

            // Row 1: "Count" Label + NumericUpDown
            FlowLayoutPanel countPanel = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.LeftToRight,
                WrapContents = false,
                AutoSize = false,
                Anchor = AnchorStyles.Top,
                Padding = new Padding(0, 10, 0, 0),
                Width = panel.Width
            };

            //  Label
            Label countLabel = new Label
            {
                Text = "Count",
                AutoSize = true,
                Font = new Font("Segoe UI", 12, FontStyle.Bold),
                Margin = new Padding(0, 10, 10, 0),
                TextAlign = ContentAlignment.MiddleCenter
            };

            // Counter Box
            counter = new NumericUpDown
            {
                Minimum = 1,
                Maximum = 50,
                Value = 2,
                Width = 80,
                Font = new Font("Segoe UI", 12, FontStyle.Bold),
                Margin = new Padding(0, 10, 0, 0),
                TextAlign = HorizontalAlignment.Center
            };
            // Value was already set to 2 in the initializer, before this handler was attached, so
            // no ValueChanged event has fired yet.
            counter.ValueChanged += onValueChanged;

            countPanel.Controls.Add(countLabel);
            countPanel.Controls.Add(counter);
            countPanel.Anchor = AnchorStyles.Top;

            // Row 2: Flow layout for group textboxes
            FlowLayoutPanel flow = new FlowLayoutPanel
            {
                Dock = DockStyle.Fill,
                FlowDirection = FlowDirection.TopDown,
                WrapContents = false,
                AutoScroll = true,
                Padding = new Padding(10)
            };

            innerLayout.Controls.Add(countPanel, 0, 0);
            innerLayout.Controls.Add(flow, 0, 1);
            panel.Controls.Add(innerLayout);
            // Called directly because no ValueChanged event has fired to build the initial boxes.
            // This gives the group two default names.
            AddTextBoxes(flow, counter, title);

            return flow;
        }

    }
}

/*
 * Each test starts Form1 on a fresh database with ₹ as currency, drives one screen, and checks
 * both what the screen shows and what DatabaseHelper reads back afterwards. Messages collects the
 * text of the boxes an action raises, closing each so the action can finish; Grid and Column read
 * a screen's only DataGridView as lists of cell text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using POS3;
using Xunit;

/// <summary>The screens of the Edit, Accounts, Reports, Help and File menus, opened from Form1.</summary>
public class ScreenTests
{
    private static Form1 Main()
    {
        Ui.FreshDatabase();
        DatabaseHelper.SaveCurrency("₹");
        var main = new Form1();
        main.Show();
        return main;
    }

    private static List<string> Messages(Action action)
    {
        var texts = new List<string>();
        // Five identical handlers are passed, so an action that raises several boxes in turn has
        // each one recorded and closed.
        Ui.Run(action, Enumerable.Repeat<Action<Form>>(box => { texts.Add(Ui.MessageText(box)); box.Close(); }, 5).ToArray());
        return texts;
    }

    private static DataGridView Grid(Form form) => Ui.All<DataGridView>(form).Single();

    private static List<string> Column(Form form, string column) =>
        Grid(form).Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column].Value.ToString()).ToList();

    [Fact]
    public void Categories_are_added_listed_and_deleted()
    {
        var main = Main();
        Ui.Run(() => Ui.Menu(main, "Edit", "Add Category"), form =>
        {
            // An empty name is refused with a message and adds nothing.
            Assert.Equal(new[] { "Please enter a category name." }, Messages(() => Ui.Click(form, "➕")));
            var name = Ui.All<TextBox>(form).Single();
            name.Text = "Drinks";
            Ui.Click(form, "➕");
            name.Text = "Snacks";
            Ui.Click(form, "➕");
            name.Text = "Drinks";
            Ui.Click(form, "➕");
            // The second Drinks is not added, so each category name appears once.
            Assert.Equal(new[] { "Drinks", "Snacks" }, Column(form, "Name"));

            Grid(form).Rows[0].Selected = true;
            // The first row is selected before deleting, so Drinks goes and only Snacks is left,
            // in the grid and in the database.
            Ui.Click(form, "🗑️");
            Assert.Equal(new[] { "Snacks" }, Column(form, "Name"));
            form.Close();
        });
        Assert.Equal(new[] { "Snacks" }, DatabaseHelper.GetCategories());
        main.Close();
    }

    [Fact]
    public void Items_are_added_with_price_and_category_listed_by_category_and_deleted_by_name()
    {
        var main = Main();
        DatabaseHelper.AddCategory("Drinks");
        DatabaseHelper.AddCategory("Snacks");
        DatabaseHelper.AddItem("Samosa", 15m, "Snacks", "Kitchen");
        Ui.Run(() => Ui.Menu(main, "Edit", "Add Item"), form =>
        {
            var name = Ui.All<TextBox>(form).Single();
            var price = Ui.All<NumericUpDown>(form).Single();
            var category = Ui.All<ComboBox>(form).Single();
            Assert.Equal("Drinks", category.Text);
            Assert.Equal(new[] { "Please enter item name and select a category." }, Messages(() => Ui.Click(form, "➕ Add")));

            name.Text = "Tea";
            price.Value = 12.5m;
            Ui.Click(form, "➕ Add");
            name.Text = "Tea";
            price.Value = 14m;
            // Unlike categories, a repeated item name is added again as a second row.
            Ui.Click(form, "➕ Add");
            Assert.Equal(new[] { "Tea", "Tea" }, Column(form, "Name"));

            category.SelectedItem = "Snacks";
            // Picking a category refills the grid with that category's items only.
            Assert.Equal(new[] { "Samosa" }, Column(form, "Name"));
            category.SelectedItem = "Drinks";
            Grid(form).Rows[1].Selected = true;
            // Only the second Tea row is selected, yet the grid ends empty: deletion goes by name,
            // so both Tea rows go, while Samosa at 15 stays.
            Ui.Click(form, "🗑️ Delete");
            Assert.Equal(0, Grid(form).Rows.Count);
            form.Close();
        });
        Assert.Empty(DatabaseHelper.GetItems("Drinks"));
        Assert.Equal(15m, DatabaseHelper.GetItems("Snacks").Single().Price);
        main.Close();
    }

    [Fact]
    public void Business_info_is_saved_loaded_and_the_logo_uploaded_beside_the_program()
    {
        var main = Main();
        // The uploaded logo is expected as logo.png beside the program, so any earlier copy is
        // deleted first and the one made here is removed at the end.
        string logo = Path.Combine(Application.StartupPath, "logo.png");
        File.Delete(logo);
        string picture = Path.Combine(Path.GetTempPath(), "pos3-test-logo.png");
        // A 4 × 4 bitmap saved to the temp folder gives the file dialog a real picture to open.
        using (var bitmap = new System.Drawing.Bitmap(4, 4)) bitmap.Save(picture);

        var saved = new List<string>();
        Ui.Run(() => Ui.Menu(main, "Edit", "Business Info"), form =>
        {
            var boxes = Ui.All<TextBox>(form).ToList();
            Assert.All(boxes, b => Assert.Equal("", b.Text));
            boxes[0].Text = "Spice Hut";
            boxes[1].Text = "1 Main Road";
            boxes[2].Text = "555";
            boxes[3].Text = "GST9";
            Ui.Run(() => Ui.Click(form, "🖼️ Upload Logo"), dialog =>
            {
                // The file dialog's name box is the combo box still empty; typing the path there
                // and pressing Open picks the file.
                Ui.All<ComboBox>(dialog).Single(c => c.Text == "").Text = picture;
                Ui.Click(dialog, "Open");
            });
            saved = Messages(() => Ui.Click(form, "💾 Save"));
        });
        Assert.Equal(new[] { "Business info saved!" }, saved);
        // The four boxes are saved in the order they appear on the screen.
        Assert.Equal(("Spice Hut", "1 Main Road", "555", "GST9"), DatabaseHelper.GetBusinessInfo());
        Assert.True(File.Exists(logo));

        Ui.Run(() => Ui.Menu(main, "Edit", "Business Info"), form =>
        {
            // Reopening loads the saved values back into the boxes.
            Assert.Equal("Spice Hut", Ui.All<TextBox>(form).First().Text);
            form.Close();
        });
        File.Delete(logo);
        main.Close();
    }

    [Fact]
    public void Currency_is_picked_from_the_list_or_typed_and_nothing_chosen_is_refused()
    {
        var main = Main();
        Ui.Run(() => Ui.Menu(main, "Edit", "Currency Symbol"), form =>
        {
            Assert.Equal(new[] { "Please select or enter a currency symbol." }, Messages(() => Ui.Click(form, "💾 Save Currency")));
            // Item 1 of the list is $, saved and confirmed with a message.
            Ui.All<ComboBox>(form).Single().SelectedIndex = 1;
            Assert.Equal(new[] { "Currency set to $ ✅" }, Messages(() => Ui.Click(form, "💾 Save Currency")));
        });
        Assert.Equal("$", DatabaseHelper.GetCurrency());

        Ui.Run(() => Ui.Menu(main, "Edit", "Currency Symbol"), form =>
        {
            Ui.All<ComboBox>(form).Single().SelectedIndex = 2;
            // With item 2 chosen, the typed text is what gets saved, without its spaces.
            Ui.All<TextBox>(form).Single().Text = " Rs ";
            Messages(() => Ui.Click(form, "💾 Save Currency"));
        });
        Assert.Equal("Rs", DatabaseHelper.GetCurrency());
        main.Close();
    }

    [Fact]
    public void Ledger_entries_are_refused_when_empty_and_totalled_into_profit_or_loss()
    {
        var main = Main();
        Ui.Run(() => Ui.Menu(main, "Accounts", "Ledger"), form =>
        {
            var particular = Ui.All<TextBox>(form).First();
            var amount = Ui.All<NumericUpDown>(form).Single();
            var type = Ui.All<ComboBox>(form).Single();
            var labels = Ui.All<Label>(form).ToList();
            // At this window size the totals label must lie below the grid and inside the window.
            form.ClientSize = new System.Drawing.Size(1280, 780);
            var totals = labels.Single(l => l.Text.Contains("Total Credit"));
            Assert.True(totals.Top >= Grid(form).Bottom && totals.Bottom <= form.ClientSize.Height);

            // Without a particular, or with an amount of zero, the entry is refused with the same
            // message.
            amount.Value = 100;
            Assert.Equal(new[] { "Enter valid particular and amount." }, Messages(() => Ui.Click(form, "➕ Add Entry")));
            particular.Text = "Rent";
            amount.Value = 0;
            Assert.Equal(new[] { "Enter valid particular and amount." }, Messages(() => Ui.Click(form, "➕ Add Entry")));

            amount.Value = 500;
            // The type box starts on Credit, so Rent 500 counts as income and gives a profit.
            Ui.Click(form, "➕ Add Entry");
            // labels was read before any entry, so the screen updates the same Label objects
            // instead of making new ones.
            Assert.Contains(labels, l => l.Text == "📈 Profit: ₹500.00");
            particular.Text = "Stock";
            amount.Value = 650;
            type.SelectedItem = "Debit";
            Ui.Click(form, "➕ Add Entry");

            Assert.Equal(2, Ui.All<DataGridView>(form).Single().Rows.Count);
            Assert.Contains(labels, l => l.Text == "💰 Total Credit: ₹500.00     💸 Total Debit: ₹650.00");
            // Debit 650 against credit 500 turns the result into a loss of 150.
            Assert.Contains(labels, l => l.Text == "📉 Loss: ₹150.00");
            form.Close();
        });
        var entries = DatabaseHelper.GetLedgerEntries();
        // The entry date is stored starting with today's date in yyyy-MM-dd form.
        Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), entries.Rows[0]["Date"].ToString().Substring(0, 10));
        main.Close();
    }

    [Fact]
    public void Sales_report_sums_bills_per_day_in_the_range_and_previews()
    {
        var main = Main();
        var items = new List<BillItem> { new BillItem { Name = "Tea", Price = 10m, Quantity = 2 } };
        DatabaseHelper.SaveBill(items, 20m, "Cash", "");
        DatabaseHelper.SaveBill(items, 15.5m, "Card", "");
        DatabaseHelper.SaveBill(items, 99m, "Cash", "");
        // Bill 3, worth 99, is moved 30 days back, outside the default range; the Id relies on ids
        // starting at 1 in a fresh database.
        Ui.Scalar($"UPDATE Bills SET Date = '{DateTime.Today.AddDays(-30):yyyy-MM-dd} 10:00:00' WHERE Id = 3");

        int pages = 0;
        Ui.Run(() => Ui.Menu(main, "Reports", "Sales Report"), form =>
        {
            var grid = Grid(form);
            // The two bills of today fold into one row: 20 + 15.5 = 35.50.
            Assert.Equal(1, grid.Rows.Count);
            Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd"), grid.Rows[0].Cells["Date"].Value);
            Assert.Equal(2L, grid.Rows[0].Cells["Total Bills"].Value);
            Assert.Contains(Ui.All<Label>(form), l => l.Text == "Total Sales: ₹35.50");

            Ui.All<DateTimePicker>(form).First().Value = DateTime.Today.AddDays(-31);
            Ui.Click(form, "🔍 Filter");
            // Starting 31 days back takes in the moved bill: two rows and 35.5 + 99 = 134.50.
            Assert.Equal(2, grid.Rows.Count);
            Assert.Contains(Ui.All<Label>(form), l => l.Text == "Total Sales: ₹134.50");

            Ui.Run(() => Ui.Click(form, "🖨️ Print"), preview => pages = Ui.PreviewPages(preview));
            form.Close();
        });
        Assert.Equal(1, pages);
        main.Close();
    }

    [Fact]
    public void Accounts_summary_lists_bills_and_ledger_with_balance_and_previews_over_pages()
    {
        var main = Main();
        DatabaseHelper.SaveBill(new List<BillItem> { new BillItem { Name = "Tea", Price = 10m, Quantity = 30 } }, 300m, "Card", "");
        // Sixty one-unit debits dated today give the report enough rows to need more than one
        // printed page.
        for (int i = 0; i < 60; i++)
            DatabaseHelper.AddLedgerEntry(DateTime.Today, "Supplies " + i, 1m, "Debit", "");
        // This debit of 1000, dated 20 days back, falls outside the default range and is left out.
        DatabaseHelper.AddLedgerEntry(DateTime.Today.AddDays(-20), "Old", 1000m, "Debit", "");
        DatabaseHelper.AddLedgerEntry(DateTime.Today, "Catering", 50m, "Credit", "");

        int pages = 0;
        Ui.Run(() => Ui.Menu(main, "Reports", "Accounts Summary"), form =>
        {
            // One bill, 60 supplies and the catering credit make 62 rows.
            Assert.Equal(62, Grid(form).Rows.Count);
            // Credit is the 300 bill plus the 50 catering entry, 350; debit is 60; balance is 350
            // − 60 = 290.
            Assert.Contains(Ui.All<Label>(form), l => l.Text == "💰 Total Credit: ₹350.00    💸 Total Debit: ₹60.00    📊 Balance: ₹290.00");
            Ui.Run(() => Ui.Click(form, "🖨️ Print"), preview => pages = Ui.PreviewPages(preview));
            form.Close();
        });
        Assert.True(pages > 1);
        main.Close();
    }

    [Fact]
    public void Activation_window_refuses_a_wrong_code()
    {
        var main = Main();
        var messages = new List<string>();
        Ui.Run(() => Ui.Menu(main, "Help", "Activate Product"), form =>
        {
            Assert.IsType<ActivationForm>(form);
            // The code box is the last text box on the window.
            var code = Ui.All<TextBox>(form).Last();
            code.Text = "1234";
            messages.AddRange(Messages(() => Ui.Click(form, "Activate")));
            code.Text = "VELMETRA-A-B-XX";
            messages.AddRange(Messages(() => Ui.Click(form, "Activate")));
            form.Close();
        });
        // The four messages expected arrive across the two clicks in this order, and neither code
        // activates the product.
        Assert.Equal(new[] { "❌ Code format wrong.", "❌ Invalid activation code.", "❌ Code suffix wrong.", "❌ Invalid activation code." }, messages);
        Assert.False(DatabaseHelper.IsActivated());
        main.Close();
    }

    [Fact]
    public void Help_menu_opens_guide_about_and_contact()
    {
        var main = Main();
        Assert.IsType<HelpGuideForm>(Ui.Run(() => Ui.Menu(main, "Help", "User Guide")).Single());
        Assert.IsType<AboutForm>(Ui.Run(() => Ui.Menu(main, "Help", "About")).Single());
        // Contact is expected to show one message box carrying the support number.
        Assert.Contains("123-456-7890", Messages(() => Ui.Menu(main, "Help", "Contact")).Single());
        main.Close();
    }

    [Fact]
    public void Users_are_listed_added_and_deleted()
    {
        var main = Main();
        Ui.Run(() => Ui.Menu(main, "File", "User Management"), form =>
        {
            Assert.Equal(new[] { "admin" }, Column(form, "Username"));
            Assert.Equal(new[] { "Please enter a user name and password." }, Messages(() => Ui.Click(form, "➕")));
            var boxes = Ui.All<TextBox>(form).ToList();
            boxes[0].Text = "sam";
            boxes[1].Text = "pw";
            Ui.Click(form, "➕");
            // A user added here gets the Staff role.
            Assert.Equal(new[] { "Admin", "Staff" }, Column(form, "Role"));
            Assert.True(DatabaseHelper.ValidateLogin("sam", "pw", out string role));
            Assert.Equal("Staff", role);
            // The password is not stored as typed, yet ValidateLogin accepts it.
            Assert.NotEqual("pw", Ui.Scalar("SELECT Password FROM Users WHERE Username = 'sam'"));

            // Row 1 is the new user, so deleting it leaves only admin, and that user's login then
            // fails.
            Grid(form).Rows[1].Selected = true;
            Ui.Click(form, "🗑️");
            Assert.Equal(new[] { "admin" }, Column(form, "Username"));
            form.Close();
        });
        Assert.False(DatabaseHelper.ValidateLogin("sam", "pw", out _));

        // A password kept in plain text by an older data.db is hashed at the next start.
        Ui.Scalar("INSERT INTO Users (Username, Password, Role) VALUES ('old', 'pw', 'Staff')");
        DatabaseHelper.InitializeDatabase();
        Assert.NotEqual("pw", Ui.Scalar("SELECT Password FROM Users WHERE Username = 'old'"));
        // Login with the original password still works after its stored value changes.
        Assert.True(DatabaseHelper.ValidateLogin("old", "pw", out _));
        main.Close();
    }

    [Fact]
    public void Password_change_refuses_a_mismatch_and_a_wrong_old_password()
    {
        var main = Main();
        Ui.Run(() => Ui.Menu(main, "File", "User Management"), users =>
        {
            Ui.Run(() => Ui.Click(users, "🔁 Change My Password"), form =>
            {
                // The boxes are old, new and confirm in that order, and the status label is the
                // last label.
                var boxes = Ui.All<TextBox>(form).ToList();
                var status = Ui.All<Label>(form).Last();
                boxes[0].Text = "admin";
                Ui.Click(form, "🔁 Change");
                // Each refusal is shown in the status label, not in a message box, so no dialog
                // needs handling.
                Assert.Equal("❌ New password cannot be empty.", status.Text);
                boxes[1].Text = "new1";
                boxes[2].Text = "new2";
                Ui.Click(form, "🔁 Change");
                Assert.Equal("❌ New passwords do not match.", status.Text);
                boxes[0].Text = "nope";
                boxes[2].Text = "new1";
                Ui.Click(form, "🔁 Change");
                // With the new pair matching, a wrong old password is the reason given.
                Assert.Equal("❌ Old password is incorrect.", status.Text);
                boxes[0].Text = "admin";
                Ui.Click(form, "🔁 Change");
                Assert.Equal("✅ Password changed successfully!", status.Text);
                form.Close();
            });
            users.Close();
        });
        Assert.True(DatabaseHelper.ValidateLogin("admin", "new1", out _));
        // admin now logs in with new1, which is not stored as typed.
        Assert.NotEqual("new1", Ui.Scalar("SELECT Password FROM Users WHERE Username = 'admin'"));
        main.Close();
    }

    [Fact]
    public void Ledger_deletes_the_selected_entry_after_yes()
    {
        var main = Main();
        DatabaseHelper.AddLedgerEntry(DateTime.Today, "Rent", 500m, "Debit", "");
        DatabaseHelper.AddLedgerEntry(DateTime.Today, "Sales", 200m, "Credit", "");
        Ui.Run(() => Ui.Menu(main, "Accounts", "Ledger"), form =>
        {
            var grid = Grid(form);
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["Particular"].Value == "Rent").Selected = true;
            // No leaves both rows; Yes deletes the selected Rent entry.
            Ui.Run(() => Ui.Click(form, "🗑️ Delete Selected"), box => Ui.Answer(box, "No"));
            Assert.Equal(2, grid.Rows.Count);
            Ui.Run(() => Ui.Click(form, "🗑️ Delete Selected"), box => Ui.Answer(box, "Yes"));
            Assert.Equal(new[] { "Sales" }, Column(form, "Particular"));
            // With only the 200 credit left, the result is a profit of 200.
            Assert.Contains(Ui.All<Label>(form), l => l.Text == "📈 Profit: ₹200.00");
            form.Close();
        });
        Assert.Equal(1, DatabaseHelper.GetLedgerEntries().Rows.Count);
        main.Close();
    }

    [Fact]
    public void A_bill_row_of_the_accounts_summary_opens_its_items()
    {
        var main = Main();
        DatabaseHelper.SaveBill(new List<BillItem> { new BillItem { Name = "Tea", Price = 10m, Quantity = 3 } }, 30m, "Card", "");
        Ui.Scalar($"UPDATE Bills SET Date = '{DateTime.Today:yyyy-MM-dd} 00:00:00'");
        DatabaseHelper.SaveBill(new List<BillItem> { new BillItem { Name = "Coffee", Price = 25m, Quantity = 1 } }, 25m, "Card", "");
        DatabaseHelper.AddLedgerEntry(DateTime.Today, "Rent", 500m, "Debit", "Bank");
        var details = new List<Form>();
        var items = new List<string>();
        var noBill = new List<Form>();
        Ui.Run(() => Ui.Menu(main, "Reports", "Accounts Summary"), form =>
        {
            var grid = Grid(form);
            // OnCellDoubleClick is protected, so reflection raises the double-click on column 0 of
            // a chosen row.
            var doubleClick = typeof(DataGridView).GetMethod("OnCellDoubleClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            void Open(int row) => doubleClick.Invoke(grid, new object[] { new DataGridViewCellEventArgs(0, row) });
            // Rows are found by their Amount text, since the report's row order is not asserted.
            var amounts = Column(form, "Amount");
            details = Ui.Run(() => Open(amounts.IndexOf("30")), detail =>
            {
                // The detail grid lists Tea with a line total of 3 × 10 = 30.
                items = Column(detail, "Item").Concat(Column(detail, "Total")).ToList();
                detail.Close();
            });
            // A ledger row opens no window.
            details.AddRange(Ui.Run(() => Open(amounts.IndexOf("500"))));
            // The 25 bill is deleted after the grid was filled, so its row remains but the lookup
            // finds no bill.
            Ui.Scalar("DELETE FROM Bills WHERE Total = 25");
            noBill = Ui.Run(() => Open(amounts.IndexOf("25")));
            form.Close();
        });
        Assert.IsType<BillDetailForm>(details.Single());
        Assert.Equal(new[] { "Tea", "30" }, items);
        Assert.Equal("No bill found for this date & method.", Ui.MessageText(noBill.Single()));
        main.Close();
    }
}

/*
 * Drives the order window as a cashier would: a slot button on Form1 opens it, category and item
 * buttons build the bill, and ➕, ➖ and ❌ change the line last clicked. Every test starts from a
 * fresh database with two drink items, and most then check the slot's entry in TableStatuses and
 * its button colour, or the dialogs that the bill, ticket, payment and delivery buttons open.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using POS3;
using Xunit;

/// <summary>Orders driven as a cashier does: a Form1 slot opens OrderForm with Form1 as Owner.</summary>
public class OrderTests
{
    /// <summary>
    /// Both items sit in one category and the Kitchen station, priced 10 and 25, so every total
    /// below is a sum of these two prices.
    /// </summary>
    private static Form1 MainWithMenu()
    {
        Ui.FreshDatabase();
        DatabaseHelper.SaveCurrency("₹");
        DatabaseHelper.AddCategory("Drinks");
        DatabaseHelper.AddItem("Tea", 10m, "Drinks", "Kitchen");
        DatabaseHelper.AddItem("Coffee", 25m, "Drinks", "Kitchen");
        var main = new Form1();
        main.Show();
        return main;
    }

    private static string Total(Form order) => Ui.All<Label>(order).Single(l => l.Text.StartsWith("TOTAL")).Text;

    private static Label Line(Form order, string name) => Ui.All<Label>(order).Single(l => l.Text == name);

    /// <summary>
    /// Reads the quantity text beside an item line, so it depends on the quantity label being the
    /// second control in the line's parent.
    /// </summary>
    private static string Quantity(Form order, string name) => Line(order, name).Parent.Controls[1].Text;

    [Fact]
    public void Items_fill_the_bill_and_the_slot_keeps_it()
    {
        var main = MainWithMenu();
        var seen = Ui.Run(() => Ui.Slot(main, "Table 1").PerformClick(), order =>
        {
            Assert.Same(main, order.Owner);
            Ui.Click(order, "Drinks");
            Ui.Click(order, "Tea");
            Assert.Equal(TableStatus.Occupied, main.TableStatuses["Table 1"]);
            Assert.Equal(Color.Gold, Ui.Slot(main, "Table 1").BackColor);
            Ui.Click(order, "Tea");
            Ui.Click(order, "Coffee");
            // Tea clicked twice merges into one line x2, so the total is 2 × 10 + 25 = 45.
            Assert.Equal("x2", Quantity(order, "Tea"));
            Assert.Equal("TOTAL: ₹45.00", Total(order));

            var oldLine = Line(order, "Coffee");
            // Selecting a line replaces the list's labels, so the old one is disposed and later
            // lines must be found again by their text.
            Ui.RaiseClick(oldLine);
            Assert.True(oldLine.IsDisposed);
            // ➕ acts on the selected Coffee line: 2 × 10 + 2 × 25 = 70.
            Ui.Click(order, "➕");
            Assert.Equal("TOTAL: ₹70.00", Total(order));
            Ui.Click(order, "➖");
            // The second ➖ leaves Coffee at x1: the quantity stops at one rather than dropping the
            // line.
            Ui.Click(order, "➖");
            Assert.Equal("x1", Quantity(order, "Coffee"));
            // ❌ removes the selected line outright, leaving Tea alone: 2 × 10 = 20.
            Ui.Click(order, "❌");
            Assert.Equal("TOTAL: ₹20.00", Total(order));
            Ui.Click(order, "⬅️");
        });
        Assert.IsType<OrderForm>(seen.Single());
        Assert.Equal(TableStatus.Occupied, main.TableStatuses["Table 1"]);
        Assert.Equal(Color.Gold, Ui.Slot(main, "Table 1").BackColor);

        // Reopening the same slot shows the bill kept from before rather than a new one.
        Ui.Run(() => Ui.Slot(main, "Table 1").PerformClick(), order =>
        {
            Assert.Equal("x2", Quantity(order, "Tea"));
            Assert.Equal("TOTAL: ₹20.00", Total(order));
            order.Close();
        });
        main.Close();
    }

    [Fact]
    public void Leaving_with_an_empty_bill_frees_the_slot()
    {
        var main = MainWithMenu();
        Ui.Run(() => Ui.Slot(main, "Outsider 2").PerformClick(), order =>
        {
            Ui.Click(order, "Drinks");
            Ui.Click(order, "Tea");
            // Tea is selected and then removed, so the bill is empty when the window is left.
            Ui.RaiseClick(Line(order, "Tea"));
            Ui.Click(order, "❌");
            Ui.Click(order, "⬅️");
        });
        // An emptied bill frees the slot, unlike the first test where items remained.
        Assert.Equal(TableStatus.Vacant, main.TableStatuses["Outsider 2"]);
        Assert.Equal(Color.LightGreen, Ui.Slot(main, "Outsider 2").BackColor);
        main.Close();
    }

    [Fact]
    public void Customer_bill_asks_for_activation_on_a_new_database()
    {
        var main = MainWithMenu();
        var dialogs = new List<Form>();
        Ui.Run(() => Ui.Slot(main, "Table 2").PerformClick(), order =>
        {
            Ui.Click(order, "Drinks");
            Ui.Click(order, "Tea");
            // On a database never activated, the customer bill button is expected to show a
            // message first and then the activation window, so dialogs ends with both in that
            // order.
            dialogs = Ui.Run(() => Ui.Click(order, "🧾"),
                box =>
                {
                    Assert.Contains("Activation required", Ui.MessageText(box));
                    box.Close();
                },
                activation => activation.Close());
            order.Close();
        });
        Assert.IsType<ActivationForm>(dialogs[1]);
        Assert.Equal(2, dialogs.Count);
        Assert.Equal(TableStatus.Occupied, main.TableStatuses["Table 2"]);
        Assert.False(DatabaseHelper.IsActivated());
        main.Close();
    }

    [Fact]
    public void Kitchen_and_bar_tickets_preview_the_bill()
    {
        var main = MainWithMenu();
        int kitchenPages = 0, barPages = 0;
        Ui.Run(() => Ui.Slot(main, "Table 3").PerformClick(), order =>
        {
            Ui.Click(order, "Drinks");
            Ui.Click(order, "Tea");
            // Each ticket button opens a print preview, and both hold one page even though Tea
            // belongs to the Kitchen station.
            Ui.Run(() => Ui.Click(order, "🍽️ KOT"), preview => kitchenPages = Ui.PreviewPages(preview));
            Ui.Run(() => Ui.Click(order, "🍷 BAR"), preview => barPages = Ui.PreviewPages(preview));
            order.Close();
        });
        Assert.Equal(1, kitchenPages);
        Assert.Equal(1, barPages);
        main.Close();
    }

    [Fact]
    public void Delivery_slot_asks_the_platform_and_the_paid_bill_keeps_it()
    {
        var main = MainWithMenu();
        // Cancelling the platform choice opens no order window, so the selector is the only window
        // seen.
        var cancelled = Ui.Run(() => Ui.Slot(main, "Delivery 2").PerformClick(), selector => Ui.Click(selector, "Cancel"));
        Assert.IsType<DeliverySelectorForm>(cancelled.Single());

        var seen = Ui.Run(() => Ui.Slot(main, "Delivery 1").PerformClick(),
            selector => Ui.Click(selector, "Zomato"),
            order =>
            {
                Ui.Click(order, "Drinks");
                Ui.Click(order, "Tea");
                Ui.Run(() => Ui.Click(order, "💳"), payment => Ui.Click(payment, "💵 CASH"), paid => paid.Close());
                order.Close();
            });
        // Index 0 is the platform selector, so the order window is the second one.
        Assert.IsType<OrderForm>(seen[1]);
        // The bill saved by the cash payment carries the platform picked in the selector.
        Assert.Equal("Zomato", Ui.Scalar("SELECT DeliveryPlatform FROM Bills"));
        main.Close();
    }

    [Fact]
    public void Table_setup_renames_the_slots_of_a_group_and_a_renamed_slot_takes_orders()
    {
        var main = MainWithMenu();
        // Saving the setup untouched leaves eight slot buttons, the first four being two tables
        // and two delivery slots.
        Ui.Run(() => Ui.Menu(main, "Edit", "Table Setup"), config => Ui.Click(config, "Save"));
        Assert.Equal(new[] { "Table 1", "Table 2", "Delivery 1", "Delivery 2" }, Ui.All<Button>(main).Select(b => b.Text).Take(4));
        Assert.Equal(8, Ui.All<Button>(main).Count());

        Ui.Run(() => Ui.Menu(main, "Edit", "Table Setup"), config =>
        {
            // The first number sets the table count, 2 to 3, which adds one button, 8 to 9; the
            // second text box renames the second table, and its spaces are trimmed.
            Ui.All<NumericUpDown>(config).First().Value = 3;
            Ui.All<TextBox>(config).ElementAt(1).Text = " Garden ";
            Ui.Click(config, "Save");
        });
        var tables = Ui.All<Button>(main).Where(b => main.TableStatuses.ContainsKey((string)b.Tag)).ToList();
        Assert.Equal(new[] { "Table 1", "Garden", "Table 3" }, tables.Take(3).Select(b => b.Text));
        Assert.Equal(9, Ui.All<Button>(main).Count());
        // The renamed slot stays in the first row of its layout panel.
        Assert.Equal(1, Ui.All<TableLayoutPanel>(main).Count(p => p.Controls.Contains(Ui.Slot(main, "Garden")) && p.GetRow(Ui.Slot(main, "Garden")) == 0));

        Ui.Run(() => Ui.Slot(main, "Garden").PerformClick(), order =>
        {
            Ui.Click(order, "Drinks");
            Ui.Click(order, "Coffee");
            Ui.Click(order, "⬅️");
        });
        Assert.Equal(Color.Gold, Ui.Slot(main, "Garden").BackColor);
        main.Close();
    }
}

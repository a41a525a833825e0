/*
 * Checks paying a bill: the payment window shows the amount due, applies percentage or flat
 * discounts to the original total, and on a method button raises PaymentCompleted, after which the
 * bill and its items are expected in the Bills and BillItems tables and the slot is freed. Two
 * tests go through Form1 and an order window; the third builds PaymentForm directly with one item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using POS3;
using Xunit;

public class PaymentTests
{
    /// <summary>
    /// Thali is 100 and Roti 20, so one Thali and two Roti make 140.
    /// </summary>
    private static Form1 MainWithMenu()
    {
        Ui.FreshDatabase();
        DatabaseHelper.SaveCurrency("₹");
        DatabaseHelper.AddCategory("Meals");
        DatabaseHelper.AddItem("Thali", 100m, "Meals", "Kitchen");
        DatabaseHelper.AddItem("Roti", 20m, "Meals", "Kitchen");
        var main = new Form1();
        main.Show();
        return main;
    }

    /// <summary>
    /// The discount box is the first text box and the amount payable the last; these helpers depend
    /// on that order.
    /// </summary>
    private static TextBox Discount(Form payment) => Ui.All<TextBox>(payment).First();

    private static TextBox Payable(Form payment) => Ui.All<TextBox>(payment).Last();

    [Fact]
    public void Cash_payment_saves_the_bill_and_frees_the_slot()
    {
        var main = MainWithMenu();
        string paidMessage = null;
        TableStatus afterPay = TableStatus.Vacant;
        Ui.Run(() => Ui.Slot(main, "Takeaway 1").PerformClick(), order =>
        {
            Ui.Click(order, "Meals");
            Ui.Click(order, "Thali");
            Ui.Click(order, "Roti");
            Ui.Click(order, "Roti");
            Ui.Run(() => Ui.Click(order, "💳"),
                payment =>
                {
                    Assert.Equal("140.00", Payable(payment).Text);
                    Discount(payment).Text = "10";
                    Ui.Click(payment, "%");
                    // 10 % of 140 is 14, leaving 126.
                    Assert.Equal("126.00", Payable(payment).Text);
                    Ui.Click(payment, "💵 CASH");
                },
                paid =>
                {
                    paidMessage = Ui.MessageText(paid);
                    paid.Close();
                });
            // Read while the order window is still open: the slot is Paid and the bill cleared,
            // and only closing the window makes it Vacant.
            afterPay = main.TableStatuses["Takeaway 1"];
            Assert.Equal("TOTAL: ₹0.00", Ui.All<Label>(order).Single(l => l.Text.StartsWith("TOTAL")).Text);
            order.Close();
        });
        Assert.Equal("Paid ₹126.00 via Cash!", paidMessage);
        Assert.Equal(TableStatus.Paid, afterPay);
        Assert.Equal(TableStatus.Vacant, main.TableStatuses["Takeaway 1"]);

        // The expected values are written as long and double to match the types these queries
        // return.
        Assert.Equal(1L, Ui.Scalar("SELECT COUNT(*) FROM Bills"));
        Assert.Equal(126.0, Ui.Scalar("SELECT Total FROM Bills"));
        Assert.Equal("Cash", Ui.Scalar("SELECT PaymentMethod FROM Bills"));
        Assert.Equal("", Ui.Scalar("SELECT DeliveryPlatform FROM Bills"));
        Assert.Equal(2L, Ui.Scalar("SELECT Quantity FROM BillItems WHERE Name = 'Roti'"));
        // Items keep their undiscounted prices, so they sum to 140 while the bill total is 126.
        Assert.Equal(140.0, Ui.Scalar("SELECT SUM(Quantity * Price) FROM BillItems"));
        Assert.Equal(DateTime.Now.ToString("yyyy-MM-dd"), ((string)Ui.Scalar("SELECT Date FROM Bills")).Substring(0, 10));
        main.Close();
    }

    [Fact]
    public void Paying_an_empty_bill_is_refused()
    {
        var main = MainWithMenu();
        var dialogs = new List<Form>();
        Ui.Run(() => Ui.Slot(main, "Table 4").PerformClick(), order =>
        {
            dialogs = Ui.Run(() => Ui.Click(order, "💳"), box =>
            {
                Assert.Equal("No items to pay for.", Ui.MessageText(box));
                box.Close();
            });
            order.Close();
        });
        Assert.Single(dialogs);
        Assert.Equal(0L, Ui.Scalar("SELECT COUNT(*) FROM Bills"));
        main.Close();
    }

    [Fact]
    public void Discounts_are_taken_from_the_original_total_and_stop_at_zero()
    {
        Ui.FreshDatabase();
        var items = new List<BillItem> { new BillItem { Name = "Thali", Price = 100m, Quantity = 1 } };
        var payment = new PaymentForm(100m, items);
        var paid = new List<string>();
        payment.PaymentCompleted += (method, amount) => paid.Add(method + " " + amount);
        payment.Show();

        Discount(payment).Text = "10";
        Ui.Click(payment, "%");
        Discount(payment).Text = "5";
        Ui.Click(payment, "Flat ");
        // Each discount is taken from 100, not from the last payable: 10 % and then flat 5 gives
        // 95, not 85.
        Assert.Equal("95.00", Payable(payment).Text);
        Discount(payment).Text = "250";
        Ui.Click(payment, "Flat ");
        // A flat 250 on 100 stops at zero rather than going negative.
        Assert.Equal("0.00", Payable(payment).Text);

        Discount(payment).Text = "20";
        Ui.Click(payment, "%");
        Payable(payment).Text = "50";
        // ALL puts back the discounted total, 100 less 20 %, over the typed 50.
        Ui.Click(payment, "ALL");
        Assert.Equal("80.00", Payable(payment).Text);

        Payable(payment).Text = "abc";
        var refused = Ui.Run(() => Ui.Click(payment, "📱 UPI"), box =>
        {
            Assert.Equal("Enter valid payment amount.", Ui.MessageText(box));
            box.Close();
        });
        Assert.Single(refused);
        Assert.Empty(paid);

        Payable(payment).Text = "80";
        Ui.Click(payment, "📱 UPI");
        // The UPI button reports its method as Bank Transfer with the amount typed, and the window
        // hides itself.
        Assert.Equal(new[] { "Bank Transfer 80" }, paid);
        Assert.False(payment.Visible);
    }
}

/*
 * Covers start-up and sign-in: Program.Main on a machine without data.db, the login window, the
 * default slot grid of the main window, and logging out and exiting from the File menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using POS3;
using Xunit;

public class PosStartTests
{
    [Fact]
    public void First_start_asks_the_currency_then_splash_closes_itself_and_login_opens()
    {
        Ui.FreshDatabase();
        // Removing data.db beside the program makes Main start without a database file.
        File.Delete(Path.Combine(Application.StartupPath, "data.db"));
        // Main is private, so it is found and invoked by reflection.
        var main = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
        DateTime splashShown = default, loginShown = default;

        var seen = new List<Form>();
        Ui.OnOwnThread(() => seen = Ui.Run(() => main.Invoke(null, null),
            inputBox =>
            {
                // An empty answer to the first-start prompt still leaves ₹ as the currency, as the
                // last asserts show.
                Ui.All<TextBox>(inputBox).Single().Text = "";
                inputBox.AcceptButton.PerformClick();
            },
            splash => splashShown = DateTime.Now,
            login =>
            {
                loginShown = DateTime.Now;
                Ui.Click(login, "❌ Cancel");
            }));

        Assert.IsType<SplashScreen>(seen[1]);
        Assert.IsType<LoginForm>(seen[2]);
        // The splash must close by itself: login appears 2 to 6 seconds after it without any
        // click.
        Assert.InRange((loginShown - splashShown).TotalSeconds, 2, 6);
        Assert.Equal("₹", DatabaseHelper.GetCurrency());
        Assert.Equal("₹", Program.CurrencySymbol);
    }

    [Fact]
    public void Login_opens_main_window_with_user_in_title()
    {
        Ui.FreshDatabase();
        var login = new LoginForm();
        login.Show();
        var boxes = Ui.All<TextBox>(login).ToList();
        boxes[0].Text = "admin";
        boxes[1].Text = "wrong";
        Ui.Click(login, "🔓 Login");
        // A wrong password keeps the login window and opens no main window.
        Assert.Contains(Ui.All<Label>(login), l => l.Text == "❌ Invalid credentials!");
        Assert.Empty(Application.OpenForms.OfType<Form1>());

        // admin with password admin logs in on a fresh database with the Admin role.
        boxes[1].Text = "admin";
        Ui.Click(login, "🔓 Login");
        var main = Application.OpenForms.OfType<Form1>().Single();
        Assert.EndsWith("👤 admin", main.Text);
        Assert.Equal("Admin", Program.CurrentRole);
        Assert.False(login.Visible);
        main.Close();
        login.Close();
    }

    [Fact]
    public void Main_window_shows_four_groups_of_ten_vacant_slots()
    {
        Ui.FreshDatabase();
        // The form is never shown; building it is enough to lay out the slots, and using disposes
        // it.
        using (var main = new Form1())
        {
            var slots = Ui.All<Button>(main).ToList();
            Assert.Equal(40, slots.Count);
            foreach (var group in new[] { "Table", "Delivery", "Outsider", "Takeaway" })
                for (int i = 1; i <= 10; i++)
                    Assert.Equal(System.Drawing.Color.LightGreen, slots.Single(b => (string)b.Tag == group + " " + i).BackColor);
            Assert.True(main.TableStatuses.Values.All(s => s == TableStatus.Vacant));
        }
    }

    [Fact]
    public void Logout_asks_for_login_again_and_Exit_closes_the_windows()
    {
        Ui.FreshDatabase();
        Ui.OnOwnThread(() =>
        {
            var main = new Form1();
            main.Show();
            Ui.Run(() => Ui.Menu(main, "File", "Logout"), login =>
            {
                var boxes = Ui.All<TextBox>(login).ToList();
                boxes[0].Text = "admin";
                boxes[1].Text = "admin";
                Ui.Click(login, "🔓 Login");
            });
            // Logout hides the old main window rather than closing it, and the new login opens a
            // second one.
            Assert.False(main.Visible);
            var next = Application.OpenForms.OfType<Form1>().Single(f => f.Visible);
            Assert.NotSame(main, next);
            // Exit quits the message loop of the thread's main form, so it runs inside one.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // Stopping first keeps a later tick from choosing Exit again.
                timer.Stop();
                Ui.Menu(next, "File", "Exit");
            };
            timer.Start();
            Application.Run(next);
            // Exit is expected to leave no visible main window, the hidden one included.
            Assert.DoesNotContain(Application.OpenForms.OfType<Form1>(), f => f.Visible);
        });
    }
}

/*
 * Runs the startup sequence: it prepares the database, makes sure a currency symbol is stored,
 * shows the splash screen modally and then runs the login form as the main window. CurrentUser and
 * CurrentRole are shared static fields that start empty.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using POS3;

public static class Program
    {
    public static string CurrentUser = "";
    public static string CurrentRole = "";
  
    public static string CurrencySymbol = "₹"; // default fallback

[STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        // 1. Initialize database and tables
            DatabaseHelper.InitializeDatabase();

            // 🔄 Check for currency
            string currency = DatabaseHelper.GetCurrency();
            // A blank or cancelled input box returns empty text, which falls back to ₹, so a
            // symbol is always saved before any form reads it.
            if (string.IsNullOrWhiteSpace(currency))
            {
                string input = Microsoft.VisualBasic.Interaction.InputBox(
                    "Enter your currency symbol (e.g. ₹, $, €):", "Set Currency", "₹");

                if (string.IsNullOrWhiteSpace(input)) input = "₹";
                DatabaseHelper.SaveCurrency(input);
                currency = input;
            }

            // Save to global variable
            CurrencySymbol = currency;
        // 2. Show splash screen
            using (var splash = new SplashScreen())
        {
        splash.ShowDialog();
        }

    // 3. Launch LoginForm
    Application.Run(new LoginForm());

        
    }

    }

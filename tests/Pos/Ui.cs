using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using POS3;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Test helpers for the forms: a fresh data.db, finding controls, and answering the modal
/// dialogs that a click opens.
/// </summary>
internal static class Ui
{
    /// <summary>
    /// Under Mono, Application.StartupPath is the test host's folder; the forms that open
    /// "data.db" by a relative path read the working folder, so both are pointed at one file.
    /// </summary>
    public static void FreshDatabase()
    {
        Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
        Environment.CurrentDirectory = Application.StartupPath;
        File.Delete(Path.Combine(Application.StartupPath, "data.db"));
        DatabaseHelper.InitializeDatabase();
        Program.CurrentUser = "admin";
    }

    public static IEnumerable<T> All<T>(Control root) where T : Control
    {
        foreach (Control child in root.Controls)
        {
            if (child is T match) yield return match;
            // The text boxes inside Mono's combo and up-down boxes are their own parts, not fields.
            if (child is ComboBox || child is UpDownBase) continue;
            foreach (var inner in All<T>(child)) yield return inner;
        }
    }

    public static T Find<T>(Control root, string text) where T : Control
    {
        return All<T>(root).First(c => c.Text == text);
    }

    public static void Click(Control root, string text) => Find<Button>(root, text).PerformClick();

    public static Button Slot(Form1 main, string name) => All<Button>(main).Single(b => (string)b.Tag == name);

    /// <summary>Raises Click on a control that has no PerformClick, such as a bill line's label.</summary>
    public static void RaiseClick(Control control)
    {
        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
    }

    public static void Menu(Form form, string menu, string item)
    {
        var top = form.MainMenuStrip.Items.OfType<ToolStripMenuItem>().First(m => m.Text == menu);
        top.DropDownItems.OfType<ToolStripItem>().First(i => i.Text == item).PerformClick();
    }

    /// <summary>Renders a preview dialog's document as the preview does and returns its page count.</summary>
    public static int PreviewPages(Form dialog)
    {
        var document = ((PrintPreviewDialog)dialog).Document;
        var controller = new PreviewPrintController();
        document.PrintController = controller;
        document.Print();
        dialog.Close();
        return controller.GetPreviewPageInfo().Length;
    }

    /// <summary>Clicks the MessageBox button whose text is given, e.g. "Yes".</summary>
    public static void Answer(Form box, string button)
    {
        All<Button>(box).First(b => b.Text.Replace("&", "") == button).PerformClick();
    }

    public static object Scalar(string sql)
    {
        using (var conn = new SQLiteConnection($"Data Source={Path.Combine(Application.StartupPath, "data.db")};Version=3;"))
        {
            conn.Open();
            return new SQLiteCommand(sql, conn).ExecuteScalar();
        }
    }

    /// <summary>The text of a MessageBox (Mono draws it from a private field).</summary>
    public static string MessageText(Form box)
    {
        var field = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        return field == null ? box.Text : (string)field.GetValue(box);
    }

    /// <summary>
    /// Runs a test body that ends in Application.Exit on a thread of its own, inside the message
    /// loop of its main form: under Mono the quit stays in the queue it was posted to and would
    /// end every later modal loop there.
    /// </summary>
    public static void OnOwnThread(Action body)
    {
        Exception failure = null;
        var thread = new System.Threading.Thread(() =>
        {
            try { body(); }
            catch (Exception ex) { failure = ex; }
        });
        thread.SetApartmentState(System.Threading.ApartmentState.STA);
        thread.Start();
        thread.Join();
        if (failure != null) throw new Exception("The test body failed", failure);
    }

    private static int runDepth;

    /// <summary>
    /// Runs action; a Forms timer hands each form that opens meanwhile to the next step, in
    /// order, and closes any form beyond the steps. Returns the forms seen, in order. A Run inside a
    /// step answers the dialogs that open meanwhile, not the outer one.
    /// </summary>
    public static List<Form> Run(Action action, params Action<Form>[] steps)
    {
        int depth = ++runDepth;
        var known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
        var seen = new List<Form>();
        Exception failure = null;
        var timer = new Timer { Interval = 300 };
        timer.Tick += (s, e) =>
        {
            if (depth != runDepth) return;
            var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => !known.Contains(f) && f.Visible);
            if (form == null) return;
            known.Add(form);
            seen.Add(form);
            try
            {
                if (failure == null && seen.Count <= steps.Length) steps[seen.Count - 1](form);
                else form.Close();
            }
            catch (Exception ex)
            {
                failure = failure ?? ex;
                form.Close();
            }
        };
        timer.Start();
        try { action(); }
        finally { timer.Stop(); timer.Dispose(); runDepth--; }
        if (failure != null) throw new Exception("A dialog step failed", failure);
        return seen;
    }
}

/*
 * Runs a LicenseRequestForm on the test thread and drives it through reflection on its private
 * fields. A 50 ms WinForms timer fires inside any message loop on that thread, including a modal
 * one, so it can close each dialog the form opens while Pump keeps events flowing. Tests run one
 * at a time, since they share the thread's open forms and the clipboard.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Brinovia.Licensing.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives a LicenseRequestForm as a user would: shown, clicked and typed into, with the events
/// pumped. Each message box or file dialog it shows is closed at once (a dialog so cancelled),
/// and the message's text or the dialog's title kept in Messages.
/// </summary>
sealed class Wizard : IDisposable
{
    public readonly LicenseRequestForm Form;
    public readonly List<string> Messages = new List<string>();
    private readonly System.Windows.Forms.Timer _closer = new System.Windows.Forms.Timer { Interval = 50 };

    public Wizard(Action<LicenseRequestForm> setup = null)
    {
        Form = new LicenseRequestForm();
        if (setup != null)
            setup(Form);
        _closer.Tick += CloseMessageBoxes;
        _closer.Start();
        Form.Show();
        Pump();
    }

    private void CloseMessageBoxes(object sender, EventArgs e)
    {
        // A copy of the open forms is iterated because closing a form changes
        // Application.OpenForms.
        foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
        {
            // Message boxes are recognised by their form type's name, and their text read from its
            // private field.
            if (open.GetType().Name == "MessageBoxForm")
            {
                Messages.Add((string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open));
                open.Close();
            }
            else if (open != Form && open.Modal)
            {
                Messages.Add(open.Text);
                open.Close();
            }
        }
    }

    public T Get<T>(string name)
    {
        return (T)typeof(LicenseRequestForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
    }

    public string Page
    {
        // The shown page is taken to be the first tab page, so the form must keep the current page
        // there.
        get { return Get<TabControl>("tabControl1").TabPages[0].Name; }
    }

    public void Next()
    {
        Click("_btnNext");
    }

    public void Click(string button)
    {
        Get<Button>(button).PerformClick();
        Pump();
    }

    public void Type(string name, string text)
    {
        Get<TextBox>(name).Text = text;
        // Validating at once runs the handlers that would run when focus left the box, such as
        // those enabling Next.
        Form.ValidateChildren();
        Pump();
    }

    public void Pump(Func<bool> until = null)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Without a condition it pumps for about 200 ms, with one until it holds; either way at
        // least once and never past 20 seconds.
        do
        {
            Application.DoEvents();
            Thread.Sleep(20);
            if (watch.ElapsedMilliseconds > 20000)
                throw new TimeoutException("the wizard did not get there");
        }
        while (until != null ? !until() : watch.ElapsedMilliseconds < 200);
    }

    public void Dispose()
    {
        _closer.Dispose();
        Form.Dispose();
    }
}

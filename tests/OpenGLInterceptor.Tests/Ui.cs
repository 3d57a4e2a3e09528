using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using OpenGLInterceptor;

/// <summary>
/// Drives the window as a person would: opens it, answers its modal pages, and reads its state.
/// </summary>
static class Ui
{
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly ResourceManager Strings = new ResourceManager("DWFWriterfor3D.Resource", typeof(OpenGLInterceptorForm).Assembly);
    static System.Windows.Forms.Timer answering;

    public static OpenGLInterceptorForm Open()
    {
        Answer();
        var form = new OpenGLInterceptorForm();
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>Closes a window that a test expected to close itself; the form's Dispose runs once only.</summary>
    public static void Close(Form form)
    {
        if (!form.IsDisposed)
            form.Dispose();
    }

    public static string Text(string id) => Strings.GetString(id);

    public static T Get<T>(object owner, string name) => (T)Field(owner, name).GetValue(owner is Type ? null : owner);

    public static void Set(object owner, string name, object value) => Field(owner, name).SetValue(owner is Type ? null : owner, value);

    static FieldInfo Field(object owner, string name) => (owner as Type ?? owner.GetType()).GetField(name, Any);

    /// <summary>Calls a method by name, a static one when the owner is a type.</summary>
    public static object Call(object owner, string name, params object[] args)
    {
        var method = (owner as Type ?? owner.GetType()).GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length);
        return method.Invoke(owner is Type ? null : owner, args);
    }

    /// <summary>Adds entries to the application list and binds it again, as a refresh does.</summary>
    public static void Bind(OpenGLInterceptorForm form, params ProcessItem[] items)
    {
        var list = Get<ArrayList>(form, "m_processItemList");
        var box = Get<ComboBox>(form, "m_processSelectComboBox");
        list.AddRange(items);
        Set(form, "m_bNowRefresh", true);
        box.DataSource = null;
        box.DataSource = list;
        box.DisplayMember = "Name";
        box.ValueMember = "ID";
        Set(form, "m_bNowRefresh", false);
    }

    /// <summary>
    /// Answers the modal pages in the order they open, one step each, until the next call. The list
    /// returned gets each page's title and the text of its drop-down lists (the Save As filter).
    /// </summary>
    public static List<string> Answer(params Action<Form>[] steps)
    {
        var seen = new List<string>();
        var done = new HashSet<Form>();
        answering?.Dispose();
        var timer = answering = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var page = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible && !done.Contains(f));
            if (page == null)
                return;
            done.Add(page);
            seen.Add(string.Join("|", new[] { page.Text }.Concat(All(page).OfType<ComboBox>().Where(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDownList).Select(c => c.Text))));
            // A page that no step expects is closed, so the test fails on what it saw instead of waiting.
            if (seen.Count <= steps.Length)
                steps[seen.Count - 1](page);
            else
                page.Close();
        };
        timer.Start();
        return seen;
    }

    public static Action<Form> Click(string text) => page => All(page).OfType<Button>().First(b => b.Text == text).PerformClick();

    /// <summary>Types the path into a Save As dialog and saves.</summary>
    public static Action<Form> SaveAs(string path) => page =>
    {
        All(page).First(c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = path;
        Click("Save")(page);
    };

    static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    /// <summary>Runs the message loop until the condition holds or the time is up.</summary>
    public static bool Until(Func<bool> condition, int milliseconds = 5000)
    {
        var clock = Stopwatch.StartNew();
        while (!condition() && clock.ElapsedMilliseconds < milliseconds)
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return condition();
    }
}

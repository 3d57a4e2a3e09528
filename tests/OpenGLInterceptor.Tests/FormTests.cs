/*
 * Exercises OpenGLInterceptorForm end to end with xUnit, reaching its private fields, message ids
 * and methods by name through Ui, so renaming any of them breaks these tests at run time rather
 * than at compile time. Most tests open the form with Ui.Open, arm Ui.Answer before the action
 * that raises modal pages, and then check the pages seen, the status text and the files written.
 * Tests share the temp folder (InfoCaptured.xml, ResultCaptured.xml, DWFViewer.xml), the
 * LocalMachine subtree named by REG_KEY_LOCATION and the static wrongVersion field.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using OpenGLInterceptor;
using Xunit;

/// <summary>
/// The jobs of the window, each through the form as Main creates it.
/// </summary>
public class FormTests
{
    /// <summary>
    /// Passing the type as owner makes Ui read fields and call methods as statics, with a null
    /// target.
    /// </summary>
    static readonly Type Window = typeof(OpenGLInterceptorForm);
    static readonly string Temp = Path.GetTempPath();
    /// <summary>
    /// The entry Ui.Answer records for a Save As dialog: its title, a bar, then the selected text
    /// of its drop-down list, which is the file filter.
    /// </summary>
    static readonly string SaveAsPage = "Save As|DWF files (*.dwf)";
    /// <summary>
    /// Template for ResultCaptured.xml: {0} fills Code and {1} adds extra elements inside Results.
    /// As the capture tests show, code 0 gives a clean report and code 1 an incomplete-capture
    /// warning.
    /// </summary>
    const string Result = "<OGLI><Code>{0}</Code><Results><Models>2</Models><Parts>3</Parts><Faces>40</Faces><Edges>60</Edges>" +
        "<Polygons>7</Polygons><Lines>8</Lines><Lights>1</Lights><Textures>0</Textures>{1}</Results></OGLI>";

    static ComboBox List(OpenGLInterceptorForm form) => Ui.Get<ComboBox>(form, "m_processSelectComboBox");
    static RichTextBox Status(OpenGLInterceptorForm form) => Ui.Get<RichTextBox>(form, "m_infoBox");
    static TextBox PathBox(OpenGLInterceptorForm form) => Ui.Get<TextBox>(form, "m_filePathTextBox");
    static ArrayList Items(OpenGLInterceptorForm form) => Ui.Get<ArrayList>(form, "m_processItemList");
    /// <summary>
    /// Invokes the protected OnKeyDown directly, so the shortcut runs without focus or real
    /// keyboard input.
    /// </summary>
    static void Press(OpenGLInterceptorForm form, string control, Keys keys) => Ui.Call(Ui.Get<Control>(form, control), "OnKeyDown", new KeyEventArgs(keys));
    static void Publish(OpenGLInterceptorForm form) => Ui.Get<Button>(form, "m_publishButton").PerformClick();
    /// <summary>
    /// The message number is read from the form's own field at run time, and WndProc runs
    /// synchronously with zero parameters.
    /// </summary>
    static void Send(OpenGLInterceptorForm form, string message) => Ui.Call(form, "WndProc", Message.Create(form.Handle, Ui.Get<int>(form, message), IntPtr.Zero, IntPtr.Zero));
    /// <summary>
    /// Takes the second backslash-separated segment of the key path, so that "A\B\C" gives "B".
    /// Tests use it to create or delete the whole subtree under Software.
    /// </summary>
    static string Maker => Ui.Get<string>(Window, "REG_KEY_LOCATION").Split('\\')[1];

    /// <summary>
    /// Removes any file left by an earlier run, so the test starts without it, and returns the full
    /// temp path.
    /// </summary>
    static string NewPath(string name)
    {
        File.Delete(Temp + name);
        return Temp + name;
    }

    /// <summary>
    /// Climbs through the window's GetParent until it returns zero and returns the outermost
    /// window. Comparing top-level windows makes a child handle and its frame count as the same
    /// window.
    /// </summary>
    static IntPtr TopLevel(IntPtr window)
    {
        int top = (int)window, parent;
        while ((parent = (int)Ui.Call(Window, "GetParent", top)) != 0)
            top = parent;
        return (IntPtr)top;
    }

    /// <summary>
    /// Main runs its message loop on this thread. The timer fires inside that loop, gathers values,
    /// starts a second instance and closes the form so that Main returns. Assertions run afterwards
    /// on the captured values.
    /// </summary>
    [Fact]
    public void Main_OpensTheWindow_AndASecondStartBringsItToTheFront()
    {
        object[] items = null;
        string[] tabs = null;
        bool icons = false, keyTaken = false, secondEnded = false;
        int started = 0, finished = 0;
        IntPtr focus = IntPtr.Zero, handle = IntPtr.Zero;
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            // Disposing first makes the tick run once.
            timer.Dispose();
            var form = Application.OpenForms.OfType<OpenGLInterceptorForm>().First();
            items = Items(form).ToArray();
            tabs = Ui.Get<TabControl>(form, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text).ToArray();
            icons = new[] { "iErrorIcon", "iWarningIcon", "iSuccessfulIcon" }.All(i => Ui.Get<Image>(form, i).Width == 16);
            started = Ui.Get<int>(form, "WM_STARTEDPROCESSING");
            finished = Ui.Get<int>(form, "WM_FINISHEDPROCESSING");
            using (var other = new Form { Text = "Other window" })
            {
                other.Show();
                Application.DoEvents();
                // Tries to register key 0x2C with no modifiers for another window under id 9. The
                // test expects this to fail because the running window already holds the key, so
                // the result is inverted.
                keyTaken = !(bool)Ui.Call(Window, "RegisterHotKey", other.Handle, 9, 0, 0x2C);
                // Makes the other window active, so a second start has to bring the first window
                // forward.
                Ui.Call(Window, "SetActiveWindow", other.Handle);
                // Join returns false if the second Main is still running after 10 seconds, so
                // secondEnded shows that the second start exits instead of opening another window.
                var second = new Thread(() => Ui.Call(Window, "Main", new object[] { new string[0] }));
                second.Start();
                secondEnded = second.Join(10000);
                focus = (IntPtr)Ui.Call(Window, "GetForegroundWindow");
            }
            handle = TopLevel(form.Handle);
            form.Close();
        };
        timer.Start();

        Ui.Call(Window, "Main", new object[] { new string[0] });

        Assert.Equal(-1, ((ProcessItem)items[0]).ID);
        Assert.Equal(Ui.Text("IDS_DEFAULT_LISTBOX_ENTRY"), ((ProcessItem)items[0]).Name);
        Assert.Equal(new[] { "Status", "Options" }, tabs);
        Assert.True(icons);
        // Both message ids must be in 0xC000–0xFFFF, the range used for registered window
        // messages, and must differ from each other.
        Assert.InRange(started, 0xC000, 0xFFFF);
        Assert.InRange(finished, 0xC000, 0xFFFF);
        Assert.NotEqual(started, finished);
        Assert.True(keyTaken);
        Assert.True(secondEnded);
        // The foreground window after the second start must belong to the first window.
        Assert.Equal(handle, TopLevel(focus));
    }

    [Fact]
    public void RefreshButton_RebuildsTheListWithThePromptFirst()
    {
        using (var form = Ui.Open())
        {
            // Selecting the stale entry sets a warning in the status, and the 1-pixel drop-down
            // width lets the test see that the refresh measures the width again.
            Ui.Bind(form, new ProcessItem(Process.GetCurrentProcess().Id, "Stale entry"));
            List(form).SelectedValue = Process.GetCurrentProcess().Id;
            List(form).DropDownWidth = 1;
            Ui.Get<Button>(form, "m_refreshButton").PerformClick();
            // Mono reports no main window for any process, so the prompt stays alone.
            Assert.Equal(new[] { -1 }, Items(form).Cast<ProcessItem>().Select(i => i.ID));
            Assert.Equal(-1, List(form).SelectedValue);
            // The refresh widened the drop-down again to fit the remaining entry's text.
            Assert.True(List(form).DropDownWidth > 20);
            // The refresh leaves the status as it was, the warning for the entry picked before.
            Assert.EndsWith(Ui.Text("IDS_INVALID_OPENGL_TEXT"), Status(form).Text);
        }
    }

    [Fact]
    public void PickingAnApplication_ShowsHowToForThePromptAndWarnsOfOneWithoutOpenGL()
    {
        using (var form = Ui.Open())
        {
            Assert.Equal(Ui.Text("IDS_NO_APPLICATION_SELECTED"), Status(form).Text);
            int me = Process.GetCurrentProcess().Id;
            Ui.Bind(form, new ProcessItem(me, "Test program"));
            // The test process has no OpenGL, so selecting it warns and leaves m_iCanStart at -1.
            List(form).SelectedValue = me;
            Assert.EndsWith(Ui.Text("IDS_INVALID_OPENGL_TEXT"), Status(form).Text);
            Assert.Equal(-1, Ui.Get<int>(form, "m_iCanStart"));
        }
    }

    /// <summary>
    /// The invalid rows cover a wildcard character, a blank name, a wrong extension and a relative
    /// path. Only the absolute .dwf path passes.
    /// </summary>
    [Theory]
    [InlineData("/tmp/bad*name.dwf", false)]
    [InlineData("/tmp/   .dwf", false)]
    [InlineData("/tmp/model.txt", false)]
    [InlineData("model.dwf", false)]
    [InlineData("/tmp/model.dwf", true)]
    public void TypedPath_IsBlackOnlyWhenValid(string path, bool valid)
    {
        using (var form = Ui.Open())
        {
            PathBox(form).Text = path;
            Assert.Equal(valid, Ui.Get<bool>(form, "m_bFileValid"));
            Assert.Equal(valid ? Color.Black : Color.Red, PathBox(form).ForeColor);
            // On a valid path the box keeps the accepted path in its Tag.
            if (valid)
                Assert.Equal(path, PathBox(form).Tag);
        }
    }

    [Fact]
    public void PathToShow_ShortensAWidePathAroundTheFileName()
    {
        using (var form = Ui.Open())
        {
            // Forty folder levels with mixed separators make the path far wider than 300.
            string wide = "C:" + string.Concat(Enumerable.Repeat("\\folder", 40)) + "/model.dwf";
            string shown = (string)Ui.Call(form, "PathToShow", 300, wide);
            Assert.StartsWith("C:\\folder\\", shown);
            Assert.EndsWith("\\...\\model.dwf", shown);
            // The shortened form keeps the drive and first folder, then "\...\" and the file name,
            // and must be under half the original length.
            Assert.True(shown.Length < wide.Length / 2);
            // Editing a shortened path down to a bare file name leaves no folder: the path is invalid.
            PathBox(form).Text = shown;
            PathBox(form).Text = "model.dwf";
            Assert.Equal(Color.Red, PathBox(form).ForeColor);
            // A path that already fits the width of 490 comes back unchanged.
            Assert.Equal("/tmp/model.dwf", Ui.Call(form, "PathToShow", 490, "/tmp/model.dwf"));
        }
    }

    [Fact]
    public void CtrlB_BrowsesForTheOutputFile()
    {
        using (var form = Ui.Open())
        {
            string path = NewPath("browsed.dwf");
            // Answer is armed before the key press, so its timer can fill in the Save As dialog
            // that the press opens.
            var seen = Ui.Answer(Ui.SaveAs(path));
            Press(form, "m_filePathTextBox", Keys.Control | Keys.B);
            // Exactly one page opened, and it was the DWF Save As dialog.
            Assert.Equal(new[] { SaveAsPage }, seen);
            Assert.Equal(path, PathBox(form).Text);
            Assert.True(Ui.Get<bool>(form, "m_bFileValid"));
        }
    }

    [Fact]
    public void Options_AreAllOn_AndDescribeTheBoxHoveredOrToggled()
    {
        using (var form = Ui.Open())
        {
            // All nine option boxes start checked.
            var names = new[] { "m_edges", "m_faces", "m_structure", "m_textures", "m_colors", "m_transparency", "m_defaultView", "m_lighting", "m_multicapture" };
            Assert.All(names, name => Assert.True(Ui.Get<CheckBox>(form, name).Checked));
            var description = Ui.Get<RichTextBox>(form, "m_DescriptionRichTextBox");
            Ui.Call(Ui.Get<CheckBox>(form, "m_lighting"), "OnMouseHover", EventArgs.Empty);
            Assert.StartsWith("Lighting: ", description.Text);
            // Toggling a box also switches the description, from Lighting to Faces here.
            Ui.Get<CheckBox>(form, "m_faces").Checked = false;
            Assert.StartsWith("Faces: ", description.Text);
        }
    }

    [Fact]
    public void CtrlEnter_WithoutAValidPath_AsksForOne_ThenPassesTheVersionCheck()
    {
        using (var form = Ui.Open())
        {
            // Setting the static flag forces the version check to run on the next publish.
            Ui.Set(Window, "wrongVersion", true);
            string path = NewPath("published.dwf");
            var seen = Ui.Answer(Ui.SaveAs(path));
            // With no valid path, Ctrl+Enter in the list first asks for one through Save As.
            Press(form, "m_processSelectComboBox", Keys.Control | Keys.Enter);
            Assert.Equal(new[] { SaveAsPage }, seen);
            Assert.Equal(path, PathBox(form).Tag);
            // The module version matched, so the flag is cleared, and with no application chosen
            // the status falls back to the prompt.
            Assert.False(Ui.Get<bool>(Window, "wrongVersion"));
            Assert.Equal(Ui.Text("IDS_NO_APPLICATION_SELECTED"), Status(form).Text);
        }
    }

    [Fact]
    public void Ok_WithoutTheCaptureModule_ShowsTheVersionError()
    {
        // The capture module next to the assembly is moved aside and restored in finally, so later
        // tests find it even if this one fails.
        string module = Path.Combine(Path.GetDirectoryName(Window.Assembly.Location), "opengl32.dll");
        File.Move(module, module + ".away");
        try
        {
            using (var form = Ui.Open())
            {
                Ui.Set(Window, "wrongVersion", true);
                PathBox(form).Text = NewPath("published.dwf");
                Publish(form);
                Assert.EndsWith(Ui.Text("IDS_INCORRECT_MODULE_VERSION"), Status(form).Text);
                // Without the module the check fails and the flag stays set.
                Assert.True(Ui.Get<bool>(Window, "wrongVersion"));
            }
        }
        finally
        {
            File.Move(module + ".away", module);
        }
    }

    [Fact]
    public void Ok_OnAnExistingFile_AsksToReplaceIt_AndRefusesAReadOnlyOne()
    {
        string path = NewPath("existing.dwf");
        // An empty file is enough to make the path an existing file.
        File.WriteAllText(path, "");
        try
        {
            using (var form = Ui.Open())
            {
                PathBox(form).Text = path;
                // Answering No to the replace question leads to Save As, which Cancel dismisses.
                var seen = Ui.Answer(Ui.Click("No"), Ui.Click("Cancel"));
                Publish(form);
                // Pages are recorded in the order they opened.
                Assert.Equal(new[] { "Question", SaveAsPage }, seen);
                File.SetAttributes(path, FileAttributes.ReadOnly);
                // On a read-only file, Yes is followed by a refusal message, then Save As again.
                seen = Ui.Answer(Ui.Click("Yes"), Ui.Click("OK"), Ui.Click("Cancel"));
                Publish(form);
                Assert.Equal(new[] { "Question", "Message", SaveAsPage }, seen);
            }
        }
        finally
        {
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }
    }

    [Fact]
    public void Ok_WithoutAViewer_ShowsTheNoteUntilItIsTurnedOff()
    {
        // With no settings file and a vendor key holding no values, the publish shows the note.
        File.Delete(Temp + "DWFViewer.xml");
        Registry.LocalMachine.CreateSubKey("Software\\" + Maker).Close();
        try
        {
            using (var form = Ui.Open())
            {
                PathBox(form).Text = NewPath("published.dwf");
                // The step ticks the note's check box before pressing OK, so the note should not
                // return.
                var seen = Ui.Answer(page => { ((Form2)page).DonotShowCheckBox.Checked = true; Ui.Click("OK")(page); });
                Publish(form);
                Assert.Equal(new[] { "Note" }, seen);
                seen = Ui.Answer();
                Publish(form);
                // The second publish opens no page at all.
                Assert.Empty(seen);
                var settings = new XmlDocument();
                settings.Load(Temp + "DWFViewer.xml");
                // The choice is saved as the DWFViewer/No node with no ShowNote child.
                Assert.NotNull(settings.SelectSingleNode("DWF/DWFViewer/No"));
                Assert.Null(settings.SelectSingleNode("DWF/DWFViewer/No/ShowNote"));
            }
        }
        finally
        {
            // Removes the whole vendor subtree created above.
            Registry.LocalMachine.DeleteSubKeyTree("Software\\" + Maker);
        }
    }

    [Fact]
    public void Ok_ForAListedApplication_NeedsEdgesOrFaces_AsksAboutOpenGL_ThenWritesTheRequest()
    {
        using (var form = Ui.Open())
        {
            // Mono titles every process "null", so an entry of that name passes the title check.
            int me = Process.GetCurrentProcess().Id;
            Ui.Bind(form, new ProcessItem(me, "null"));
            string path = NewPath("request.dwf");
            PathBox(form).Text = path;
            File.Delete(Temp + "InfoCaptured.xml");
            // With edges, faces, textures and lighting all off, the publish stops with a status
            // message and opens no page.
            foreach (var name in new[] { "m_edges", "m_faces", "m_textures", "m_lighting" })
                Ui.Get<CheckBox>(form, name).Checked = false;
            List(form).SelectedValue = me;
            var seen = Ui.Answer();
            Publish(form);
            Assert.Empty(seen);
            Assert.EndsWith(Ui.Text("IDS_NOTHING_TO_CATCH"), Status(form).Text);

            Ui.Get<CheckBox>(form, "m_edges").Checked = true;
            Ui.Get<CheckBox>(form, "m_faces").Checked = true;
            // With edges and faces back on, the publish asks about OpenGL.
            seen = Ui.Answer(Ui.Click("No"));
            Publish(form);
            Assert.Equal(new[] { "Question" }, seen);
            // Answering No returns the list to the prompt, keeps it usable and writes no request
            // file.
            Assert.Equal(-1, List(form).SelectedValue);
            Assert.True(List(form).Enabled);
            Assert.False(File.Exists(Temp + "InfoCaptured.xml"));

            List(form).SelectedValue = me;
            // Answering Yes writes the request, shows the waiting status and disables the controls
            // listed below.
            seen = Ui.Answer(Ui.Click("Yes"));
            Publish(form);
            Assert.Equal(new[] { "Question" }, seen);
            Assert.Equal(Ui.Text("IDS_DWF_WAITING"), Status(form).Text);
            var controls = new[] { "m_processSelectComboBox", "m_filePathTextBox", "m_browseFolderButton", "m_publishButton", "m_refreshButton", "tabControl1" };
            Assert.All(controls, name => Assert.False(Ui.Get<Control>(form, name).Enabled));
            var request = new XmlDocument();
            request.Load(Temp + "InfoCaptured.xml");
            // Joins matched nodes with spaces, using an element's name when its text is empty, so
            // flag elements read as their names.
            Func<string, string> read = xpath => string.Join(" ", request.SelectNodes(xpath).Cast<XmlNode>().Select(n => n.InnerText == "" ? n.Name : n.InnerText));
            Assert.Equal(path, read("OGLI/PATH"));
            Assert.Equal(me.ToString(), read("OGLI/PROCESSID"));
            Assert.Equal(((int)form.Handle).ToString(), read("OGLI/UIHWND"));
            // Textures are off, so only these capture options appear, in this order.
            Assert.Equal("Edge Face Structure Color Transparency", read("OGLI/Options/Capture/*"));
            // Lighting is off, so only these two enable flags remain.
            Assert.Equal("DefaultView MultiCapture", read("OGLI/Options/Enable/*"));
        }
    }

    [Fact]
    public void CaptureMessages_ShowProgress_ThenTheCounts()
    {
        using (var form = Ui.Open())
        {
            Ui.Get<CheckBox>(form, "m_displayCheckBox").Checked = false;
            // The button is disabled beforehand so that the test can see the finish message enable
            // it again.
            Ui.Get<Button>(form, "m_publishButton").Enabled = false;
            Send(form, "WM_STARTEDPROCESSING");
            Assert.Equal(Ui.Text("IDS_DWF_PROCESSING"), Status(form).Text);
            // Code 0 with an extra TextureSize element gives a complete result.
            File.WriteAllText(Temp + "ResultCaptured.xml", string.Format(Result, 0, "<TextureSize>5</TextureSize>"));
            Send(form, "WM_FINISHEDPROCESSING");
            Assert.True(Ui.Get<Button>(form, "m_publishButton").Enabled);
            Assert.Contains(Ui.Text("IDS_DWF_CREATED"), Status(form).Text);
            Assert.DoesNotContain(Ui.Text("IDS_WARNING_INCOMPLETE_TEXT"), Status(form).Text);
            // Counts appear in the status as name, colon, value.
            Assert.Contains("Faces:40", Status(form).Text);
            Assert.Contains("TextureSize:5", Status(form).Text);
            // The result file is deleted once it has been read.
            Assert.False(File.Exists(Temp + "ResultCaptured.xml"));
        }
    }

    [Fact]
    public void FinishMessage_WarnsOfAnIncompleteCapture_AndKeepsAResultItCouldNotReadWhole()
    {
        using (var form = Ui.Open())
        {
            Ui.Get<CheckBox>(form, "m_displayCheckBox").Checked = false;
            // Code 1 marks an incomplete capture.
            File.WriteAllText(Temp + "ResultCaptured.xml", string.Format(Result, 1, ""));
            Send(form, "WM_FINISHEDPROCESSING");
            Assert.Contains(Ui.Text("IDS_WARNING_INCOMPLETE_TEXT"), Status(form).Text);
            Assert.Contains("Textures:0", Status(form).Text);
            // This result is kept on disk, so the test deletes it itself before later tests read
            // ResultCaptured.xml.
            Assert.True(File.Exists(Temp + "ResultCaptured.xml"));
            File.Delete(Temp + "ResultCaptured.xml");
        }
    }

    [Fact]
    public void PrintScreen_SelectsTheForegroundWindow_AndPublishes()
    {
        using (var form = Ui.Open())
        using (var target = new Form { Text = "Capture target" })
        {
            target.Show();
            Application.DoEvents();
            int me = Process.GetCurrentProcess().Id;
            // The entry carries the target's title and the test process ID.
            Ui.Bind(form, new ProcessItem(me, target.Text));
            PathBox(form).Text = NewPath("printed.dwf");
            // The target must be the active window when the key arrives.
            Ui.Call(Window, "SetActiveWindow", target.Handle);
            // xdotool sends the key through the X server, so it reaches the form's hotkey.
            Process.Start("xdotool", "key Print").WaitForExit();
            // Mono titles every process "null", not as this entry, so the publish ends by calling the target gone.
            Assert.True(Ui.Until(() => Status(form).Text.EndsWith(Ui.Text("IDS_APPLICATION_HAS_EXITED"))));
            Assert.Equal(me, List(form).SelectedValue);
            // The key path also leaves m_bCanUsePrtSc set.
            Assert.True(Ui.Get<bool>(form, "m_bCanUsePrtSc"));
        }
    }

    [Fact]
    public void Shortcuts_WorkOnTheOptionBoxesAndTheList()
    {
        // No using block here, because Ctrl+X disposes the form and Ui.Close then disposes it only
        // if that has not already happened.
        var form = Ui.Open();
        try
        {
            List(form).Text = "typed";
            // A letter key in the list clears the text typed there.
            Press(form, "m_processSelectComboBox", Keys.A);
            Assert.Equal("", List(form).Text);
            Ui.Bind(form, new ProcessItem(Process.GetCurrentProcess().Id, "Stale entry"));
            // F5 on an option box refreshes the list, leaving only the prompt.
            Press(form, "m_edges", Keys.F5);
            Assert.Single(Items(form));
            // Ctrl+X on an option box closes and disposes the window.
            Press(form, "m_multicapture", Keys.Control | Keys.X);
            Assert.True(form.IsDisposed);
        }
        finally
        {
            Ui.Close(form);
        }
    }

    [Fact]
    public void ExitButton_ClosesTheWindow_AndReleasesTheHotkey()
    {
        var form = Ui.Open();
        // The handle is read before the click, since a disposed form can no longer give it.
        IntPtr handle = form.Handle;
        try
        {
            Ui.Get<Button>(form, "m_exitButton").PerformClick();
            Assert.True(form.IsDisposed);
        }
        finally
        {
            Ui.Close(form);
        }
        // Registering key 0x2C for that handle succeeds only if the window released it.
        // Unregistering afterwards keeps later tests from finding it held.
        Assert.True((bool)Ui.Call(Window, "RegisterHotKey", handle, 5, 0, 0x2C));
        Ui.Call(Window, "UnregisterHotKey", handle, 5);
    }

    [Fact]
    public void RefreshButton_ShowsItsTooltipOnHover()
    {
        using (var form = Ui.Open())
        {
            var refresh = Ui.Get<Button>(form, "m_refreshButton");
            // The hover invokes the handler that sets the tooltip text.
            Ui.Call(refresh, "OnMouseHover", EventArgs.Empty);
            Assert.Equal(Ui.Text("IDS_PROCESS_LIST_REFRESH"), Ui.Get<ToolTip>(form, "toolTip1").GetToolTip(refresh));
        }
    }

    [Fact]
    public void F1_OpensTheHelpFileAtTheInstallLocation()
    {
        string folder = Temp + "help/";
        string opened = folder + "opened";
        string help = folder + Ui.Get<string>(Window, "HELP_FILENAME");
        Directory.CreateDirectory(folder);
        File.Delete(opened);
        // The help file is a shell script that touches a marker file, so opening it leaves a trace
        // that can be checked.
        File.WriteAllText(help, "#!/bin/sh\ntouch '" + opened + "'\n");
        Process.Start("chmod", "+x '" + help + "'").WaitForExit();
        using (var form = Ui.Open())
        {
            // Without the key nothing opens and nothing fails.
            Press(form, "m_helpButton", Keys.F1);
            // The install value points at the folder holding the script.
            using (var key = Registry.LocalMachine.CreateSubKey(Ui.Get<string>(Window, "REG_KEY_LOCATION")))
                key.SetValue(Ui.Get<string>(Window, "REG_VALUE_INSTALL"), folder);
            try
            {
                Press(form, "m_helpButton", Keys.F1);
                // Opening runs asynchronously, so the test waits up to five seconds for the
                // marker.
                Assert.True(Ui.Until(() => File.Exists(opened)));
            }
            finally
            {
                // Deletes the vendor subtree whatever the outcome.
                Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\" + Maker);
            }
        }
    }
}

/*
 * Runs a single-instance window that lets the user pick a running windowed process, choose a .dwf
 * output path and capture options, and then hands the job off through files in the temp folder and
 * window messages. Publishing writes the target's window handle, process ID, output path and
 * options to InfoCaptured.xml, disables the controls and repaints the target. A registered finish
 * message later re-enables them and copies counts from ResultCaptured.xml into the status box. A
 * Print Screen hotkey selects the foreground application and clicks publish. Text widths come from
 * the Paint handler: callers set m_stringToMeasure, call Refresh, then read m_fPixelWidthOfString.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Xml;
using System.Runtime.InteropServices;
using System.Threading;

namespace OpenGLInterceptor
{
    /// <summary>
    /// Main window that captures 3D graphics from a selected OpenGL application.
    /// </summary>
    public partial class OpenGLInterceptorForm : System.Windows.Forms.Form
    {
        #region Constants
        /// <summary>
        /// The save dialog lists only .dwf files, but the path box handler separately insists on a
        /// lowercase ".dwf" ending, so the two checks are not the same.
        /// </summary>
        private const string SAVE_FILE_FILTER = "DWF files (*.dwf)|*.dwf";
        /// <summary>
        /// SaveFileDialog filter indexes start at 1, so this picks the single entry of the filter
        /// above.
        /// </summary>
        private const int SAVE_FILE_DEFAULT_INDEX = 1;
        /// <summary>
        /// Key under LocalMachine read by the help button. Its install value is joined straight to
        /// the help file name with no separator added, so the stored folder must end in one for the
        /// file to be found.
        /// </summary>
        private const string REG_KEY_LOCATION = @"SOFTWARE\Autodesk\DWF Writer for 3D";
        private const string REG_VALUE_INSTALL = "InstallLocation";
        private const string HELP_FILENAME = @"DWF_Writer_for_3D_Help.chm";
        /// <summary>
        /// Values of the OGLI/Code element in ResultCaptured.xml. Only RESULT_INCOMPLETE changes
        /// the status output, by adding a warning line before the counts.
        /// </summary>
        private const int RESULT_SUCCESS = 0;
        private const int RESULT_INCOMPLETE = 1;
        /// <summary>
        /// Property names of ProcessItem bound as ValueMember and DisplayMember. SelectedValue
        /// therefore yields the process ID as an int, and the box shows the window title.
        /// </summary>
        private const string COMBO_VALUE = "ID";
        private const string COMBO_DISPLAY = "Name";
        private const string EXPLORER_NAME = "explorer.exe";
        /// <summary>
        /// With WM_HOTKEY and the hotkey id below, the constructor registers the bare Print Screen
        /// key, with no modifiers, to this window. WndProc reacts to it, and Dispose unregisters
        /// the same id.
        /// </summary>
        private const int VK_PRINT_SCREEN = 0x2C;
        private const int WM_HOTKEY = 0x312;
        private const int PRINT_SCREEN_HOTKEY_VAL = 2;
        /// <summary>
        /// ID of the placeholder entry kept at index 0 of the process list. No process has this ID,
        /// so confirmSelectedProcess returns 0 for it and the publish handler shows the selection
        /// help instead.
        /// </summary>
        private const int DEFAULT_LISTBOX_ENTRY_VAL = -1;
        /// <summary>
        /// Names passed to RegisterWindowMessage. Any process that registers the same names gets
        /// the same message numbers, so it can post start and finish notices to this window.
        /// </summary>
        private const string MSG_STARTED_PROCESSING = "OGLI_START";
        private const string MSG_FINISHED_PROCESSING = "OGLI_FINISH";
        /// <summary>
        /// Flags OR-ed together for RedrawWindow after publishing: invalidate the target window and
        /// all its children and repaint them at once.
        /// </summary>
        private const int RDW_INVALIDATE = 0x0001;
        private const int RDW_UPDATENOW = 0x0100;
        private const int RDW_ALLCHILDREN = 0x0080;
        #endregion
        #region Variables

        // The Status page when the does not select valid process.
        private Form2 fm;
        // The message page for overwriting.
        private Form3 messageForm;
        // The message page for other error.
        private Form4 messageOk;
        // Different icons used for the Status page 
        private System.Drawing.Image iErrorIcon;
        private System.Drawing.Image iWarningIcon;
        private System.Drawing.Image iSuccessfulIcon;

        /// <summary>
        /// Bound to m_processItemList. Its SelectedValue is a process ID and its Text the chosen
        /// window title, and both are compared with live processes before a capture starts.
        /// </summary>
        private System.Windows.Forms.ComboBox m_processSelectComboBox;
        /// <summary>
        /// Text may hold a shortened path with "\...\" in the middle. Tag holds the full path that
        /// saving, the overwrite check and InfoCaptured.xml use.
        /// </summary>
        private System.Windows.Forms.TextBox m_filePathTextBox;
        private System.Windows.Forms.Label m_processLabel;
        private System.Windows.Forms.Label m_publishLabel;
        private System.Windows.Forms.Button m_publishButton;
        private System.Windows.Forms.CheckBox m_displayCheckBox;
        private System.Windows.Forms.Button m_browseFolderButton;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage Info;
        private System.Windows.Forms.TabPage Options;
        private System.Windows.Forms.GroupBox m_optionsGroupBox;
        private System.Windows.Forms.Button m_exitButton;
        private System.Windows.Forms.Button m_helpButton;
        private System.Windows.Forms.GroupBox Description;
        private System.Windows.Forms.CheckBox m_multicapture;
        private System.Windows.Forms.CheckBox m_lighting;
        private System.Windows.Forms.CheckBox m_defaultView;
        private System.Windows.Forms.CheckBox m_transparency;
        private System.Windows.Forms.CheckBox m_colors;
        private System.Windows.Forms.CheckBox m_faces;
        private System.Windows.Forms.CheckBox m_structure;
        private System.Windows.Forms.CheckBox m_textures;
        private System.Windows.Forms.CheckBox m_edges;
        /// <summary>
        /// Status page text. Several methods paste an icon into it through the clipboard and then
        /// bold fixed character ranges of the loaded resource strings.
        /// </summary>
        private System.Windows.Forms.RichTextBox m_infoBox;
        private System.Windows.Forms.Button m_refreshButton;
        /// <summary>
        /// Options page description, rewritten by both the CheckedChanged and the MouseHover
        /// handler of each capture check box.
        /// </summary>
        private System.Windows.Forms.RichTextBox m_DescriptionRichTextBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.GroupBox Captionsetting;

        // The registered messages for the start and the finish of processing.
        private int WM_STARTEDPROCESSING;
        private int WM_FINISHEDPROCESSING;

        // The variables need to be functional
        private System.ComponentModel.IContainer components = null;

        public bool m_bYes = false;

        //To check if the module is the same after the first time to see it.
        static private bool wrongVersion=true;

        //This flag guarantees that the Status page knows the DWF Viewer (or Composer) exists.
        private bool m_bDWFViewerInstalled = false;

        //These flags will be used to check if the Status page is used to give some descriptions.
        //Once any of these cases is true, the DWF Publisher should not have the Note page used
        //again which could cause some confusion.
        private bool m_bShowNoteForUsingProEPublisher = false;
        /// <summary>
        /// Each of these flags is true while its note should keep appearing. ReadDWFInfo loads it
        /// from a temp XML file, and WriteDWFInfo stores it back after the note dialog closes.
        /// </summary>
        private bool m_bShowNoteForUsingSWPublisher = false;
        private bool m_bShowNoteForNoDWFViewer = false;

        //The flag will guarantee the first time to refresh the process so that the process is 
        //sure to be selected at the first time it comes out.
        private bool m_bFirstTime = true;

        //The flag which guarantees the prtsc button is not got pressed so that the work is going
        //to be really done.
        private bool m_bCanUsePrtSc = true;

        //Collect the process info (Porcess ID and TitleName) of all valid applications.
        private System.Collections.ArrayList m_processItemList = new System.Collections.ArrayList();

        //Display the name of DWF file to which the user wants to output.
        private String m_strFileName = String.Empty;

        //The flag indicates whether the file name is valid.
        private bool m_bFileValid = false;

        //To tell whether the combobox is refreshing now.
        private bool m_bNowRefresh = true;

        //The currently status of Process selected.
        private int m_iCanStart = 0;

        //The color of text when the file path is valid /invalid.
        private Color m_invalidColor = System.Drawing.Color.Red;
        /// <summary>
        /// Text colours of the path box. m_filePathTextBox_TextChanged sets the invalid one on
        /// every rejection and the valid one only after all its checks pass.
        /// </summary>
        private Color m_validColor = System.Drawing.Color.Black;

        //The resource manager used to get resources from the RC extension.
        private System.Resources.ResourceManager m_resourceManager = null;

        //For the shortened file path.
        private float m_fPixelWidthOfString = 0;
        /// <summary>
        /// Input to OpenGLInterceptorForm_Paint, which writes the measured width into
        /// m_fPixelWidthOfString. Callers set this string, call Refresh, then read the width, so
        /// the three steps must stay in that order.
        /// </summary>
        private String m_stringToMeasure = string.Empty;
        /// <summary>
        /// Set by PathToShow when the shown path was shortened. m_filePathTextBox_TextChanged uses
        /// it to rebuild the real path from m_filePathWithoutFileName.
        /// </summary>
        private bool m_bEllipsis = false;
        /// <summary>
        /// Folder part, with its trailing separator, of the last full path. It is used to rebuild
        /// the real path when only the file name is edited after the path was shortened.
        /// </summary>
        private string m_filePathWithoutFileName = string.Empty;
        /// <summary>
        /// Set true by a confirmed save dialog or by a path that passes validation. The publish
        /// loop accepts the path if either this or m_bFileValid is true.
        /// </summary>
        private bool m_bAllowToSave = false;
 
        #endregion

        #region Constructor
        /// <summary>
        /// Order matters here. The controls must exist before anything else touches them, the
        /// resource manager must exist before RefreshProcessList reads the placeholder text, and
        /// the hotkey is registered last against this form's handle.
        /// </summary>
        public OpenGLInterceptorForm()
        {

          //
          // Required for Windows Form Designer support
          //
          InitializeComponent();
          
          //Get images used for the Status page
           iErrorIcon = new Bitmap("Error_Icon_16x16.bmp");
           // Relative file names resolve against the process's current directory, so these bitmaps
           // load only when that folder holds them. A load failure throws out of the constructor.
           iWarningIcon= new Bitmap("Warning_Icon_16x16.bmp");
           iSuccessfulIcon = new Bitmap("Success_Icon_16x16.bmp");
         
          //+++ Registrate message
          WM_STARTEDPROCESSING = RegisterWindowMessage(MSG_STARTED_PROCESSING);
          WM_FINISHEDPROCESSING = RegisterWindowMessage(MSG_FINISHED_PROCESSING);

          string strAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().FullName;
          string strResourceAssembly = strAssemblyName.Substring(0,strAssemblyName.IndexOf(","));
          m_resourceManager = new System.Resources.ResourceManager(strResourceAssembly + ".Resource", System.Reflection.Assembly.GetExecutingAssembly());

          // Builds the list once with the placeholder selected. The first focus on the combo box
          // rebuilds it again.
          RefreshProcessList(DEFAULT_LISTBOX_ENTRY_VAL);

          //register hot key (the Print Screen key).
          RegisterHotKey(Handle,PRINT_SCREEN_HOTKEY_VAL,0, VK_PRINT_SCREEN);

          
      }

      /// <summary>
      /// Rebuilds m_processItemList from the running processes, rebinds it to the combo box and
      /// reselects iSelectedProcess. Every entry is measured through the Paint handler to size the
      /// drop-down. Any exception leaves the box unbound with an empty list.
      /// </summary>
      private void RefreshProcessList(int iSelectedProcess)
      {
        try
        {
            int iFillWidth = 0;
            int iPreWidth = 0;

            // While m_bNowRefresh is true, SelectedIndexChanged skips its OpenGL check, so
            // clearing and re-binding the list does not show status messages for entries picked
            // only by the refresh.
            m_bNowRefresh = true;
            m_processSelectComboBox.SelectedValue = iSelectedProcess;
            //Clear items in combobox
            m_processItemList.Clear();
          m_processSelectComboBox.DisplayMember = String.Empty;
          m_processSelectComboBox.ValueMember = String.Empty;
          // Unbinding first makes the later assignment of the same ArrayList a change of source,
          // so the box rebuilds its items from the refreshed list.
          m_processSelectComboBox.DataSource = null;//This is pretty necessary!!!

            //Include the process selection proccess list item
            ProcessItem processListItem = new ProcessItem(DEFAULT_LISTBOX_ENTRY_VAL, m_resourceManager.GetString("IDS_DEFAULT_LISTBOX_ENTRY"));
            // The placeholder stays at index 0. The sorted inserts below start comparing at index
            // 1, so it is never moved.
            m_processItemList.Add(processListItem);
            
            // The placeholder is measured first, so its width is the lower bound of the drop-down
            // width.
            m_stringToMeasure = processListItem.Name;
            this.Refresh();
            // If no Paint has run yet, the width read here is whatever the last measurement left,
            // which is 0 at start-up.
            iFillWidth = (int)m_fPixelWidthOfString;

            //Process info sorted by title name
            foreach(Process process in System.Diagnostics.Process.GetProcesses())       
            {
               
              // Skips process ID 0, processes with no main window or with an empty title, and this
              // form itself by title, so only other windowed applications are listed.
              if (0 == process.Id)
                continue;
              int iMainWindow = (int)process.MainWindowHandle;

              //Filter out all category of processes
              if (0 == iMainWindow)
                continue;

              string stringMainWindowTitle = process.MainWindowTitle;
              if (0 == stringMainWindowTitle.Length)
                continue;
              if (stringMainWindowTitle == this.Text)
                  continue;

              processListItem = new ProcessItem(process.Id, stringMainWindowTitle);

              // Insertion sort by title. With only the placeholder present, the item is appended.
              // Otherwise it goes before the first entry whose Name compares greater. Example:
              // [placeholder, "Beta"] plus "Alpha" gives [placeholder, "Alpha", "Beta"]. An equal
              // title goes after the existing one, because the test is strictly greater.
              int iInsertPosition = m_processItemList.Count;
              switch (iInsertPosition)
              {
                  case 1:
                      m_processItemList.Add(processListItem);
                      break;
                  default:
                      {
                          bool bFound = false;
                          for (int i = 1; i < iInsertPosition; ++i)
                          {
                              if (( (ProcessItem) (m_processItemList[i])).Name.CompareTo(processListItem.Name) > 0 )
                              {
                                  m_processItemList.Insert(i, processListItem);
                                  bFound = true;
                                  break;
                              }
                          }
                          // No larger title was found, so the new one is the largest so far and
                          // goes last.
                          if (false == bFound)
                              m_processItemList.Add(processListItem);
                      }
                      break;                          
              }
              // Tracks the widest title: iFillWidth keeps the maximum of all measured entries,
              // placeholder included.
              m_stringToMeasure = processListItem.Name;
              this.Refresh();
              iPreWidth = (int)m_fPixelWidthOfString;
              if (iFillWidth < iPreWidth)
                  iFillWidth = iPreWidth;

            }
            //Set the data source for combo box
            m_processSelectComboBox.DataSource = m_processItemList;
            m_processSelectComboBox.DisplayMember = COMBO_DISPLAY;
            m_processSelectComboBox.ValueMember = COMBO_VALUE;
            m_processSelectComboBox.SelectedValue = iSelectedProcess;
            // Pads the widest measured title by 20 pixels. A width of 0 means nothing was
            // measured, and the designer's drop-down width stays.
            if (0 != iFillWidth)
            {
                m_processSelectComboBox.DropDownWidth = iFillWidth + 20;
            }
            // Cleared only on this success path. From here on, selection changes run the OpenGL
            // check in SelectedIndexChanged.
            m_bNowRefresh = false;
        }

        catch
        {
          //Should something wrong happen, just clear all data.
          m_processItemList.Clear();
          // Leaves the box unbound with an empty list, using the same unbinding steps as at the
          // top.
          m_processSelectComboBox.DisplayMember = String.Empty;
          m_processSelectComboBox.ValueMember = String.Empty;
          m_processSelectComboBox.DataSource = null;//This is pretty necessary!!!

        }
     }
    #endregion
     
    #region Interface with DLL
      
     [DllImport("user32.dll", CharSet=CharSet.Auto, SetLastError=true)]
     static extern IntPtr SendMessage(IntPtr hwnd, uint Msg,IntPtr wParam,IntPtr lParam);

     /// <summary>
     /// Used by the publish handler to make the target window and its children repaint immediately
     /// after the job file has been written.
     /// </summary>
     [DllImport("user32.dll")]
     static extern bool RedrawWindow(IntPtr hwnd, IntPtr rect,IntPtr region,uint flags);
    #endregion
    #region Event handlers

    /*
    * This method uses a PRINT_SCREEN_HOTKEY message.
    * When the capture key is pressed.Present the process by the running sequence.    
    */
    private void GetWindowAtCursor()
    {
        // The foreground window is read before Activate, because afterwards the foreground would
        // be this form itself.
        try
        {
            IntPtr topWindow = GetForegroundWindow();

            this.WindowState = FormWindowState.Normal;
            this.Activate();

            // Status 1 means the window is already selected in the combobox, or it is an OpenGL application.
            // Status -1 means the selected process is not an OpenGL application.
            // Status 0 means the selected process could not be found.
            int iCanStart = -2;

            // At most two passes. The first compares titles against the current list. If nothing
            // matches, the list is refreshed and the second pass tries again. Example: a window
            // opened after the last refresh is missing in pass one and matches in pass two.
            int circleTime = 0;
            bool incomplete = true;
            bool bListRefreshed = false;

            //Check for specific window. if not found, refresh combo box and try again.
            while (incomplete && circleTime < 2)
            {

                // A zero handle skips the matching in both passes, so the entry already selected
                // is what gets checked below.
                if (!topWindow.Equals(System.IntPtr.Zero))
                {
                    int currentWindow = topWindow.ToInt32();
        
                    // Climbs GetParent until it returns 0. The last handle reached is the
                    // top-level window whose title is compared.
                    int parentWindow = currentWindow;
                    //The top window id
                    do
                    {
                        currentWindow = parentWindow;
                        parentWindow = GetParent(currentWindow);
                    }
                    while (parentWindow != 0);
                    // The buffer holds 256 characters, so a longer title is cut short and then
                    // cannot equal the full title stored in the list.
                    System.Text.StringBuilder titleName = new System.Text.StringBuilder(new string(' ', 256));
                    GetWindowText((System.IntPtr)currentWindow, titleName, titleName.Length);

                    // Loop for comparing if the current window name is in the combobox
                    foreach (ProcessItem processItem in m_processItemList)
                    {
                        // A listed process that has exited makes GetProcessById throw, and it is
                        // skipped. The placeholder's -1 ID also throws, so the placeholder never
                        // matches.
                        Process processHandle = null;
                        try
                        {
                            processHandle = Process.GetProcessById(processItem.ID);
                        }
                        catch
                        {
                        }
                        if (processHandle != null && titleName.ToString(0, titleName.Length).CompareTo(processItem.Name) == 0)
                        {
                            // A match ends the while loop after this pass. The break statements
                            // below only leave the foreach.
                            incomplete = false;
                          //If the window is in the combbox and is selected already, the status will be 1 (normal).
                            if (titleName.ToString(0, titleName.Length) == m_processSelectComboBox.Text)
                            {
                                // Already selected gives status 1, so no further module check is
                                // made and the publish button is clicked.
                                iCanStart = 1;
                                break;
                            }
                          //If the window is in the combbox and is not selected already, 
                          //DWF Writer will select it automatically.
                            else
                            {
                                // Selecting the entry here fires SelectedIndexChanged, which runs
                                // the OpenGL check and sets m_iCanStart. The local iCanStart stays
                                // -2, so the check is run again below.
                                m_processSelectComboBox.SelectedValue = processItem.ID;
                                break;
                            }
                        }
                    }
                }


                //If the window is not in the combo box, refresh the box and try again.
                if (incomplete && !bListRefreshed) //Bring the captured window back to the front.
                {

                    // Puts the captured window back in front before the list refresh, since this
                    // form was activated above.
                    SetActiveWindow(topWindow);
                    ShowWindow(topWindow, 8);
                    RefreshProcessList(DEFAULT_LISTBOX_ENTRY_VAL);
                    bListRefreshed = true;
                }
                circleTime++;
            }

            //If the window is still not in the combo box after the second try, 
            //the DWF Writer will try to detect if this window is OpenGL window.
            if (iCanStart != 1)
            {
                // Here 1 means the process loads opengl32.dll, -1 means it does not or its modules
                // cannot be read, and 0 means the process is gone. This relies on SelectedValue
                // holding an int.
                iCanStart = confirmSelectedProcess((int)m_processSelectComboBox.SelectedValue);
            }
            //Only the status 1 or -1 leads to the capture of the 3D graphics.
            if ((iCanStart != 1) && (iCanStart != -1))
            {

                // Status 0 re-arms the hotkey and stops. Example: nothing matched even after the
                // refresh, the placeholder is selected, its -1 ID finds no process,
                // confirmSelectedProcess returns 0, and no capture starts.
                m_bCanUsePrtSc = true;
                return;
            }
            else
            {
                // The publish button is disabled from the start of a job until the finish message
                // re-enables it. No click is made in that window of time.
                if (m_publishButton.Enabled)
                {
                    m_publishButton.PerformClick();
                }
            }

        }
        catch
        {
            //Should something wrong happen, just clear the combo box and inform the current status of the Viewer.
            m_processItemList.Clear();
            // Same unbinding as RefreshProcessList's failure path. The hotkey is re-armed so the
            // next press is handled.
            m_processSelectComboBox.DisplayMember = String.Empty;
            m_processSelectComboBox.ValueMember = String.Empty;
            m_processSelectComboBox.DataSource = null;//This is pretty necessary!!!
            m_bCanUsePrtSc = true;
        }
    }
    
    /*
    * This function is to check if the Note page popped up. Also it detect whether the DWF Viewer
    * is installed. If the DWF Viewer is not installed, the DWF Viewer will not pop up automatically
    * after the capture is done.
    */
    private bool ReadDWFInfo(String strNode)
    {
        // Reads <temp>\<strNode>.xml, as written by WriteDWFInfo, and sets the matching flag from
        // whether a ShowNote element exists. A missing or unreadable file returns false, which
        // callers treat as a reason to show the note. An unknown strNode loads the file but
        // changes no flag.
        try
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external references in the file are not fetched while it loads.
            xmlDocument.XmlResolver = null;
            // Open the Information file.
            xmlDocument.Load(Path.GetTempPath() + strNode + ".xml");

            if (strNode == "DWFPublisherForProE")
            {
                if (null == xmlDocument.SelectSingleNode("DWF/DWFPublisherForProE/ShowNote"))
                    m_bShowNoteForUsingProEPublisher = false;
                else
                    m_bShowNoteForUsingProEPublisher = true;
            }
            else if (strNode == "DWFPublisherForSolidworks")
            {
                if (null == xmlDocument.SelectSingleNode("DWF/DWFPublisherForSolidworks/ShowNote"))
                    m_bShowNoteForUsingSWPublisher = false;
                else
                    m_bShowNoteForUsingSWPublisher = true;
            }
            else if (strNode == "DWFViewer")
            {
                // The viewer note lives under a No element, because WriteDWFInfo writes ShowNote
                // there only when no viewer was found.
                if (null == xmlDocument.SelectSingleNode("DWF/DWFViewer/No/ShowNote"))
                    m_bShowNoteForNoDWFViewer = false;
                else
                    m_bShowNoteForNoDWFViewer = true;
            }

            return true;
        }
        catch
        {
            return false;
        }
    }
    
    /*
    *  This function is to read the result of processing and print it in the Status page.
    */
    private void ReadResultInfoAndWriteToStatusTab()
    {
        // Appends the counts from <temp>\ResultCaptured.xml to the status box in three labelled
        // rows. A missing node or a non-numeric code throws and is swallowed, leaving partial
        // output and the file in place. File.Delete is reached only when every read succeeds.
        try
        {
            // Appended twice as a spacer line ahead of the count rows.
            String strSpacer = "                                                                                ";

            // define the path and file name of xml file
            String strINIFileName = Path.GetTempPath() + "ResultCaptured.xml";

            // create an XML document object
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.XmlResolver = null;

            //write the xml file into memory
            xmldoc.Load(strINIFileName);

            m_infoBox.AppendText("\r\n");

            // find incomplete
            String strStatus =  xmldoc.SelectSingleNode("OGLI/Code").InnerText;
            // Convert.ToInt32 throws on non-numeric text, which ends the method through the empty
            // catch.
            int iStatus = Convert.ToInt32(strStatus);

            if (iStatus == RESULT_INCOMPLETE)
            {
                // If not complete, give the statement of incomplete processing.
                Clipboard.SetDataObject(iWarningIcon);
                m_infoBox.Paste();
                Clipboard.SetDataObject(" ");
                // i is the text length before the warning is appended, so Select(i, 8) bolds the
                // warning's first 8 characters. Example: if the box held 3 characters, characters
                // 3 to 10 turn bold.
                int i = m_infoBox.Text.Length;

                m_infoBox.AppendText(m_resourceManager.GetString("IDS_WARNING_INCOMPLETE_TEXT"));
                m_infoBox.Select(i, 8);
                m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif,8, FontStyle.Bold);
                m_infoBox.AppendText("\r\n");
            }
           
            //get and set the count of models
            m_infoBox.AppendText(strSpacer + strSpacer + "\r\n");
            // Models, Parts and Faces form the first row, each label followed by padding spaces
            // and a tab. Example: counts 3, 12 and 40 appear as "Models:3  \tParts:12
            // \tFaces:40".
            String strCountModels = xmldoc.SelectSingleNode("OGLI/Results/Models").InnerText;
            strCountModels = "Models:" + strCountModels;
            m_infoBox.AppendText(strCountModels + "  ");
            m_infoBox.AppendText("\t");
            //get and set the count of parts
            String strCountParts = xmldoc.SelectSingleNode("OGLI/Results/Parts").InnerText;
            strCountParts = "Parts:" + strCountParts;
            m_infoBox.AppendText(strCountParts + "       ");
            m_infoBox.AppendText("\t");
    
            //get and set the count of faces
            String strCountFaces= xmldoc.SelectSingleNode("OGLI/Results/Faces").InnerText;
            strCountFaces = "Faces:" + strCountFaces;
            m_infoBox.AppendText(strCountFaces);
            m_infoBox.AppendText("\r\n");

            //get and set the count of edges
            String strCountEdges = xmldoc.SelectSingleNode("OGLI/Results/Edges").InnerText;
            strCountEdges = "Edges:" + strCountEdges;
            m_infoBox.AppendText(strCountEdges + "     ");
            m_infoBox.AppendText("\t");

            //get and set the count of polys
            String strCountPolygons = xmldoc.SelectSingleNode("OGLI/Results/Polygons").InnerText;
            strCountPolygons = "Polygons:" + strCountPolygons;
            m_infoBox.AppendText(strCountPolygons);
            m_infoBox.AppendText("\t");

            //get and set the count of lines
            String strCountLines = xmldoc.SelectSingleNode("OGLI/Results/Lines").InnerText;
            strCountLines = "Lines:" + strCountLines;
            m_infoBox.AppendText(strCountLines);
            m_infoBox.AppendText("\r\n");

            //get and set the count of lights
            String strCountLights = xmldoc.SelectSingleNode("OGLI/Results/Lights").InnerText;
            strCountLights = "Lights:" + strCountLights;
            m_infoBox.AppendText(strCountLights + "     ");
            m_infoBox.AppendText("\t");

            //get and set the count of textures
            String strCountTextures = xmldoc.SelectSingleNode("OGLI/Results/Textures").InnerText;
            strCountTextures = "Textures:" + strCountTextures;
            m_infoBox.AppendText(strCountTextures);
            m_infoBox.AppendText("\t");

            //get and set the size of textures
            String strSizeTextures = xmldoc.SelectSingleNode("OGLI/Results/TextureSize").InnerText;
            strSizeTextures = "TextureSize:" + strSizeTextures;
            m_infoBox.AppendText(strSizeTextures);
            File.Delete(strINIFileName);
        }
        catch
        {
        }
    }

    #endregion
        #region Windows controler
    /// <summary>
    /// Handles the capture hotkey and the start/finish messages of the processing.
    /// </summary>
    /// <param name="m">message</param>
    protected override void WndProc(ref Message m)
    {

      // While m_bCanUsePrtSc is false, the hotkey is ignored. It is cleared before handling, so
      // further presses during selection or processing fall through to the base handler.
      if((m.Msg == WM_HOTKEY ) && m_bCanUsePrtSc)
      {
         m_bCanUsePrtSc = false;
         // WParam carries the registered hotkey id. Only PRINT_SCREEN_HOTKEY_VAL is handled.
         int id = m.WParam.ToInt32();

         switch (id)
         {
            case PRINT_SCREEN_HOTKEY_VAL:// PRINT_SCREEN_HOTKEY_VAL = 2
            //get currently focus window
              GetWindowAtCursor();
              break;      
             
          }
      }
      else if(m.Msg == WM_STARTEDPROCESSING)
      {
        // The start notice only replaces the status text. The controls stay disabled until the
        // finish notice arrives.
        m_infoBox.Text = m_resourceManager.GetString("IDS_DWF_PROCESSING");
      }
      else if(m.Msg == WM_FINISHEDPROCESSING)
      {
          // Re-enables the same six controls the publish handler disabled before writing
          // InfoCaptured.xml, and re-arms the hotkey.
          tabControl1.Enabled = true;
          m_processSelectComboBox.Enabled = true;
          m_filePathTextBox.Enabled = true;
          m_browseFolderButton.Enabled = true;
          m_publishButton.Enabled = true;
          m_refreshButton.Enabled = true;

          m_bCanUsePrtSc = true;
          // The box is made writable for Paste and AppendText, then locked again after the result
          // counts are added.
          m_infoBox.ReadOnly = false;
          m_infoBox.Clear();
          Clipboard.SetDataObject(iSuccessfulIcon);
          m_infoBox.Paste();
          Clipboard.SetDataObject(" ");
          string strInformation = m_resourceManager.GetString("IDS_DWF_CREATED");
          m_infoBox.AppendText(strInformation);
          ReadResultInfoAndWriteToStatusTab();
          m_infoBox.ReadOnly = true;
          // Tag holds the full output path. With the display box checked, the shell opens that
          // file with its associated program, and a failure to start is ignored.
          String DWFPath = m_filePathTextBox.Tag.ToString();
          if (m_displayCheckBox.Checked == true)
          {
              try
              {
                Process.Start(DWFPath);
              }
              catch
              {
              }
          }
          //Refresh process list.
          try
          {
              
              // Waits 3000 ms on the UI thread. Then, if the target's main window title no longer
              // matches the shown text, the list is rebuilt with that process still selected.
              Thread.Sleep(3000);
              // If the target has exited, the loop finds no matching ID and nothing is refreshed.
              // A non-int SelectedValue throws, and the catch clears the list.
              int processId = (int)m_processSelectComboBox.SelectedValue;
              Process[] processes = Process.GetProcesses();
              foreach (Process process in processes)
              {
                  if (process.Id == processId)
                  {
                      if (process.MainWindowTitle != m_processSelectComboBox.Text)
                      {
                          RefreshProcessList(processId);
                      }
                      break;
                  }
              }
          }
          catch
          {
              m_processItemList.Clear();
              m_processSelectComboBox.DisplayMember = String.Empty;
              m_processSelectComboBox.ValueMember = String.Empty;
              m_processSelectComboBox.DataSource = null;//This is pretty necessary!!!
          }
      }

      // Every message, handled above or not, still reaches the base form procedure.
      base.WndProc(ref m);

    }
    /// <summary>
    /// Unregisters the Print Screen hotkey under the same id the constructor used, before the form
    /// and its handle go away.
    /// </summary>
    protected override void Dispose( bool disposing )
        {
          UnregisterHotKey(Handle, PRINT_SCREEN_HOTKEY_VAL);
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
          this.components = new System.ComponentModel.Container();
          System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenGLInterceptorForm));
          this.m_processSelectComboBox = new System.Windows.Forms.ComboBox();
          this.m_displayCheckBox = new System.Windows.Forms.CheckBox();
          this.m_publishButton = new System.Windows.Forms.Button();
          this.m_processLabel = new System.Windows.Forms.Label();
          this.m_publishLabel = new System.Windows.Forms.Label();
          this.m_filePathTextBox = new System.Windows.Forms.TextBox();
          this.m_browseFolderButton = new System.Windows.Forms.Button();
          this.tabControl1 = new System.Windows.Forms.TabControl();
          this.Info = new System.Windows.Forms.TabPage();
          this.m_infoBox = new System.Windows.Forms.RichTextBox();
          this.Options = new System.Windows.Forms.TabPage();
          this.Description = new System.Windows.Forms.GroupBox();
          this.m_DescriptionRichTextBox = new System.Windows.Forms.RichTextBox();
          this.Captionsetting = new System.Windows.Forms.GroupBox();
          this.m_transparency = new System.Windows.Forms.CheckBox();
          this.m_colors = new System.Windows.Forms.CheckBox();
          this.m_faces = new System.Windows.Forms.CheckBox();
          this.m_structure = new System.Windows.Forms.CheckBox();
          this.m_textures = new System.Windows.Forms.CheckBox();
          this.m_edges = new System.Windows.Forms.CheckBox();
          this.m_lighting = new System.Windows.Forms.CheckBox();
          this.m_defaultView = new System.Windows.Forms.CheckBox();
          this.m_multicapture = new System.Windows.Forms.CheckBox();
          this.m_optionsGroupBox = new System.Windows.Forms.GroupBox();
          this.m_exitButton = new System.Windows.Forms.Button();
          this.m_helpButton = new System.Windows.Forms.Button();
          this.m_refreshButton = new System.Windows.Forms.Button();
          this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
          this.tabControl1.SuspendLayout();
          this.Info.SuspendLayout();
          this.Options.SuspendLayout();
          this.Description.SuspendLayout();
          this.Captionsetting.SuspendLayout();
          this.SuspendLayout();
          // 
          // m_processSelectComboBox
          // 
          this.m_processSelectComboBox.DropDownWidth = 1;
          this.m_processSelectComboBox.ItemHeight = 16;
          this.m_processSelectComboBox.Location = new System.Drawing.Point(24, 32);
          this.m_processSelectComboBox.MaxLength = 600;
          this.m_processSelectComboBox.Name = "m_processSelectComboBox";
          this.m_processSelectComboBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
          this.m_processSelectComboBox.Size = new System.Drawing.Size(380, 24);
          this.m_processSelectComboBox.TabIndex = 0;
          this.m_processSelectComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_processSelectComboBox_KeyDown);
          this.m_processSelectComboBox.SelectedIndexChanged += new System.EventHandler(this.m_processSelectComboBox_SelectedIndexChanged);
          this.m_processSelectComboBox.Enter += new System.EventHandler(this.m_processSelectComboBox_Enter);
          this.m_processSelectComboBox.SelectionChangeCommitted += new System.EventHandler(this.m_processSelectComboBox_SelectionChangeCommitted);
          // 
          // m_displayCheckBox
          // 
          this.m_displayCheckBox.Checked = true;
          this.m_displayCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_displayCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_displayCheckBox.Location = new System.Drawing.Point(24, 393);
          this.m_displayCheckBox.Name = "m_displayCheckBox";
          this.m_displayCheckBox.Size = new System.Drawing.Size(168, 28);
          this.m_displayCheckBox.TabIndex = 5;
          this.m_displayCheckBox.Text = "Display in DWF Viewer";
          this.m_displayCheckBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_displayCheckBox_KeyDown);
          // 
          // m_publishButton
          // 
          this.m_publishButton.DialogResult = System.Windows.Forms.DialogResult.OK;
          this.m_publishButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_publishButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_publishButton.Location = new System.Drawing.Point(352, 432);
          this.m_publishButton.Name = "m_publishButton";
          this.m_publishButton.Size = new System.Drawing.Size(104, 28);
          this.m_publishButton.TabIndex = 7;
          this.m_publishButton.Text = "OK";
          this.m_publishButton.Click += new System.EventHandler(this.m_publishButton_Click);
          this.m_publishButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_publishButton_KeyDown);
          // 
          // m_processLabel
          // 
          this.m_processLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_processLabel.Location = new System.Drawing.Point(24, 14);
          this.m_processLabel.Name = "m_processLabel";
          this.m_processLabel.Size = new System.Drawing.Size(230, 16);
          this.m_processLabel.TabIndex = 5;
          this.m_processLabel.Text = "Select application to capture from:";
          // 
          // m_publishLabel
          // 
          this.m_publishLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_publishLabel.Location = new System.Drawing.Point(24, 63);
          this.m_publishLabel.Name = "m_publishLabel";
          this.m_publishLabel.Size = new System.Drawing.Size(92, 17);
          this.m_publishLabel.TabIndex = 7;
          this.m_publishLabel.Text = "Save as:";
          // 
          // m_filePathTextBox
          // 
          this.m_filePathTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_filePathTextBox.Location = new System.Drawing.Point(24, 82);
          this.m_filePathTextBox.Name = "m_filePathTextBox";
          this.m_filePathTextBox.Size = new System.Drawing.Size(490, 22);
          this.m_filePathTextBox.TabIndex = 2;
          this.m_filePathTextBox.Tag = "";
          this.m_filePathTextBox.Text = "";
          this.m_filePathTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_filePathTextBox_KeyDown);
          this.m_filePathTextBox.TextChanged += new System.EventHandler(this.m_filePathTextBox_TextChanged);
          // 
          // m_browseFolderButton
          // 
          this.m_browseFolderButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_browseFolderButton.Location = new System.Drawing.Point(520, 82);
          this.m_browseFolderButton.Name = "m_browseFolderButton";
          this.m_browseFolderButton.Size = new System.Drawing.Size(72, 22);
          this.m_browseFolderButton.TabIndex = 3;
          this.m_browseFolderButton.Text = "Browse...";
          this.m_browseFolderButton.Click += new System.EventHandler(this.m_browseFolderButton_Click);
          this.m_browseFolderButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_browseFolderButton_KeyDown);
          // 
          // tabControl1
          // 
          this.tabControl1.Controls.Add(this.Info);
          this.tabControl1.Controls.Add(this.Options);
          this.tabControl1.ItemSize = new System.Drawing.Size(0, 21);
          this.tabControl1.Location = new System.Drawing.Point(24, 120);
          this.tabControl1.Multiline = true;
          this.tabControl1.Name = "tabControl1";
          this.tabControl1.SelectedIndex = 0;
          this.tabControl1.Size = new System.Drawing.Size(568, 256);
          this.tabControl1.TabIndex = 4;
          this.tabControl1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tabControl1_KeyDown);
          // 
          // Info
          // 
          this.Info.Controls.Add(this.m_infoBox);
          this.Info.Location = new System.Drawing.Point(4, 25);
          this.Info.Name = "Info";
          this.Info.Size = new System.Drawing.Size(560, 227);
          this.Info.TabIndex = 0;
          this.Info.Text = "Status";
          // 
          // m_infoBox
          // 
          this.m_infoBox.BackColor = System.Drawing.SystemColors.ControlLightLight;
          this.m_infoBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_infoBox.Location = new System.Drawing.Point(0, 2);
          this.m_infoBox.Name = "m_infoBox";
          this.m_infoBox.ReadOnly = true;
          this.m_infoBox.Size = new System.Drawing.Size(560, 226);
          this.m_infoBox.TabIndex = 0;
          this.m_infoBox.TabStop = false;
          this.m_infoBox.Text = "";
          // 
          // Options
          // 
          this.Options.Controls.Add(this.Description);
          this.Options.Controls.Add(this.Captionsetting);
          this.Options.Location = new System.Drawing.Point(4, 25);
          this.Options.Name = "Options";
          this.Options.Size = new System.Drawing.Size(560, 227);
          this.Options.TabIndex = 1;
          this.Options.Text = "Options";
          // 
          // Description
          // 
          this.Description.Controls.Add(this.m_DescriptionRichTextBox);
          this.Description.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
          this.Description.Location = new System.Drawing.Point(8, 122);
          this.Description.Name = "Description";
          this.Description.Size = new System.Drawing.Size(544, 94);
          this.Description.TabIndex = 4;
          this.Description.TabStop = false;
          this.Description.Text = "Description:";
          // 
          // m_DescriptionRichTextBox
          // 
          this.m_DescriptionRichTextBox.BackColor = System.Drawing.SystemColors.Control;
          this.m_DescriptionRichTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
          this.m_DescriptionRichTextBox.Location = new System.Drawing.Point(10, 24);
          this.m_DescriptionRichTextBox.Name = "m_DescriptionRichTextBox";
          this.m_DescriptionRichTextBox.ReadOnly = true;
          this.m_DescriptionRichTextBox.Size = new System.Drawing.Size(526, 65);
          this.m_DescriptionRichTextBox.TabIndex = 9;
          this.m_DescriptionRichTextBox.TabStop = false;
          this.m_DescriptionRichTextBox.Text = "";
          // 
          // Captionsetting
          // 
          this.Captionsetting.Controls.Add(this.m_transparency);
          this.Captionsetting.Controls.Add(this.m_colors);
          this.Captionsetting.Controls.Add(this.m_faces);
          this.Captionsetting.Controls.Add(this.m_structure);
          this.Captionsetting.Controls.Add(this.m_textures);
          this.Captionsetting.Controls.Add(this.m_edges);
          this.Captionsetting.Controls.Add(this.m_lighting);
          this.Captionsetting.Controls.Add(this.m_defaultView);
          this.Captionsetting.Controls.Add(this.m_multicapture);
          this.Captionsetting.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold);
          this.Captionsetting.Location = new System.Drawing.Point(8, 0);
          this.Captionsetting.Name = "Captionsetting";
          this.Captionsetting.Size = new System.Drawing.Size(544, 119);
          this.Captionsetting.TabIndex = 2;
          this.Captionsetting.TabStop = false;
          this.Captionsetting.Text = "Capture:";
          // 
          // m_transparency
          // 
          this.m_transparency.Checked = true;
          this.m_transparency.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_transparency.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_transparency.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_transparency.Location = new System.Drawing.Point(304, 57);
          this.m_transparency.Name = "m_transparency";
          this.m_transparency.Size = new System.Drawing.Size(120, 21);
          this.m_transparency.TabIndex = 5;
          this.m_transparency.Text = "Transparency";
          this.m_transparency.MouseHover += new System.EventHandler(this.m_transparency_MouseHover);
          this.m_transparency.CheckedChanged += new System.EventHandler(this.m_transparency_CheckedChanged);
          this.m_transparency.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_transparency_KeyDown);
          // 
          // m_colors
          // 
          this.m_colors.Checked = true;
          this.m_colors.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_colors.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_colors.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_colors.Location = new System.Drawing.Point(160, 57);
          this.m_colors.Name = "m_colors";
          this.m_colors.Size = new System.Drawing.Size(76, 20);
          this.m_colors.TabIndex = 4;
          this.m_colors.Text = "Colors";
          this.m_colors.MouseHover += new System.EventHandler(this.m_colors_MouseHover);
          this.m_colors.CheckedChanged += new System.EventHandler(this.m_colors_CheckedChanged);
          this.m_colors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_colors_KeyDown);
          // 
          // m_faces
          // 
          this.m_faces.Checked = true;
          this.m_faces.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_faces.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_faces.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_faces.Location = new System.Drawing.Point(160, 24);
          this.m_faces.Name = "m_faces";
          this.m_faces.Size = new System.Drawing.Size(72, 24);
          this.m_faces.TabIndex = 1;
          this.m_faces.Text = "Faces";
          this.m_faces.MouseHover += new System.EventHandler(this.m_faces_MouseHover);
          this.m_faces.CheckedChanged += new System.EventHandler(this.m_faces_CheckedChanged);
          this.m_faces.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_faces_KeyDown);
          // 
          // m_structure
          // 
          this.m_structure.Checked = true;
          this.m_structure.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_structure.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_structure.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_structure.Location = new System.Drawing.Point(304, 24);
          this.m_structure.Name = "m_structure";
          this.m_structure.Size = new System.Drawing.Size(152, 24);
          this.m_structure.TabIndex = 2;
          this.m_structure.Text = "Assembly Structure";
          this.m_structure.MouseHover += new System.EventHandler(this.m_structure_MouseHover);
          this.m_structure.CheckedChanged += new System.EventHandler(this.m_structure_CheckedChanged);
          this.m_structure.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_structure_KeyDown);
          // 
          // m_textures
          // 
          this.m_textures.Checked = true;
          this.m_textures.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_textures.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_textures.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_textures.Location = new System.Drawing.Point(16, 57);
          this.m_textures.Name = "m_textures";
          this.m_textures.Size = new System.Drawing.Size(88, 21);
          this.m_textures.TabIndex = 3;
          this.m_textures.Text = "Textures";
          this.m_textures.MouseHover += new System.EventHandler(this.m_textures_MouseHover);
          this.m_textures.CheckedChanged += new System.EventHandler(this.m_textures_CheckedChanged);
          this.m_textures.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_textures_KeyDown);
          // 
          // m_edges
          // 
          this.m_edges.Checked = true;
          this.m_edges.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_edges.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_edges.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_edges.Location = new System.Drawing.Point(16, 24);
          this.m_edges.Name = "m_edges";
          this.m_edges.Size = new System.Drawing.Size(88, 24);
          this.m_edges.TabIndex = 0;
          this.m_edges.Text = "Edges";
          this.m_edges.MouseHover += new System.EventHandler(this.m_edges_MouseHover);
          this.m_edges.CheckedChanged += new System.EventHandler(this.m_edges_CheckedChanged);
          this.m_edges.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_edges_KeyDown);
          // 
          // m_lighting
          // 
          this.m_lighting.Checked = true;
          this.m_lighting.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_lighting.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_lighting.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_lighting.Location = new System.Drawing.Point(448, 57);
          this.m_lighting.Name = "m_lighting";
          this.m_lighting.Size = new System.Drawing.Size(80, 21);
          this.m_lighting.TabIndex = 6;
          this.m_lighting.Text = "Lighting";
          this.m_lighting.MouseHover += new System.EventHandler(this.m_lighting_MouseHover);
          this.m_lighting.CheckedChanged += new System.EventHandler(this.m_lighting_CheckedChanged);
          this.m_lighting.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_lighting_KeyDown);
          // 
          // m_defaultView
          // 
          this.m_defaultView.Checked = true;
          this.m_defaultView.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_defaultView.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_defaultView.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_defaultView.Location = new System.Drawing.Point(16, 88);
          this.m_defaultView.Name = "m_defaultView";
          this.m_defaultView.Size = new System.Drawing.Size(144, 24);
          this.m_defaultView.TabIndex = 7;
          this.m_defaultView.Text = "DWF Writer view";
          this.m_defaultView.MouseHover += new System.EventHandler(this.m_defaultView_MouseHover);
          this.m_defaultView.CheckedChanged += new System.EventHandler(this.m_defaultView_CheckedChanged);
          this.m_defaultView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_defaultView_KeyDown);
          // 
          // m_multicapture
          // 
          this.m_multicapture.Checked = true;
          this.m_multicapture.CheckState = System.Windows.Forms.CheckState.Checked;
          this.m_multicapture.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F);
          this.m_multicapture.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_multicapture.Location = new System.Drawing.Point(160, 88);
          this.m_multicapture.Name = "m_multicapture";
          this.m_multicapture.Size = new System.Drawing.Size(112, 24);
          this.m_multicapture.TabIndex = 8;
          this.m_multicapture.Text = "Multi-capture";
          this.m_multicapture.MouseHover += new System.EventHandler(this.m_multicapture_MouseHover);
          this.m_multicapture.CheckedChanged += new System.EventHandler(this.m_multicapture_CheckedChanged);
          this.m_multicapture.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_multicapture_KeyDown);
          // 
          // m_optionsGroupBox
          // 
          this.m_optionsGroupBox.Anchor = System.Windows.Forms.AnchorStyles.None;
          this.m_optionsGroupBox.Enabled = false;
          this.m_optionsGroupBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_optionsGroupBox.Location = new System.Drawing.Point(-62, -37);
          this.m_optionsGroupBox.Name = "m_optionsGroupBox";
          this.m_optionsGroupBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
          this.m_optionsGroupBox.Size = new System.Drawing.Size(18, 18);
          this.m_optionsGroupBox.TabIndex = 0;
          this.m_optionsGroupBox.TabStop = false;
          this.m_optionsGroupBox.Visible = false;
          // 
          // m_exitButton
          // 
          this.m_exitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          this.m_exitButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
          this.m_exitButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_exitButton.Location = new System.Drawing.Point(488, 432);
          this.m_exitButton.Name = "m_exitButton";
          this.m_exitButton.Size = new System.Drawing.Size(104, 28);
          this.m_exitButton.TabIndex = 8;
          this.m_exitButton.Text = "Exit";
          this.m_exitButton.Click += new System.EventHandler(this.m_exitButton_Click);
          this.m_exitButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_exitButton_KeyDown);
          // 
          // m_helpButton
          // 
          this.m_helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_helpButton.Location = new System.Drawing.Point(24, 432);
          this.m_helpButton.Name = "m_helpButton";
          this.m_helpButton.Size = new System.Drawing.Size(104, 28);
          this.m_helpButton.TabIndex = 6;
          this.m_helpButton.Text = "Help";
          this.m_helpButton.Click += new System.EventHandler(this.m_helpButton_Click);
          this.m_helpButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_helpButton_KeyDown);
          // 
          // m_refreshButton
          // 
          this.m_refreshButton.Anchor = System.Windows.Forms.AnchorStyles.None;
          this.m_refreshButton.Image = ((System.Drawing.Image)(resources.GetObject("m_refreshButton.Image")));
          this.m_refreshButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
          this.m_refreshButton.Location = new System.Drawing.Point(410, 32);
          this.m_refreshButton.Name = "m_refreshButton";
          this.m_refreshButton.Size = new System.Drawing.Size(18, 23);
          this.m_refreshButton.TabIndex = 1;
          this.m_refreshButton.Click += new System.EventHandler(this.m_refreshButton_Click);
          this.m_refreshButton.MouseHover += new System.EventHandler(this.m_refreshButton_MouseHover);
          this.m_refreshButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_refreshButton_KeyDown);
          // 
          // OpenGLInterceptorForm
          // 
          this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
          this.ClientSize = new System.Drawing.Size(613, 467);
          this.Controls.Add(this.m_refreshButton);
          this.Controls.Add(this.m_exitButton);
          this.Controls.Add(this.m_publishLabel);
          this.Controls.Add(this.m_processLabel);
          this.Controls.Add(this.m_publishButton);
          this.Controls.Add(this.m_displayCheckBox);
          this.Controls.Add(this.m_filePathTextBox);
          this.Controls.Add(this.m_processSelectComboBox);
          this.Controls.Add(this.m_browseFolderButton);
          this.Controls.Add(this.m_optionsGroupBox);
          this.Controls.Add(this.tabControl1);
          this.Controls.Add(this.m_helpButton);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
          this.ImeMode = System.Windows.Forms.ImeMode.Off;
          this.Location = new System.Drawing.Point(0, 2);
          this.MaximizeBox = false;
          this.Name = "OpenGLInterceptorForm";
          this.Text = "Autodesk DWF Writer for 3D";
          this.Paint += new System.Windows.Forms.PaintEventHandler(this.OpenGLInterceptorForm_Paint);
          this.tabControl1.ResumeLayout(false);
          this.Info.ResumeLayout(false);
          this.Options.ResumeLayout(false);
          this.Description.ResumeLayout(false);
          this.Captionsetting.ResumeLayout(false);
          this.ResumeLayout(false);

        }
        #endregion

        #region Main Loop
        // The Entrance of Main loop		
        private static SingleInstanceHandler m_Handler = new SingleInstanceHandler();

        /// <summary>
        /// Class for storing event argument data to be sent from the first instance application to each new instance Application
        /// </summary>
        [Serializable()]
        public class MyEventArgs : EventArgs
        {
            /// <summary>
            /// This argument stores the Command line arguments
            /// from this instance of the application
            /// </summary>
            public string[] strArgs;

            /// <summary>
            /// This argument indicates whether or not this application is the first instance.
            /// </summary>
            public bool bNewInstance;

            /// <summary>
            /// Constructor to set up the arguments structure with the info needed to allow multiple
            /// instances of an application.
            /// </summary>
            /// <param name="strNewArgs">This is a string array of the command line arguments</param>
            /// <param name="NewInst">This bool indicates if this is the first instance of the application or if we're launching a new instance.</param>
            public MyEventArgs(string[] strNewArgs, bool NewInst)
            {
                // Stores the arguments and the first-instance flag that MyEventHandlerFunction
                // branches on.
                strArgs = strNewArgs;
                bNewInstance = NewInst;
            }
        }
        /// <summary>
        /// used to communicate from new instances to the first instance. 
        /// </summary>
        public class SingleInstanceHandler : System.MarshalByRefObject
        {
            /// <summary>
            /// Kept in a field, so the mutex object stays alive while Run, and the form it starts,
            /// are running.
            /// </summary>
            System.Threading.Mutex m_Mutex;
            string m_UniqueIdentifier;

            /// <summary>
            /// Must have a subscriber before Run is called, because RaiseStartUpEvent invokes it
            /// without a null check.
            /// </summary>
            public event MyEventHandler MyEvent;
            /// <summary>
            /// Names a mutex after the executable path, then tries to acquire it for 1 ms. Success
            /// means no other instance started from the same path holds it.
            /// </summary>
            public void Run(string[] strArgs)
            {
                // Backslash is reserved in kernel object names for namespace prefixes, so each one
                // is replaced. Example: "C:\Apps\w.exe" becomes "C:_Apps_w.exe".
                m_UniqueIdentifier = Application.ExecutablePath.Replace("\\", "_");
                m_Mutex = new System.Threading.Mutex(false, m_UniqueIdentifier);
                // The first instance raises its event inside this call, and the handler runs the
                // whole application from there. The mutex therefore stays owned until the form
                // closes.
                if (m_Mutex.WaitOne(1, true))//First instance!
                {
                    MyEventArgs StartupArgs = new MyEventArgs(strArgs, true);
                    RaiseStartUpEvent(StartupArgs);
                }
                else //Another instance of this software is already running!
                {
                    MyEventArgs StartupArgs = new MyEventArgs(strArgs, false);
                    RaiseStartUpEvent(StartupArgs);
                }

            }

            public void RaiseStartUpEvent(MyEventArgs event_args)
            {
                // Raised synchronously. With the first-instance flag set, the handler does not
                // return until Application.Run ends.
                MyEvent(this, event_args);
            }
        }

        /// <summary>
        /// Signature shared by MyEvent and MyEventHandlerFunction.
        /// </summary>
        public delegate void MyEventHandler(object sender, MyEventArgs mea);
        #region API



        [DllImport("user32.dll", EntryPoint = "WindowFromPoint")]
        static extern IntPtr WindowFromPoint(int xPos, int Ypos);

        /// <summary>
        /// Returns 0 for a top-level window. GetWindowAtCursor loops on it until it gets 0.
        /// </summary>
        [DllImport("user32", EntryPoint = "GetParent")]
        static extern int GetParent(int hwnd);

        /// <summary>
        /// fsModifiers 0 registers the key on its own. Presses arrive as WM_HOTKEY with the id in
        /// WParam.
        /// </summary>
        [DllImport("user32.dll")]
        static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vlc);

        [DllImport("user32.dll")]
        static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// Called with a null class name, so only the window title is matched. A second instance
        /// uses it to find the first one by its caption.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll")]
        static extern IntPtr SetActiveWindow(IntPtr hWnd);

        [DllImport("user32.dll", SetLastError = true)]
        static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        [DllImport("user32.dll")]
        static extern bool BringWindowToTop(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool AllowSetForegroundWindow(int dwProcessId);

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Copies at most cch minus one characters plus a terminator into the builder.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int cch);

        /// <summary>
        /// Returns the same number for the same string in every process, which lets the finish and
        /// start notices cross process boundaries.
        /// </summary>
        [DllImport("user32.dll")]
        static extern int RegisterWindowMessage(string lpString);

        [DllImport("User32.Dll")]
        static extern IntPtr PostMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        [DllImport("version.dll")]
        static extern bool GetFileVersionInfo(string sFileName, int handle, int size, byte[] infoBuffer);

        [DllImport("version.dll")]
        static extern int GetFileVersionInfoSize(string sFileName, out int handle);

        /// <summary>
        /// String overload, used to read the FileVersion value.
        /// </summary>
        [DllImport("version.dll")]
        static extern bool VerQueryValue(byte[] pBlock, string pSubBlock, out string pValue, out uint len);

        /// <summary>
        /// Pointer overload, used to read the translation table as a pair of 16-bit values.
        /// </summary>
        [DllImport("version.dll")]
        unsafe static extern bool VerQueryValue(byte[] pBlock, string pSubBlock, out short* pValue, out uint len);
        #endregion

        /// <summary>
        /// Returns the FileVersion string of the named file in the program's folder, or
        /// String.Empty when the file or its version resource is missing.
        /// </summary>
        private unsafe String getVersionOfModule(String moduleName)
        {
            // The program's folder is the folder of this assembly, the one that holds the module.
            String strFileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), moduleName);
            int handle = 0;
            // A size of 0 means no file or no version resource, and the method returns
            // String.Empty.
            int size = GetFileVersionInfoSize(strFileName, out handle);
            if (size == 0)
                return String.Empty;
            byte[] buffer = new byte[size];
            if (!GetFileVersionInfo(strFileName, handle, size, buffer))
                return String.Empty;
            String strVersion = null;
            uint len = 0;
            // The block stays pinned while the translation read from it is in use.
            fixed (byte* pBlock = buffer)
            {
                short* pTranslation = null;
                // The translation entry holds the language ID followed by the code page, each 16
                // bits wide. pTranslation[0] and pTranslation[1] read them in that order.
                if (!VerQueryValue(buffer, @"\VarFileInfo\Translation", out pTranslation, out len))
                    return String.Empty;
                // The language and the code page, four hex digits each, name the string table.
                String strSubBlock = String.Format(@"\StringFileInfo\{0:X4}{1:X4}\FileVersion", pTranslation[0], pTranslation[1]);
                // Example: language 0x0409 with code page 0x04B0 gives the sub-block
                // \StringFileInfo\040904B0\FileVersion.
                if (!VerQueryValue(buffer, strSubBlock, out strVersion, out len))
                    return String.Empty;
            }
            return strVersion;
        }

        /// <summary>
        /// STAThread is required for the Windows Forms message loop, the clipboard calls and the
        /// common dialogs.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {

            try
            {
                // Subscribes before Run, which raises MyEvent at once. Any exception from either
                // instance's path is swallowed, and the program simply exits.
                m_Handler.MyEvent += new MyEventHandler(MyEventHandlerFunction);
                m_Handler.Run(args);

            }
            catch
            {
            }
        }

        /// <summary>
        /// First instance: runs the form's message loop here. Later instance: finds the first
        /// window by its fixed English title, brings it forward and restores it, then returns so
        /// that process exits.
        /// </summary>
        static private void MyEventHandlerFunction(object sender, MyEventArgs event_args)
        {
            try
            {
                if (event_args.bNewInstance) //First instance!
                {
                    Application.Run(new OpenGLInterceptorForm());
                }
                else //Another instance of this software is already running!
                {
                    //Get the current title bar in english
                    const string strThisWindowTitle = "Autodesk DWF Writer for 3D";

                    // The search uses a fixed title that must stay equal to the form's Text set in
                    // InitializeComponent.
                    IntPtr wnd = FindWindow(null, strThisWindowTitle);
                    SetActiveWindow(wnd);
                    SwitchToThisWindow(wnd, true);
                    ShowWindow(wnd, 9);
                    return;
                }
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Validates the edited path and mirrors the full path into Tag. The file name must parse,
        /// contain none of the listed characters before its last four, not be only spaces, be at
        /// least four characters long and end in lowercase ".dwf". Then every folder of the path
        /// must exist. Each failure sets m_bFileValid false and red text, then returns.
        /// </summary>
        private void m_filePathTextBox_TextChanged(object sender, System.EventArgs e)
        {
            string strFilePath = m_filePathTextBox.Tag.ToString();
            String strWantedExtension = String.Empty; // ".dwf"

            // the path used when ellipsis occurs, used when some wrong strings occur after ellipsis.
            String strTempPath = String.Empty;
            String strFileTitle = String.Empty;
            try
            {
                // Path.GetFileName throws on characters it rejects, which counts as invalid.
                strFileTitle = Path.GetFileName(m_filePathTextBox.Text);
            }
            catch
            {
                //mark the path invalid.
                m_bFileValid = false;
                m_filePathTextBox.ForeColor = m_invalidColor;
                return;
            }

            // Only the characters before the last four are scanned, because the last four are
            // checked as the extension below. Example: "  .dwf" has 6 characters, so 2 are
            // scanned; both are spaces, the count reaches 6 - 4 = 2, and the name is rejected.
            int iLengthFileName = strFileTitle.Length;
            int iLengthSpace = 0;

            // Section to check for Invalid Entries in the Title 
            for (int i = 0; i < iLengthFileName - 4; i++)
                {
                    switch (strFileTitle[i])
                    {
                        // 0x20	Spacebar
                        case ' ':
                            iLengthSpace++;
                            break;
                        // 0x22	Double quotation mark
                        case '"':
                        // 0x2a	Asterisk
                        case '*':
                        // 0x2f	Forward slash
                        case '/':
                        // 0x3c	Less-than sign
                        case '<':
                        // 0x3e	Greater than sign
                        case '>':
                        // 0x3f	Question mark
                        case '?':
                        // 0x5c	Backslash
                        case '\\':
                        // 0x7c	Vertical bar or pipe
                        case '|':
                            m_bFileValid = false;
                            m_filePathTextBox.ForeColor = m_invalidColor;
                            return;
                    }

                    if (iLengthSpace == (iLengthFileName - 4))
                    {
                        m_bFileValid = false;
                        m_filePathTextBox.ForeColor = m_invalidColor;
                        return;
                    }
                }

            // Fewer than four characters cannot hold ".dwf". The loop above made no passes for
            // such names.
            if (iLengthFileName < 4)
            {
                m_bFileValid = false;
                m_filePathTextBox.ForeColor = m_invalidColor;
                return;
            }
            
            // Collect the last four characters as the extension
            for(int i = 0; i < 4; i++)
            {
                // Builds the last four characters one by one. The comparison below is
                // case-sensitive, so "a.DWF" is rejected.
                strWantedExtension += strFileTitle[iLengthFileName - 4 + i];
            }

            // If the Title is not with wanted Extension, mark the path invalid
            if (strWantedExtension != ".dwf")
            {
                // is not ".dwf" Extension, set flag to false
                m_bFileValid = false;
                m_filePathTextBox.ForeColor = m_invalidColor;
                return;
            }
  
            // After shortening, Text looks like "C:\a\...\f.dwf". Removing "\f.dwf" leaves
            // "C:\a\...", whose last segment is "...", so only the file name was edited and the
            // real folder in m_filePathWithoutFileName is joined to it. If the folder part
            // changed, the ellipsis is dropped and the text is taken as typed.
            if (m_bEllipsis)
            {
                // Removes "\" plus the file name from the end, leaving the displayed folder part; a
                // bare file name leaves nothing.
                strTempPath = m_filePathTextBox.Text.Remove(Math.Max(0, m_filePathTextBox.Text.Length - strFileTitle.Length - 1));
                if (Path.GetFileName(strTempPath).CompareTo("...") == 0)
                {
                    strFilePath = m_filePathWithoutFileName + strFileTitle;
                }
                else
                {
                    m_bEllipsis = false;
                    strFilePath = m_filePathTextBox.Text;
                }
            }
            else
            {
                strFilePath = m_filePathTextBox.Text;
            }

            // Tag gets the rebuilt path before validation, so it is updated even when the checks
            // below reject the path.
            m_filePathTextBox.Tag = strFilePath;

            // With the ellipsis kept, the folder check below runs on the shown prefix: "C:\a\..."
            // minus "..." plus the title gives "C:\a\f.dwf".
            if (m_bEllipsis)
            {
                strFilePath = strTempPath.Remove(strTempPath.Length - 3, 3) + strFileTitle;
            }

            try
            {
                // FullName must equal the text exactly, so relative or unnormalised paths fail.
                // Example: "f.dwf" expands to a full path under the current directory and no
                // longer matches.
                DirectoryInfo theDir = new DirectoryInfo(strFilePath);
                if (theDir.Root.Exists && theDir.FullName == strFilePath)
                {
                    String strCheckingPath = theDir.FullName;
                    char[] theSeparator = { '\\' };
                    // Walks the folders from the deepest one up. Example: "C:\a\b\f.dwf" splits
                    // into C:, a, b and f.dwf, and the loop checks "C:\a\b", then "C:\a", then
                    // "C:". Any missing folder rejects the path. The file itself need not exist.
                    String[] strPieces = strCheckingPath.Split(theSeparator);

                    for (int i = strPieces.Length - 1; i > 0; --i)
                    {
                        strCheckingPath = strCheckingPath.Remove(strCheckingPath.Length - (strPieces[i].Length + 1), strPieces[i].Length + 1);
                        theDir = new DirectoryInfo(strCheckingPath);
                        if (theDir.Exists == false)
                        {
                            m_bFileValid = false;
                            m_filePathTextBox.ForeColor = m_invalidColor;
                            return;
                        }
                    }
                    // A valid path also sets m_bAllowToSave, which the publish loop accepts in
                    // place of showing the save dialog.
                    m_bFileValid = true;
                    m_bAllowToSave = true;
                    m_filePathTextBox.ForeColor = m_validColor;
                }
                else
                {
                    m_bFileValid = false;
                    m_filePathTextBox.ForeColor = m_invalidColor;
                }
            }
            catch
            {
                //Mark the path invalid. 
                m_bFileValid = false;
                m_filePathTextBox.ForeColor = m_invalidColor;
            }
        }

        /*
         * This function is to write the check flag of all note page.
         */
        private void WriteDWFInfo(String strNode)
        {
            // Writes <temp>\<strNode>.xml with a DWF root and one child named after strNode,
            // adding ShowNote only while the matching flag is true. ReadDWFInfo reads the same
            // layout. Save errors are not caught here and reach the caller's handler.
            XmlDocument xmlDocument = new XmlDocument();
            XmlNode nodeRoot = xmlDocument.AppendChild(xmlDocument.CreateElement("DWF"));
            if (strNode == "DWFPublisherForProE")
            {
                XmlNode nodeDWFPublisherForProE = nodeRoot.AppendChild(xmlDocument.CreateElement("DWFPublisherForProE"));
                if (m_bShowNoteForUsingProEPublisher)
                    nodeDWFPublisherForProE.AppendChild(xmlDocument.CreateElement("ShowNote"));
            }
            else if (strNode == "DWFPublisherForSolidworks")
            {
                XmlNode nodeDWFPublisherForSolidworks = nodeRoot.AppendChild(xmlDocument.CreateElement("DWFPublisherForSolidworks"));
                if (m_bShowNoteForUsingSWPublisher)
                    nodeDWFPublisherForSolidworks.AppendChild(xmlDocument.CreateElement("ShowNote"));
            }
            else if (strNode == "DWFViewer")
            {
                XmlNode nodeDWFViewer = nodeRoot.AppendChild(xmlDocument.CreateElement("DWFViewer"));
                // For the viewer node, a Yes or No child records whether a viewer was found.
                // ShowNote sits under No, which is where ReadDWFInfo looks for it.
                if (m_bDWFViewerInstalled)
                    nodeDWFViewer.AppendChild(xmlDocument.CreateElement("Yes"));
                else
                {
                    XmlNode nodeNo = nodeDWFViewer.AppendChild(xmlDocument.CreateElement("No"));
                    if (m_bShowNoteForNoDWFViewer)
                        nodeNo.AppendChild(xmlDocument.CreateElement("ShowNote"));
                }
            }
            xmlDocument.CreateXmlDeclaration("1.0", "utf-16", null);
            // save all messages
            xmlDocument.Save(Path.GetTempPath() + strNode + ".xml");
        }

        /*
    *  This function is to write the info of of the application just selected.
    * So that the 3DViewer can catch the info when it detects the start signal.
    * The detail information writed includes: ProcessId, HandleOfMainWindow, HandleOfUIWindow, FilePath.
    */
        private String WriteAllGainedInfo(Process processHandle)
        {
            // Deleting a file that does not exist does not throw, so "Failed" means an existing
            // file could not be removed. Any later error throws to the caller.
            try
            {
                // Delete the previous information file.
                // Because it cannot be used if it is open.
                File.Delete(Path.GetTempPath() + "InfoCaptured.xml");
            }
            catch
            {
                return "Failed";
            }

            // Under OGLI, the file lists PATH from Tag, NAME and OGHWND from the target's main
            // window, PROCESSID, UIHWND with this form's handle, then Options with Capture and
            // Enable children, holding one empty element per checked box.
            XmlDocument xmlDocument = new XmlDocument();
            // Create the general node of the DMOInterceptor.
            XmlNode nodeRoot = xmlDocument.AppendChild(xmlDocument.CreateElement("OGLI"));

            // Create the node of file path(generated by the DMOInterceptor).
            XmlNode nodePath = nodeRoot.AppendChild(xmlDocument.CreateElement("PATH"));
            // Set the Path inner text.
            nodePath.InnerText = m_filePathTextBox.Tag.ToString();

            // Create the node of OpenGL application name.
            XmlNode nodeName = nodeRoot.AppendChild(xmlDocument.CreateElement("NAME"));
            // Set the OpenGL application name node inner text.
            nodeName.InnerText = processHandle.MainWindowTitle;

            // Create the node of OpenGL application main window handle.
            XmlNode nodeOHWND = nodeRoot.AppendChild(xmlDocument.CreateElement("OGHWND"));
            // Set the OpenGL application main window handle node inner text.
            nodeOHWND.InnerText = processHandle.MainWindowHandle.ToString();

            // Create the node of OpenGL application process ID.
            XmlNode nodePROCESSHWND = nodeRoot.AppendChild(xmlDocument.CreateElement("PROCESSID"));
            // Set the OpenGL application process Id node inner text.
            nodePROCESSHWND.InnerText = processHandle.Id.ToString();

            // Create the node of OpenGL UI window handle.
            XmlNode nodeUIHWND = nodeRoot.AppendChild(xmlDocument.CreateElement("UIHWND"));
            // Set the OpenGL UI window handle node inner text.
            nodeUIHWND.InnerText = ((int)this.Handle).ToString();


            // Create the node of Capture options.
            XmlNode nodeCapture = nodeRoot.AppendChild(xmlDocument.CreateElement("Options"));

            // Options are flags by presence: an unchecked box writes no element. Example: with
            // only Edges and Colors checked, Capture holds just Edge and Color.
            XmlNode nodeOptionsCapture = nodeCapture.AppendChild(xmlDocument.CreateElement("Capture"));
            if (m_edges.Checked == true)
            {
                nodeOptionsCapture.AppendChild(xmlDocument.CreateElement("Edge"));
            }
            if (m_faces.Checked == true)
            {
                nodeOptionsCapture.AppendChild(xmlDocument.CreateElement("Face"));
            }
            if (m_textures.Checked == true)
            {
                nodeOptionsCapture.AppendChild(xmlDocument.CreateElement("Texture"));
            }
            if (m_structure.Checked == true)
            {
                nodeOptionsCapture.AppendChild(xmlDocument.CreateElement("Structure"));
            }
            if (m_colors.Checked == true)
            {
                nodeOptionsCapture.AppendChild(xmlDocument.CreateElement("Color"));
            }
            if (m_transparency.Checked == true)
            {
                nodeOptionsCapture.AppendChild(xmlDocument.CreateElement("Transparency"));
            }

            // Enable holds the view, lighting and multi-capture switches, kept apart from the
            // kinds of data listed under Capture.
            XmlNode nodeOptionsEnable = nodeCapture.AppendChild(xmlDocument.CreateElement("Enable"));
            if (m_defaultView.Checked == true)
            {
                nodeOptionsEnable.AppendChild(xmlDocument.CreateElement("DefaultView"));
            }
            if (m_lighting.Checked == true)
            {
                nodeOptionsEnable.AppendChild(xmlDocument.CreateElement("Lighting"));
            }
            if (m_multicapture.Checked == true)
            {
                nodeOptionsEnable.AppendChild(xmlDocument.CreateElement("MultiCapture"));
            }
            xmlDocument.CreateXmlDeclaration("1.0", "utf-16", null);

            // save all messages
            xmlDocument.Save(Path.GetTempPath() + "InfoCaptured.xml");

            // The caller tests only for "Failed". Any other return means the file was written.
            return "successful";
        }

        /*
        * This function pops up the save file dialog for the DWF output.
        */
        private bool SaveAs(ref string filePath)
        {

          //Create the saveFileDialog object.
          SaveFileDialog saveFileDlg = new SaveFileDialog();
          saveFileDlg.Filter = SAVE_FILE_FILTER;
          saveFileDlg.FilterIndex = SAVE_FILE_DEFAULT_INDEX;
          saveFileDlg.RestoreDirectory = true;
          // Overwrite prompting is off because the publish loop asks on its own through Form3,
          // then checks for read-only and open files.
          saveFileDlg.OverwritePrompt = false;

          // Only OK fills filePath. A cancel returns false and leaves it unchanged.
          if(DialogResult.OK == saveFileDlg.ShowDialog())
          {
            filePath = saveFileDlg.FileName;
            return true;
          }

          return false;

        }

        /// <summary>
        /// Returns fullFilePath if it fits in lengthLimit pixels. Otherwise it returns the longest
        /// leading folders that fit, then "\...\" and the file name. It sets m_bEllipsis and
        /// m_filePathWithoutFileName, which the TextChanged handler relies on, so it must run
        /// before Text is given its result.
        /// </summary>
        private string PathToShow(int lengthLimit, string fullFilePath)
        {
            //left align full file path, clear right side
            m_stringToMeasure = fullFilePath;
            this.Refresh();
            if (m_fPixelWidthOfString > lengthLimit)
            {
                m_bEllipsis = true;
                string strFileName = Path.GetFileName(fullFilePath);
                // Keeps the folder with its trailing separator. Example: "C:\a\f.dwf" minus
                // "f.dwf" is "C:\a\".
                m_filePathWithoutFileName = fullFilePath.Remove(fullFilePath.Length - strFileName.Length, strFileName.Length);
                char[] theSeparator = { '\\' };
                string[] strPieces = fullFilePath.Split(theSeparator);
                string strTempPath = strPieces[0];
                string strShortenedPath = strPieces[0];
                string strEllipsis = @"\...\";
                m_stringToMeasure = strFileName;
                this.Refresh();
                // The space left for folders is the limit minus the widths of the file name and of
                // the ellipsis.
                float fAvailableLength = lengthLimit - m_fPixelWidthOfString;
                m_stringToMeasure = strEllipsis;
                this.Refresh();
                fAvailableLength -= m_fPixelWidthOfString;

                // Adds one piece at a time and keeps the last prefix narrower than the space left.
                // Example: a limit of 200 with a 40-pixel file name and a 20-pixel ellipsis leaves
                // 140. If "C:\one" measures 50, "C:\one\two" 90 and "C:\one\two\three" 150, the
                // result is "C:\one\two\...\f.dwf".
                for (int i = 1; i < strPieces.Length; i++)
                {
                    strTempPath += (@"\" + strPieces[i]);
                    m_stringToMeasure = strTempPath;
                    this.Refresh();
                    if (m_fPixelWidthOfString >= fAvailableLength)
                    {
                        break;
                    }
                    else
                    {
                        strShortenedPath = strTempPath;
                    }
                }
                // The first piece, such as the drive, is kept even if it alone is too wide,
                // because strShortenedPath starts with it.
                return strShortenedPath + strEllipsis + strFileName;
            }
            else
            {
                m_bEllipsis = false;
                return fullFilePath;
            }
        }

        /// <summary>
        /// Runs the checks and dialogs for one capture in order: selection present, viewer and
        /// application notes, output path and overwrite handling, module version, target process
        /// and options. Each early exit re-arms the hotkey. On success it disables the controls,
        /// writes InfoCaptured.xml and repaints the target; the finish message undoes the
        /// disabling.
        /// </summary>
        private void m_publishButton_Click(object sender, System.EventArgs e)
        {
            string FilePath;

            try
            {
                // Switches to the Status tab so the messages written below are visible.
                tabControl1.SelectedIndex = 0;
                tabControl1.TabPages[0].Show();

                // A combo text of one character or less counts as no selection.
                if (m_processSelectComboBox.Text.Length <= 1)
                {
                    m_processSelectComboBox.SelectedValue = DEFAULT_LISTBOX_ENTRY_VAL;
                    this.m_processSelectComboBox.Focus();

                    m_bCanUsePrtSc = true;

                    return;
                }
                
                //Check if DWF Viewer installed
                RegistryKey subSoftware = Registry.LocalMachine.OpenSubKey("Software");
                RegistryKey subAutodesk = subSoftware.OpenSubKey("Autodesk");
                subSoftware.Close();
                if (subAutodesk != null)
                {
                    RegistryKey subDWFViewer = subAutodesk.OpenSubKey("DWF Viewer");
                    RegistryKey subDWFComposer = subAutodesk.OpenSubKey("DWF Composer");
                    // Only whether the keys exist is used below, so they are closed at once.
                    subAutodesk.Close();
                    // Only whether each key exists is used below, so closing them here loses
                    // nothing; the null checks still see the opened results.
                    subDWFViewer?.Close();
                    subDWFComposer?.Close();
                    if (subDWFViewer == null && subDWFComposer == null)
                    {

                        m_bDWFViewerInstalled = false;

                        // The note shows when the saved file is missing or unreadable, or when it
                        // still carries ShowNote.
                        bool bNeedToShowNoteDialog = false;


                        if (ReadDWFInfo("DWFViewer"))
                        {

                            if (m_bShowNoteForNoDWFViewer)
                                bNeedToShowNoteDialog = true;
                        }

                        else
                            bNeedToShowNoteDialog = true;

                        if (bNeedToShowNoteDialog)
                        {
                            fm = new Form2(m_resourceManager.GetString("IDS_DWF_VIEWER"),
                                                            m_resourceManager.GetString("IDS_DONOT_SHOW_AGAIN"), 
                                                            "DWFViewer");
                            fm.ShowDialog(this);

                            // Leaving "do not show again" unchecked keeps the note for next time.
                            // The choice is saved at once.
                            if (!fm.DonotShowCheckBox.Checked)
                                m_bShowNoteForNoDWFViewer = true;
                            else
                                m_bShowNoteForNoDWFViewer = false;

                            WriteDWFInfo("DWFViewer");
                        }
                    }
                    else
                    {
                        m_bDWFViewerInstalled = true;
                    }
                }
                else
                {
                    m_bDWFViewerInstalled = false;
                }
                
                // True when the title starts with the name tested below or has it as one
                // space-separated word. A title in which the name touches other characters without
                // a space does not match.
                bool bCADApp = false;
                
                if (m_processSelectComboBox.Text.StartsWith("Pro/ENGINEER"))
                {
                    bCADApp = true;
                }
                else
                {
                    foreach(String str in m_processSelectComboBox.Text.Split(' '))
                    {
                        if (str == "Pro/ENGINEER")
                        {
                            bCADApp = true;
                        }
                    }
                }

                if (bCADApp)
                {
                    bool bNeedToShowNote = false;

                    if (ReadDWFInfo("DWFPublisherForProE"))
                    {
                        if (m_bShowNoteForUsingProEPublisher)
                            bNeedToShowNote = true;
                    }
                    else
                        bNeedToShowNote = true;

                    if (bNeedToShowNote)
                    {
                        fm = new Form2(m_resourceManager.GetString("IDS_DWF_PUBLISHER_PROE"), 
                                                        m_resourceManager.GetString("IDS_DONOT_SHOW_AGAIN"),
                                                        "DWFPublisherForProE");
                        fm.ShowDialog(this);

                        if (!fm.DonotShowCheckBox.Checked)
                            m_bShowNoteForUsingProEPublisher = true;
                        else
                            m_bShowNoteForUsingProEPublisher = false;

                        WriteDWFInfo("DWFPublisherForProE");
                    }
                }

                // Same note logic as above for a second application name, with its own temp file
                // and flag.
                bool bSolidWorks = false;
                if (m_processSelectComboBox.Text.StartsWith("SolidWorks"))
                {
                    bSolidWorks = true;
                }
                else
                {
                    foreach(String str in m_processSelectComboBox.Text.Split(' '))
                    {
                        if (str == "SolidWorks")
                        {
                            bSolidWorks = true;
                        }
                    }
                }

                if (bSolidWorks)
                {
                    bool bNeedToShowNote = false;

                    if (ReadDWFInfo("DWFPublisherForSolidworks"))
                    {
                        if (m_bShowNoteForUsingSWPublisher)
                            bNeedToShowNote = true;
                    }
                    else
                        bNeedToShowNote = true;

                    if (bNeedToShowNote)
                    {
                        fm = new Form2(m_resourceManager.GetString("IDS_DWF_PUBLISHER_SW"), 
                                            m_resourceManager.GetString("IDS_DONOT_SHOW_AGAIN"), 
                                            "DWFPublisherForSolidworks");
                        fm.ShowDialog(this);

                        if (!fm.DonotShowCheckBox.Checked)
                            m_bShowNoteForUsingSWPublisher = true;
                        else
                            m_bShowNoteForUsingSWPublisher = false;

                        WriteDWFInfo("DWFPublisherForSolidworks");
                    }

                }

                // The loop repeats only to show the save dialog again after an overwrite was
                // declined or could not be done. Every other path returns or breaks.
                bool bWrongPathOrAlreadyExists = false;    
                while(true)
                {
                    FilePath = String.Empty;
                    // The dialog appears when the typed path failed validation or when the
                    // previous attempt was refused.
                    if (m_bFileValid == false || bWrongPathOrAlreadyExists == true)
                    {
                        string strChosenFilePath = String.Empty;
                        m_bAllowToSave = SaveAs(ref strChosenFilePath);
                        if (m_bAllowToSave)
                        {
                            m_filePathTextBox.Tag = strChosenFilePath;
                            m_filePathTextBox.Text = PathToShow(m_filePathTextBox.Width, m_filePathTextBox.Tag.ToString());
                        }
                        // Cancelling a repeated dialog ends the publish here. Cancelling the first
                        // one falls through to the else branch below, which ends it too.
                        if ((bWrongPathOrAlreadyExists == true) && (m_bAllowToSave == false))
                        {
                            m_bAllowToSave = true;
                            m_bCanUsePrtSc = true;
                            return;
                        }
                    }

                    if (m_bFileValid || m_bAllowToSave)
                    {
                        // Folder part is kept for TextChanged, which rebuilds shortened paths from
                        // it.
                        FilePath = m_filePathTextBox.Tag.ToString();
                        m_strFileName = Path.GetFileName(FilePath);
                        m_filePathWithoutFileName = FilePath.Remove(FilePath.Length - m_strFileName.Length, m_strFileName.Length);

                        // Form3 asks whether to overwrite. Yes continues only if the file is
                        // writable and not open elsewhere; no asks for a new path.
                        if (File.Exists(FilePath))
                        {
                            messageForm = new Form3(m_strFileName + " " + m_resourceManager.GetString("IDS_SAVE_SAME_FILENAME"));
                            messageForm.ShowDialog(this);
                            if (messageForm.bYes == true)
                            {
                                if (File.Exists(FilePath))
                                {
                                    FileAttributes attributes = File.GetAttributes(FilePath);
                                    if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                    {
                                        // A read-only file cannot be overwritten, so the loop
                                        // returns to the save dialog.
                                        messageOk = new Form4(m_resourceManager.GetString("IDS_CANNOT_COVER_READONLY_FILE"));
                                        messageOk.ShowDialog(this);
                                        bWrongPathOrAlreadyExists = true;
                                        continue;
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Moving the file onto its own name is the open-file
                                            // test: any exception here is treated as the file
                                            // being in use.
                                            File.Move(FilePath, FilePath);
                                        }
                                        catch
                                        {
                                            // The DWF file is open by another APP.
                                            messageOk = new Form4(FilePath + " " + m_resourceManager.GetString("IDS_FILE_IS_OPEN"));
                                            messageOk.ShowDialog(this);
                                            m_bCanUsePrtSc = true;
                                            return;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                bWrongPathOrAlreadyExists = true;
                                continue;
                            }
                        }
                    }
                    else
                    {
                        m_bCanUsePrtSc = true;
                        return;
                    }

                    // Runs on every publish until the versions match, because wrongVersion is
                    // static and is set false only on a match.
                    if (wrongVersion)
                    {

                        String asmVersion = getVersionOfModule("DWFWriterfor3D.exe").Trim();
                        String dllVersion = getVersionOfModule("opengl32.dll").Trim();

                        char[] charPoint = { '.' };

                        char[] charComma = { ',' };

                        String[] strAsm = asmVersion.Split(charPoint);
                        String[] strDll = dllVersion.Split(charComma);

                        if (strAsm.Length == strDll.Length)
                        {
                            wrongVersion = false;

                            for (int i = 0; i < strAsm.Length; i++)
                            {
                                if (strAsm[i].Trim() != strDll[i].Trim())
                                {
                                    wrongVersion = true;
                                    break;
                                }
                            }
                        }

                        if (wrongVersion)
                        {
                            // Error output pattern used again below: unlock, clear, paste the icon
                            // through the clipboard, append the resource text, bold characters 1
                            // to 7, lock again.
                            m_infoBox.ReadOnly = false;
                            m_infoBox.Clear();
                            Clipboard.SetDataObject(iErrorIcon);
                            m_infoBox.Paste();
                            Clipboard.SetDataObject(" ");
                            m_infoBox.AppendText(m_resourceManager.GetString("IDS_INCORRECT_MODULE_VERSION"));
                            m_infoBox.Select(1, 7);
                            m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                            m_infoBox.ReadOnly = true;

                            m_bCanUsePrtSc = true;

                            return;
                        }
                    }

                    //Determine the Process Number.
                    if (!wrongVersion)
                    {
                        // SelectedValue is the process ID bound from ProcessItem. The
                        // placeholder's -1 shows the selection help instead.
                        int iProcessId = (int)m_processSelectComboBox.SelectedValue;
                        Process processHandle = null;
                        if (iProcessId == DEFAULT_LISTBOX_ENTRY_VAL) //if select the first item (the help message)
                        {
                            //show the status page of the noting app selected.
                            ShowHowToSelectApplicationfromDropdownList();
                            m_bCanUsePrtSc = true;
                            return;
                        }
                        try
                        {
                            // get the application process
                            processHandle = Process.GetProcessById(iProcessId);
                        }
                        catch
                        {
                            m_infoBox.ReadOnly = false;
                            m_infoBox.Clear();
                            Clipboard.SetDataObject(iErrorIcon);
                            m_infoBox.Paste();
                            Clipboard.SetDataObject(" ");
                            m_infoBox.AppendText(m_resourceManager.GetString("IDS_APPLICATION_HAS_EXITED"));
                            m_infoBox.Select(1, 7);
                            m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                            m_infoBox.ReadOnly = true;

                            m_bCanUsePrtSc = true;
                            return;
                        }

                        // A changed main window title is reported as the application having
                        // exited, the same as a missing process.
                        if (processHandle.MainWindowTitle != m_processSelectComboBox.Text)
                        {
                            m_infoBox.ReadOnly = false;
                            m_infoBox.Clear();
                            Clipboard.SetDataObject(iErrorIcon);
                            m_infoBox.Paste();
                            Clipboard.SetDataObject(" ");
                            m_infoBox.AppendText(m_resourceManager.GetString("IDS_APPLICATION_HAS_EXITED"));
                            m_infoBox.Select(1, 7);
                            m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                            m_infoBox.ReadOnly = true;

                            m_bCanUsePrtSc = true;
                            return;
                        }

                        // At least one of Edges or Faces must be checked. Other options on their
                        // own are refused.
                        if (!m_edges.Checked && !m_faces.Checked)
                        {
                            m_infoBox.ReadOnly = false;
                            m_infoBox.Clear();
                            Clipboard.SetDataObject(iErrorIcon);
                            m_infoBox.Paste();
                            Clipboard.SetDataObject(" ");
                            m_infoBox.AppendText(m_resourceManager.GetString("IDS_NOTHING_TO_CATCH"));
                            m_infoBox.Select(1, 7);
                            m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                            m_infoBox.ReadOnly = true;

                            m_bCanUsePrtSc = true;
                            return;
                        }

                        // A -1 from the last selection check means opengl32.dll was not seen. The
                        // user may confirm anyway, which sets 1, so the question is not repeated
                        // until the selection changes.
                        if (-1 == m_iCanStart)
                        {
                            //if the selected process is invalid as an opengl application,then need to give a note
                            messageForm = new Form3(m_resourceManager.GetString("IDS_INVALID_OPENGL_APPLICATION"));

                            messageForm.ShowDialog(this);

                            if (true == messageForm.bYes)
                                m_iCanStart = 1;
                            else
                            {
                                m_processSelectComboBox.SelectedValue = DEFAULT_LISTBOX_ENTRY_VAL;
                                this.m_processSelectComboBox.Focus();

                                m_bCanUsePrtSc = true;

                                return;
                            }
                        }

                        // These stay disabled until the finish message arrives. The write failure
                        // path below re-enables them at once.
                        tabControl1.Enabled = false;
                        m_processSelectComboBox.Enabled = false;
                        m_filePathTextBox.Enabled = false;
                        m_browseFolderButton.Enabled = false;
                        m_publishButton.Enabled = false;
                        m_refreshButton.Enabled = false;

                        m_infoBox.Text = String.Empty;

                        if (WriteAllGainedInfo(processHandle) == "Failed")
                        {

                            tabControl1.Enabled = true;
                            m_processSelectComboBox.Enabled = true;
                            m_filePathTextBox.Enabled = true;
                            m_browseFolderButton.Enabled = true;
                            m_publishButton.Enabled = true;
                            m_refreshButton.Enabled = true;

                            // Resets the selection so that a new choice is checked again.
                            m_processSelectComboBox.SelectedValue = DEFAULT_LISTBOX_ENTRY_VAL;
                            this.m_processSelectComboBox.Focus();
                            m_bCanUsePrtSc = true;
                            return;

                        }
                        m_infoBox.Text = m_resourceManager.GetString("IDS_DWF_WAITING");
                        // Makes the target's main window and its children repaint immediately,
                        // once the job file is in place.
                        RedrawWindow(processHandle.MainWindowHandle, System.IntPtr.Zero, System.IntPtr.Zero, RDW_UPDATENOW | RDW_INVALIDATE | RDW_ALLCHILDREN);
                    }
                    // Leaves the retry loop after one complete pass.
                    break;
                }
            }
            catch
            {
                // Any exception ends the publish silently with the hotkey re-armed.
                m_bCanUsePrtSc = true;
            }
        }

        // Open the dialog to save the file, and convert it to the path to be shown in the surface.
        private void m_browseFolderButton_Click(object sender, System.EventArgs e)
        {
            // Tag is set before Text, so TextChanged, fired by the Text assignment, starts from
            // the chosen path and sees the flags PathToShow has just set.
            string strChosenFilePath = String.Empty;
            m_bAllowToSave = SaveAs(ref strChosenFilePath);
            if (m_bAllowToSave)
            {
                m_filePathTextBox.Tag = strChosenFilePath;
                m_filePathTextBox.Text = PathToShow(m_filePathTextBox.Width, m_filePathTextBox.Tag.ToString());
            }

            // Brings this form back to the front after the modal dialog.
            Activate();
        }


        /// <summary>
        /// Only the first focus rebuilds the list and shows the selection help if the placeholder
        /// is still chosen. m_bFirstTime then stays false.
        /// </summary>
        private void m_processSelectComboBox_Enter(object sender, System.EventArgs e)
        {
            //Only the first time
            if (m_bFirstTime)
            {
                //Populate combobox list
                RefreshProcessList(DEFAULT_LISTBOX_ENTRY_VAL);
                if ((int)m_processSelectComboBox.SelectedValue == DEFAULT_LISTBOX_ENTRY_VAL)
                {
                    ShowHowToSelectApplicationfromDropdownList();
                }
                m_bFirstTime = false;
            }
        }

        /*
         * Confirm that the app in the combo box is a valid opengl app
         */
        private int confirmSelectedProcess(int iSelected)
        {

            // Returns 1 when the process has opengl32.dll loaded, -1 when it has not or its
            // modules cannot be read, and 0 when no process has the ID, as with the placeholder's
            // -1.
            Process processHandle = null;
            bool bOpenGLDllExist = false;
            String strOpenGLDllName = "opengl32.dll";
            try
            {
                processHandle = Process.GetProcessById(iSelected);
            }
            catch
            {
                return 0;
            }

            if (processHandle != null)
            {
                ProcessModuleCollection theModules;
                try
                {
                    theModules = processHandle.Modules;
                }
                catch
                {
                    // The modules of an elevated or 64-bit process cannot be read, so it is not
                    // confirmed as an OpenGL application.
                    return -1;
                }

                for (int i = 0; i < theModules.Count; i++)
                {
                    ProcessModule TheModule = theModules[i];
                    String strModuleName = TheModule.ModuleName;
                    // Module names are lowercased first, so "OPENGL32.DLL" matches too. The loop
                    // carries on after a match without changing the result.
                    if (strModuleName.ToLower() == strOpenGLDllName)
                    {
                        bOpenGLDllExist = true;
                    }
                }

                if (bOpenGLDllExist)
                {
                    return 1;
                }
                else
                {
                    return -1;
                }

            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Activate brings this form forward. The check below runs only once a refresh has
        /// finished, and stores its result in m_iCanStart for the publish handler.
        /// </summary>
        private void m_processSelectComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            Activate();
            //As the refresh is based on this event.
            //To avoid repeat checking,we have to ignore this event during the refreshing process
            if (false == m_bNowRefresh)
            {
                m_iCanStart = confirmSelectedProcess((int)m_processSelectComboBox.SelectedValue);

                // 0 covers both the placeholder and a process that has exited.
                if ((int)m_processSelectComboBox.SelectedValue == DEFAULT_LISTBOX_ENTRY_VAL || m_iCanStart == 0)
                {
                  ShowHowToSelectApplicationfromDropdownList();
                }

                if (1 == m_iCanStart)
                {
                    // Offsets 41 and 83 bold parts of the loaded resource text, so they must
                    // change whenever its wording does.
                    m_infoBox.Text = m_resourceManager.GetString("IDS_DWF_NOTSTARTED");
                    m_infoBox.Select(41, 11);
                    m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                    m_infoBox.Select(83, 2);
                    m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                }
                else if(-1 == m_iCanStart)
                {
                    // For -1 the box shows a warning icon and text. The icon is character 0, so
                    // Select(1, 8) bolds the first 8 characters of the text.
                    m_infoBox.ReadOnly = false;
                    m_infoBox.Clear();
                    Clipboard.SetDataObject(iWarningIcon);
                    m_infoBox.Paste();
                    Clipboard.SetDataObject(" ");
                    m_infoBox.AppendText(m_resourceManager.GetString("IDS_INVALID_OPENGL_TEXT"));
                    m_infoBox.Select(1, 8);
                    m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                    m_infoBox.ReadOnly = true;
                }
            }
        }

        private void m_exitButton_Click(object sender, System.EventArgs e)
        {
            // Closing the main form disposes it, which unregisters the hotkey in Dispose.
            this.Close();
        }

        private void m_helpButton_Click(object sender, System.EventArgs e)
        {
            try
            {
                // A missing key leaves DMO null and GetValue throws; the catch then opens nothing.
                // The stored folder is joined to the file name with no separator added.
                RegistryKey DMO = Registry.LocalMachine.OpenSubKey(REG_KEY_LOCATION);
                object objInstall = DMO.GetValue(REG_VALUE_INSTALL);

                if (objInstall != null)
                {
                    String strFileName = objInstall + HELP_FILENAME;
                    Process.Start(strFileName);
                }
            }
            catch
            {

            }

        }

        /*
         * This function changes the way to show the path, and shows how long the path can be to a certain degree.
         */
        private void OpenGLInterceptorForm_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // Measures with the path text box's font, so every width taken this way, combo box
            // entries included, is in that font.
            SizeF stringSize = e.Graphics.MeasureString(m_stringToMeasure, m_filePathTextBox.Font);
            m_fPixelWidthOfString = stringSize.Width;
        }

        private void ShowHowToSelectApplicationfromDropdownList()
        {
            // Offsets 34 and 281 bold fixed ranges of the resource text and must follow its
            // wording.
            m_infoBox.Text = m_resourceManager.GetString("IDS_NO_APPLICATION_SELECTED");
            m_infoBox.Select(34, 36);
            m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_infoBox.Select(281, 4);
            m_infoBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
        }

        #region Desription's content of shown in Option page.
        /// <summary>
        /// Clear resets the box. SelectionFont set before AppendText styles the text appended next,
        /// which gives a bold label followed by a regular explanation.
        /// </summary>
        private void ShowDescriptionOfEdges()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Edges: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("Captures edges of all solids");
        }

        private void ShowDescriptionOfFaces()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Faces: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("Captures faces of all solids");
        }

        private void ShowDescriptionOfAssemblyStructure()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Assembly Structure: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("DWF Writer 3D will attempt to display each object as part of its assembly.");
        }

        private void ShowDescriptionOfTextures()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Textures: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("A limited number of textures (materials) can be captured.");
        }

        private void ShowDescriptionOfColors()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Colors: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("You can capture either the textures or the colors of a model.");
        }

        private void ShowDescriptionOfTransparency()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Transparency: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("Captures level of transparency and opacity");
        }

        private void ShowDescriptionOfDefaultView()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("DWF Writer view: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("DWF Writer for 3D will choose the view in which the DWF will open. Deactivating this feature will let DWF Viewer or DWF Composer choose the opening view.");
        }

        private void ShowDescriptionOfLighting()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Lighting: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("Lighting may look different than original, especially if there are multiple light sources.");
        }

        private void ShowDescriptionOfMultiCapture()
        {
            m_DescriptionRichTextBox.Clear();
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
            m_DescriptionRichTextBox.AppendText("Multi-capture: ");
            m_DescriptionRichTextBox.SelectionFont = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Regular);
            m_DescriptionRichTextBox.AppendText("Some applications render various aspects of a model over several passes. Multi-capture captures all passes.");
        }

        /// <summary>
        /// Each check box shows its description when toggled and, through the hover handlers, when
        /// the mouse rests on it.
        /// </summary>
        private void m_edges_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfEdges();
        }

        private void m_faces_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfFaces();
        }

        private void m_structure_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfAssemblyStructure();
        }

        private void m_textures_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfTextures();
        }

        private void m_colors_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfColors();
        }

        private void m_transparency_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfTransparency();
        }

        private void m_defaultView_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfDefaultView();
        }

        private void m_lighting_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfLighting();
        }

        private void m_multicapture_CheckedChanged(object sender, System.EventArgs e)
        {
            ShowDescriptionOfMultiCapture();
        }
        #endregion

        /// <summary>
        /// Rebuilds the list with the placeholder selected and returns focus to the combo box.
        /// </summary>
        private void m_refreshButton_Click(object sender, System.EventArgs e)
        {
            RefreshProcessList(DEFAULT_LISTBOX_ENTRY_VAL);
            this.m_processSelectComboBox.Focus();
        }

        #region Shortcuts


        #region ProcessComboBox

        /// <summary>
        /// The five shared shortcuts come first and return. Other keys then get combo box handling.
        /// </summary>
        private void m_processSelectComboBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {

            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }

            //Accelerator keys for process combobox.  Should be case insensitive.
            //Right and left arrow keys should have their normal behavior.
            //Pressing certain keys should cause specific entries to be highlighted in the drop-down list.

            if (e.KeyCode == Keys.Down)
            {
                // Down opens the list instead of stepping the selection.
                m_processSelectComboBox.DroppedDown = true;
            }
            else if (e.KeyCode == Keys.Enter)
            {
                return;
            }
            else if (e.Control)
            {
                return;
            }
            else if (e.KeyCode == Keys.Left)
            {
                return;
            }
            else if (e.KeyCode == Keys.Right)
            {
                return;
            }
            else
            {
                // Any other key, letters included, first empties the text, so typing does not
                // append to the shown title.
                m_processSelectComboBox.Text = String.Empty;
            }

        }
        #endregion
        #region Common Shortcuts

        /*
         * Ctrl+B: Ctrl+B – the shortcut for Browse button
         * F1: the shortcut for Help button
         * F5: the shortcut for Refresh button.
         * Ctrl+X: Ctrl+X – the shortcut for Exit.
         * Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
         */
        private void m_refreshButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                // The same five shortcuts are wired to every focusable control, so they work
                // wherever focus is. Ctrl+X closes the form directly rather than clicking Exit.
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                // In this copy, F5 clicks this same refresh button.
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }

        }

        /// <summary>
        /// Browse button copy. Ctrl+B clicks this button itself, opening the save dialog.
        /// </summary>
        private void m_browseFolderButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Tab control copy. It is reached only while the tab strip has focus, since the check
        /// boxes on the pages have their own copies.
        /// </summary>
        private void tabControl1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Edges copy. Ctrl+Enter clicks publish, which refuses the job if this box and Faces are
        /// both unchecked.
        /// </summary>
        private void m_edges_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Faces copy of the shared shortcuts.
        /// </summary>
        private void m_faces_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Assembly structure copy of the shared shortcuts.
        /// </summary>
        private void m_structure_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Textures copy. F5 rebuilds the process list and moves focus to the combo box.
        /// </summary>
        private void m_textures_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Colors copy. F1 opens the help file found through the registry, if there is one.
        /// </summary>
        private void m_colors_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Transparency copy. Ctrl+B opens the save dialog through the browse button.
        /// </summary>
        private void m_transparency_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Default view check box copy of the shared shortcuts.
        /// </summary>
        private void m_defaultView_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Lighting copy. Ctrl+X closes the form, and Dispose then unregisters the hotkey.
        /// </summary>
        private void m_lighting_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if(e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Multi-capture copy of the shared shortcuts.
        /// </summary>
        private void m_multicapture_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Display check box copy. The box's state is read only when the finish message arrives.
        /// </summary>
        private void m_displayCheckBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Help button copy. F1 clicks this button itself.
        /// </summary>
        private void m_helpButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Publish button copy. Ctrl+Enter clicks this button itself.
        /// </summary>
        private void m_publishButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Exit button copy. Ctrl+X closes the form the same way a click on Exit does.
        /// </summary>
        private void m_exitButton_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }

        /// <summary>
        /// Path text box copy. Ctrl+X here closes the form even though the box has text focus.
        /// </summary>
        private void m_filePathTextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            //Ctrl+B: Ctrl+B – the shortcut for Browse button
            if (e.Control && (e.KeyCode == Keys.B))
            {
                m_browseFolderButton.PerformClick();
                return;
            }

            //F1: the shortcut for Help button
            if (e.KeyCode == Keys.F1)
            {
                m_helpButton.PerformClick();
                return;
            }

            //F5: the shortcut for Refresh button.
            if (e.KeyCode == Keys.F5)
            {
                m_refreshButton.PerformClick();
                return;
            }

            //Ctrl+X: Ctrl+X – the shortcut for Exit.
            if (e.Control && (e.KeyCode == Keys.X))
            {
                this.Close();
                return;
            }

            //Ctrl+Enter: Ctrl+Enter – the shortcut for OK button.
            if (e.Control && (e.KeyCode == Keys.Enter))
            {
                m_publishButton.PerformClick();
                return;
            }
        }
        #endregion
        #endregion
        #region Mouse Hovers
        /// <summary>
        /// Hovering shows the same description as toggling, so the Options page explains a box
        /// without changing its state.
        /// </summary>
        private void m_edges_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfEdges();
        }

        private void m_faces_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfFaces();
        }

        private void m_structure_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfAssemblyStructure();
        }

        private void m_textures_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfTextures();
        }

        private void m_defaultView_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfDefaultView();
        }

        private void m_colors_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfColors();
        }

        private void m_transparency_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfTransparency();
        }

        private void m_lighting_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfLighting();
        }

        private void m_multicapture_MouseHover(object sender, System.EventArgs e)
        {
            ShowDescriptionOfMultiCapture();
        }

        #endregion

        /// <summary>
        /// After the user commits a choice, focus moves on to the browse button, the next step of
        /// the form.
        /// </summary>
        private void m_processSelectComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            m_browseFolderButton.Focus();
        }

        private void m_refreshButton_MouseHover(object sender, System.EventArgs e)
        {
            // The tooltip is switched off while its delays change, then back on with the resource
            // text. It appears after 1 ms and stays up for at most 20000 ms.
            toolTip1.Active = false;
            toolTip1.AutoPopDelay = 20000;
            toolTip1.InitialDelay = 1;
            toolTip1.ReshowDelay = 10;
            toolTip1.ShowAlways = true;
            String toolTipText = m_resourceManager.GetString("IDS_PROCESS_LIST_REFRESH");
            toolTip1.SetToolTip(this.m_refreshButton, toolTipText);
            toolTip1.Active = true;
        }
    }
}

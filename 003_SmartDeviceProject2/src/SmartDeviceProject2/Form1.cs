/*
 * Implements a single-window plain text editor. Menu clicks and the text box's KeyDown handler
 * lead to handlers that edit the text box by rebuilding its whole string, keep their own cut and
 * copy buffers, and search through companion Find and Replace dialogs. Other handlers load and
 * save files in a detected or chosen encoding, and print through native print dialog and GDI
 * calls. The handlers share form-level state: dirty decides whether new, exit and close ask to
 * save; fname and DocCode decide where and how a save writes; PrevSearchLocation, ReplaceLocation
 * and MachEng carry search position and case matching from one click to the next. Each dialog is
 * replaced by a new instance when it closes, so LoadEvent must run after every replacement to
 * rewire its buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Printing;
using Microsoft.Win32;
///////////// Printer ////////////////////////////////////

using CEPrinter;
///////////// Printer ////////////////////////////////////
namespace SmartDeviceProject2
{
    public class Form1 : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem mfile;
        private System.Windows.Forms.MenuItem mnew;
        private System.Windows.Forms.MenuItem mopen;
        private System.Windows.Forms.MenuItem msave;
        private System.Windows.Forms.MenuItem msaveas;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem mprint;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem mexit;
        private System.Windows.Forms.MenuItem medit;
        private System.Windows.Forms.MenuItem mcopy;
        private System.Windows.Forms.MenuItem mpaste;
        private System.Windows.Forms.MenuItem mformat;
        private System.Windows.Forms.MenuItem mfont;
        private System.Windows.Forms.MenuItem mhelp;
        private System.Windows.Forms.MenuItem mabout;
        private System.Windows.Forms.TextBox txt;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.MenuItem mdelete;
        private System.Windows.Forms.MenuItem mfind;
        private System.Windows.Forms.MenuItem mreplace;
        private System.Windows.Forms.MenuItem mselectall;
        private System.Windows.Forms.MenuItem mtime;
        private System.Windows.Forms.MenuItem ww;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem mrestore;
        private System.Windows.Forms.MenuItem menuItem6;
        private System.Windows.Forms.MenuItem mcut;

        /// <summary>
        /// Filled by PrintDlg in mprint_Click. Its hdc is the printer device context that
        /// SetLOGFONT and the print layout query, so SetLOGFONT only has a context to read after a
        /// successful PrintDlg.
        /// </summary>
        private PrintAPI.PRINTDLG PagePrint;
        /// <summary>
        /// Public handle on the editor text box, set in the constructor and again by every
        /// LoadEvent call.
        /// </summary>
        public TextBox GetTxt;
        /// <summary>
        /// True once the text may differ from the saved file. Any key press sets it, as do cut,
        /// paste, delete, replace, the time stamp and a font change. A completed save, an open, or
        /// No in checkdirty clears it. checkdirty and Form1_Closing read it to decide whether to
        /// prompt or to cancel closing.
        /// </summary>
        private bool dirty;
        /// <summary>
        /// Resume point shared by DownSearch and UpSearch. After a downward match it holds the
        /// index just past the match, and after an upward match the index just before it. Zero
        /// means start from the caret.
        /// </summary>
        private int PrevSearchLocation;
        /// <summary>
        /// Index, in the current text, of the match the next Replace click will overwrite, found
        /// ahead by the previous click. -1 means search from the caret first.
        /// </summary>
        private int ReplaceLocation = -1;
        /// <summary>
        /// Case-matching switch read by Compare. Each search and replace handler reloads it from
        /// its dialog before searching.
        /// </summary>
        private bool MachEng;
        private bool ReplaceDo;
        /// <summary>
        /// Encoding used by savedata. It stays null until a file is opened, which sets the detected
        /// encoding, or until a save dialog picks a default. Once set, it carries over to later
        /// saves, Save As included.
        /// </summary>
        private Encoding DocCode;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the four menus and wires each item to its handler. The text box fills the form
        /// with word wrap off, matching the unchecked Word Wrap item. The save dialog has
        /// AddExtension off because savedata and msaveas_Click append the extension from the chosen
        /// filter themselves.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mfile = new System.Windows.Forms.MenuItem();
            this.mnew = new System.Windows.Forms.MenuItem();
            this.mopen = new System.Windows.Forms.MenuItem();
            this.msave = new System.Windows.Forms.MenuItem();
            this.msaveas = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mprint = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mexit = new System.Windows.Forms.MenuItem();
            this.medit = new System.Windows.Forms.MenuItem();
            this.mrestore = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.mcut = new System.Windows.Forms.MenuItem();
            this.mcopy = new System.Windows.Forms.MenuItem();
            this.mdelete = new System.Windows.Forms.MenuItem();
            this.mpaste = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mfind = new System.Windows.Forms.MenuItem();
            this.mreplace = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.mselectall = new System.Windows.Forms.MenuItem();
            this.mtime = new System.Windows.Forms.MenuItem();
            this.mformat = new System.Windows.Forms.MenuItem();
            this.ww = new System.Windows.Forms.MenuItem();
            this.mfont = new System.Windows.Forms.MenuItem();
            this.mhelp = new System.Windows.Forms.MenuItem();
            this.mabout = new System.Windows.Forms.MenuItem();
            this.txt = new System.Windows.Forms.TextBox();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.Add(this.mfile);
            this.mainMenu1.MenuItems.Add(this.medit);
            this.mainMenu1.MenuItems.Add(this.mformat);
            this.mainMenu1.MenuItems.Add(this.mhelp);
            // 
            // mfile
            // 
            this.mfile.MenuItems.Add(this.mnew);
            this.mfile.MenuItems.Add(this.mopen);
            this.mfile.MenuItems.Add(this.msave);
            this.mfile.MenuItems.Add(this.msaveas);
            this.mfile.MenuItems.Add(this.menuItem1);
            this.mfile.MenuItems.Add(this.mprint);
            this.mfile.MenuItems.Add(this.menuItem2);
            this.mfile.MenuItems.Add(this.mexit);
            this.mfile.Text = "File";
            // 
            // mnew
            // 
            this.mnew.Text = "&New          Ctrl+N";
            this.mnew.Click += new System.EventHandler(this.mnew_Click);
            // 
            // mopen
            // 
            this.mopen.Text = "&Open         Ctrl+O";
            this.mopen.Click += new System.EventHandler(this.mopen_Click);
            // 
            // msave
            // 
            this.msave.Text = "&Save         Ctrl+S";
            this.msave.Click += new System.EventHandler(this.msave_Click);
            // 
            // msaveas
            // 
            this.msaveas.Text = "Save&As...";
            this.msaveas.Click += new System.EventHandler(this.msaveas_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Text = "-";
            // 
            // mprint
            // 
            this.mprint.Text = "&Print";
            this.mprint.Click += new System.EventHandler(this.mprint_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Text = "-";
            // 
            // mexit
            // 
            this.mexit.Text = "E&xit";
            this.mexit.Click += new System.EventHandler(this.mexit_Click);
            // 
            // medit
            // 
            this.medit.MenuItems.Add(this.mrestore);
            this.medit.MenuItems.Add(this.menuItem6);
            this.medit.MenuItems.Add(this.mcut);
            this.medit.MenuItems.Add(this.mcopy);
            this.medit.MenuItems.Add(this.mdelete);
            this.medit.MenuItems.Add(this.mpaste);
            this.medit.MenuItems.Add(this.menuItem3);
            this.medit.MenuItems.Add(this.mfind);
            this.medit.MenuItems.Add(this.mreplace);
            this.medit.MenuItems.Add(this.menuItem4);
            this.medit.MenuItems.Add(this.mselectall);
            this.medit.MenuItems.Add(this.mtime);
            this.medit.Text = "Edit";
            // 
            // mrestore
            // 
            this.mrestore.Text = "Restore    Ctrl+Z";
            this.mrestore.Click += new System.EventHandler(this.mrestore_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Text = "-";
            // 
            // mcut
            // 
            this.mcut.Text = "Cut           Ctrl+X";
            this.mcut.Click += new System.EventHandler(this.mcut_Click);
            // 
            // mcopy
            // 
            this.mcopy.Text = "Copy        Ctrl+C";
            this.mcopy.Click += new System.EventHandler(this.mcopy_Click);
            // 
            // mdelete
            // 
            this.mdelete.Text = "Delete        Del";
            this.mdelete.Click += new System.EventHandler(this.mdelete_Click);
            // 
            // mpaste
            // 
            this.mpaste.Text = "Paste       Ctrl+V";
            this.mpaste.Click += new System.EventHandler(this.mpaste_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Text = "-";
            // 
            // mfind
            // 
            this.mfind.Text = "Find          Ctrl+F";
            this.mfind.Click += new System.EventHandler(this.mfind_Click);
            // 
            // mreplace
            // 
            this.mreplace.Text = "Replace     Ctrl+H";
            this.mreplace.Click += new System.EventHandler(this.mreplace_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Text = "-";
            // 
            // mselectall
            // 
            this.mselectall.Text = "Select all   Ctrl+A";
            this.mselectall.Click += new System.EventHandler(this.mselectall_Click);
            // 
            // mtime
            // 
            this.mtime.Text = "Time/Data    F5";
            this.mtime.Click += new System.EventHandler(this.mtime_Click);
            // 
            // mformat
            // 
            this.mformat.MenuItems.Add(this.ww);
            this.mformat.MenuItems.Add(this.mfont);
            this.mformat.Text = "Format";
            // 
            // ww
            // 
            this.ww.Text = "Word Wrap";
            this.ww.Click += new System.EventHandler(this.ww_Click);
            // 
            // mfont
            // 
            this.mfont.Text = "Font...";
            this.mfont.Click += new System.EventHandler(this.mfont_Click);
            // 
            // mhelp
            // 
            this.mhelp.MenuItems.Add(this.mabout);
            this.mhelp.Text = "Help";
            // 
            // mabout
            // 
            this.mabout.Text = "About";
            this.mabout.Click += new System.EventHandler(this.mabout_Click);
            // 
            // txt
            // 
            this.txt.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt.Location = new System.Drawing.Point(0, 0);
            this.txt.Multiline = true;
            this.txt.Name = "txt";
            this.txt.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txt.Size = new System.Drawing.Size(638, 455);
            this.txt.TabIndex = 0;
            this.txt.WordWrap = false;
            this.txt.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_KeyDown);
            // 
            // sfd
            // 
            this.sfd.FileName = "doc1";
            this.sfd.AddExtension = false;
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(638, 455);
            this.Controls.Add(this.txt);
            this.Menu = this.mainMenu1;
            this.Name = "Form1";
            this.Text = "INotepad";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// One instance of each dialog lives here, and each is shown without blocking. Its Closed
        /// handler swaps in a new instance and calls LoadEvent, because handlers attached to the
        /// old instance do not carry over to the new one.
        /// </summary>
        FindForm Find = new FindForm();
        ReplaceForm ReplaceF = new ReplaceForm();
        TextFont FontF = new TextFont();
        About about = new About();

        /// <summary>
        /// Empty means the document has no file yet, which makes savedata ask for one.
        /// </summary>
        string fname = "";
        /// <summary>
        /// Single-level undo snapshot: cut, delete and paste store the whole text here before
        /// changing it, and Restore puts it back. Until one of these runs the snapshot is empty, so
        /// Restore then clears the editor.
        /// </summary>
        string SourceString = "";
        /// <summary>
        /// Private cut buffer, separate from the system clipboard. mpaste_Click uses it only while
        /// CopyString is empty, and empties it on every paste.
        /// </summary>
        string CutString = "";
        /// <summary>
        /// Private copy buffer, filled by Copy and Ctrl+C and emptied by Cut. It survives pastes,
        /// so one copy can be pasted many times.
        /// </summary>
        string CopyString = "";
        /// <summary>
        /// InitializeComponent creates the controls first. The dialog fields already exist from
        /// their initializers, so LoadEvent can wire them here.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            LoadEvent();                
            GetTxt = txt;
        }
        /// <summary>
        /// Hooks this form's handlers to the buttons of the current dialog instances, once each. It
        /// must run again whenever one of those fields is replaced.
        /// </summary>
        public void LoadEvent()
        {
            // Each handler is removed before it is added. Every Close handler calls LoadEvent for
            // all four dialogs, so without the removal the dialogs that were not replaced would
            // gain a second copy of each handler and run it twice per click.
            Find.Findbtn.Click -= new EventHandler(Search);
            Find.Findbtn.Click += new EventHandler(Search);
            Find.Closed -= new EventHandler(CloseFind);
            Find.Closed += new EventHandler(CloseFind);
            
            ReplaceF.Findbtn.Click -= new EventHandler(ReplaceSearch);
            ReplaceF.Findbtn.Click += new EventHandler(ReplaceSearch);
            ReplaceF.ReplaceAllbtn.Click -= new EventHandler(ReplaceAll);
            ReplaceF.ReplaceAllbtn.Click += new EventHandler(ReplaceAll);
            ReplaceF.Replacebtn.Click -= new EventHandler(Relpace);
            ReplaceF.Replacebtn.Click += new EventHandler(Relpace);
            ReplaceF.Closed -= new EventHandler(CloseReplace);
            ReplaceF.Closed += new EventHandler(CloseReplace);
            
            FontF.OKbtn.Click -= new EventHandler(SetFont);
            FontF.OKbtn.Click += new EventHandler(SetFont);
            FontF.Closed -= new EventHandler(CloseFont);
            FontF.Closed += new EventHandler(CloseFont);

            about.Closed -= new EventHandler(CloseAbort);
            about.Closed += new EventHandler(CloseAbort);            
            GetTxt = txt;
        }
 
        /// <summary>
        /// Goes through checkdirty, which may save, keep the text, or clear the editor and the file
        /// name.
        /// </summary>
        private void mnew_Click(object sender, EventArgs e)
        {
            checkdirty();
        }
        /// <summary>
        /// Writes txt to fname in DocCode. With no file name yet, the save dialog runs first and
        /// the chosen filter's extension is appended. "notes" with filter 1 becomes "notes.txt",
        /// with filter 2 "notes.ini", and with filter 3 it stays as typed. An encoding taken from
        /// an opened file is kept. Otherwise .ini files get UTF-8 and the rest get UTF-16
        /// (Encoding.Unicode). A write clears dirty; a cancelled dialog leaves it as it was.
        /// </summary>
        private void savedata()
        {
            DialogResult dr;
            if (fname == "")
            {
                sfd.Filter = "Text files (*.txt)|*.txt|ini files (*.ini)|*.ini|All files (*.*)|*.*";
                dr = sfd.ShowDialog();
                // Cancel returns before the name is taken or anything is written.
                if (dr == DialogResult.Cancel)
                {
                    return;
                }
                switch (sfd.FilterIndex)
                {
                    case 1: fname = sfd.FileName + ".txt";
                        if (DocCode == null)
                        {
                            DocCode = Encoding.Unicode;
                        }
                        break;
                    case 2: fname = sfd.FileName + ".ini";
                        if (DocCode == null)
                        {
                            DocCode = Encoding.UTF8;
                        }
                        break;
                    case 3 : fname = sfd.FileName;
                        if (DocCode == null)
                        {
                            DocCode = Encoding.Unicode;
                        }
                        break;
                }
            }
            // WriteLine adds a line terminator after the text, and a later open reads it back.
            // Each open-and-save cycle therefore grows the text by one line break: "abc" is
            // written as "abc" followed by a newline.
            if (DocCode == null)
            {
                StreamWriter writer = new StreamWriter(fname, false, Encoding.Unicode);
                writer.WriteLine(txt.Text);
                writer.Flush();
                writer.Close();
                dirty = false;
            }
            else 
            {
                StreamWriter writer = new StreamWriter(fname, false, DocCode);
                writer.WriteLine(txt.Text);
                writer.Flush();
                writer.Close();
                dirty = false;
            }            
        }
        /// <summary>
        /// Opens the file with byte-order-mark detection on and reads it to the end, since
        /// CurrentEncoding reports the detected encoding only after a read. A file without a mark
        /// reports the reader's default, UTF-8. Errors in opening or reading propagate to the
        /// caller, and mopen_Click catches them.
        /// </summary>
        public Encoding DetermineFileType(string aFileName)
        {
            Encoding _Returner;
            StreamReader sr = new StreamReader(aFileName, true);
            //we have to read before CurrentEncoding info is available:
            sr.ReadToEnd();
            _Returner = sr.CurrentEncoding;
            sr.Close();
            return _Returner;
        }
        /// <summary>
        /// Clears the editor for a new document, asking first when there are unsaved edits. Yes
        /// saves and then clears, No clears without saving, and Cancel (or cancelling the save)
        /// leaves the text, the name and the flag as they are. With no edits it clears at once.
        /// </summary>
        private void checkdirty()
        {
            if (dirty)
            {
                DialogResult result = MessageBox.Show("Do You wish to save this Document",
                    "Save", MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                if (result == DialogResult.Yes)
                {
                    savedata();
                    // A cancelled save dialog leaves dirty set, and then the text stays.
                    if (dirty)
                    {
                        return;
                    }
                    txt.Text = "";
                    fname = "";
                }
                // Cancel matches neither branch, so the text, the name and the dirty flag are left
                // as they are.
                if (result == DialogResult.No)
                {
                    txt.Text = "";
                    fname = "";
                    dirty = false;
                    return;
                }
            }
            else
            {
                txt.Text = "";
                fname = "";
            }

        }
        /// <summary>
        /// The encoding is detected first and then used to read, so the loaded text and later saves
        /// keep it. A cancelled dialog loads nothing, even when the last file's name is still in
        /// it. Any exception is reported as the file being open in other software.
        /// </summary>
        private void mopen_Click(object sender, EventArgs e)
        {
            try
            {
                ofd.Filter = "Text files (*.txt)|*.txt|ini files (*.ini)|*.ini|All files (*.*)|*.*";
                DialogResult dr = ofd.ShowDialog();
                if (dr == DialogResult.OK && File.Exists(ofd.FileName))
                {
                    fname = ofd.FileName;
                    DocCode = DetermineFileType(ofd.FileName);
                    StreamReader reader = new StreamReader(fname, DocCode);
                    txt.Text = reader.ReadToEnd();
                    // Setting the text raises no key press, so dirty stays false until the next
                    // edit.
                    dirty = false;
                    reader.Close();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("The file to be other software open!!");
            }
        }

        /// <summary>
        /// Sets fname from the dialog before calling savedata, so savedata finds a name and skips
        /// its own dialog. Cancel writes nothing. The encoding defaults match those in savedata.
        /// </summary>
        private void msaveas_Click(object sender, EventArgs e)
        {
            sfd.Filter = "Text files (*.txt)|*.txt|ini files (*.ini)|*.ini|All files (*.*)|*.*";
            if (sfd.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            switch (sfd.FilterIndex)
            {
                case 1:
                    fname = sfd.FileName + ".txt";
                    if (DocCode == null)
                    {
                        DocCode = Encoding.Unicode;
                    }
                    break;
                case 2:
                    fname = sfd.FileName + ".ini";
                    if (DocCode == null)
                    {
                        DocCode = Encoding.UTF8;
                    }
                    break;
                case 3:
                    fname = sfd.FileName;
                    if (DocCode == null)
                    {
                        DocCode = Encoding.Unicode;
                    }
                    break;
            }            
            savedata();
        }

        private void msave_Click(object sender, EventArgs e)
        {
            savedata();
        }

        private void mprint_Click(object sender, EventArgs e)
        {
            try
            {
                // A fresh structure is built for each print. cbStruct must carry its marshalled
                // size before PrintDlg will use it.
                PagePrint = new PrintAPI.PRINTDLG();
                int ErrorCode = 0;
                int SizeStruct = Marshal.SizeOf(PagePrint);
                bool ReturnValue;
                PagePrint.cbStruct = (uint)SizeStruct;
                PrintAPI.GetLastError();
                ReturnValue = PrintAPI.PrintDlg(ref PagePrint);
                if (!ReturnValue)
                {
                    // The common dialog's extended error decides the message. Code 4104 is
                    // reported as no printer. Zero, which the dialog returns when the user simply
                    // cancels, shows nothing.
                    ErrorCode = (int)PrintAPI.GetLastError();
                    ErrorCode = (int)PrintAPI.CommDlgExtendedError();
                    if (ErrorCode == 4104)
                    {
                        MessageBox.Show("you have not any printer");
                    }
                    else if (ErrorCode != 0)
                    {
                        MessageBox.Show("Print error " + ErrorCode.ToString());
                    }
                    return;
                }
                PrintAPI.GetLastError();
                // The editor's font choice in FontF becomes a printer font and is selected into
                // the printer context before the document starts, so every page uses it.
                PrintAPI.LOGFONT Logfont = SetLOGFONT();
                IntPtr Font = PrintAPI.CreateFontIndirect(ref Logfont);
                PrintAPI.SelectObject(PagePrint.hdc, Font);

                PrintAPI.DOCINFOW DocInfo = new PrintAPI.DOCINFOW();
                DocInfo.cbSize = Marshal.SizeOf(DocInfo);
                DocInfo.lpszDocName = fname;
                DocInfo.lpszOutput = null;
                DocInfo.lpszDatatype = null;
                DocInfo.fwType = 0;
                PrintAPI.StartDoc(PagePrint.hdc, ref DocInfo);
                PrintAPI.RECT Page1 = new PrintAPI.RECT();
                bool StartPrint = false;
                string PrintPageData = "";
                string PageData = "";
                // Indices 88 and 90 give the printer's pixels per inch; SetLOGFONT names 88
                // LOGPIXELSX. The values read into g_TextArea_X and g_TextArea_Y bound the usable
                // page.
                int g_PPI_X_Scr = PrintAPI.GetDeviceCaps(PagePrint.hdc, 88);
                int g_PPI_Y_Scr = PrintAPI.GetDeviceCaps(PagePrint.hdc, 90);
                int LastIndex = (txt.Text.Length - 1);
                int i = 0;
                int CharNum = 0;
                int RowNum = 0;
                int Allpage = 1;
                int g_TextArea_X = PrintAPI.GetDeviceCaps(PagePrint.hdc, 8);
                int g_TextArea_Y = PrintAPI.GetDeviceCaps(PagePrint.hdc, 10);
                bool next = true;
                bool _NextPage = false;
                // These measures come from the point size, not from the font. For size 10,
                // CharWidth is 70/8 + 60/8 = 8 + 7 = 15 and Border is 7 device units. LineHeight
                // is the font height that SetLOGFONT computed.
                int CharWidth = (FontF.ReturnSize() * 7 / 8) + (FontF.ReturnSize() * 6 / 8);
                int LineHeight = Logfont.lfHeight;
                int Border = FontF.ReturnSize() * 6 / 8;
                string Pagenum = "";
                // count is the number of characters per line and CanPrintRow the number of rows
                // per page. Margins are divided by 1000 in integer arithmetic before scaling by
                // pixels per inch, so a margin of 750 counts as 0 and one of 1500 as one inch's
                // worth of pixels. For example, a width of 2400 with no margins, CharWidth 15 and
                // Border 7 gives (2400 - 7) / 15 = 159 characters.
                int count = (g_TextArea_X - Border - PagePrint.rcMargin.right / 1000 * g_PPI_X_Scr -
                    PagePrint.rcMargin.left / 1000 * g_PPI_X_Scr) / CharWidth;
                int CanPrintRow = (g_TextArea_Y - PagePrint.rcMargin.top / 1000 * g_PPI_Y_Scr -
                    PagePrint.rcMargin.bottom / 1000 * g_PPI_Y_Scr) / LineHeight;
                // One pass per page. With empty text LastIndex is -1, so the row loop never runs
                // and a single page holding only "Page 1" is printed.
                while (true)
                {
                    
                    PrintAPI.StartPage(PagePrint.hdc);
                    // Each pass prints one row. Words are gathered from the text into
                    // PrintPageData while they fit within count characters, and a newline in the
                    // text ends the row.
                    while (RowNum < CanPrintRow && LastIndex >= 0 && count > 0)
                    {
                        while (true)
                        {
                            if (next)
                            {
                                while (true)
                                {
                                    if (txt.Text[i] == '\n')
                                    {
                                        i++;

                                        _NextPage = true;
                                        break;
                                    }
                                    else if (txt.Text[i] == ' ')
                                    {
                                        PageData += txt.Text[i];
                                        i++;
                                        break;
                                    }
                                    else
                                    {
                                        PageData += txt.Text[i];
                                        i++;
                                        if (i >= LastIndex)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            if (CharNum + PageData.Length > count)
                            {
                                next = false;                            
                            }
                            else if (CharNum < count)
                            {
                                PrintPageData += PageData;
                                CharNum += PageData.Length;
                                PageData = "";
                                if (i <= LastIndex && !_NextPage)
                                {
                                    continue;
                                }
                            }
                            break;
                        }

                        StartPrint = PrintAPI.ExtTextOut(PagePrint.hdc, PagePrint.rcMargin.right / 1000 * g_PPI_X_Scr + Border,
                            PagePrint.rcMargin.top / 1000 * g_PPI_Y_Scr + RowNum * LineHeight, 0, ref Page1,
                            PrintPageData, (uint)(PrintPageData.Length), 0);
                        if (_NextPage)
                        {
                            StartPrint = PrintAPI.ExtTextOut(PagePrint.hdc, PagePrint.rcMargin.right / 1000 * g_PPI_X_Scr,
                                PagePrint.rcMargin.top / 1000 * g_PPI_Y_Scr + RowNum * LineHeight, 0, ref Page1,
                                (" "), 1, 0);
                            _NextPage = false;
                        }
                        PrintPageData = "";
                        if (next)
                        {
                            PageData = "";
                        }
                        else
                        {
                            next = true;
                        }
                        RowNum++;
                        CharNum = 0;
                        if (!StartPrint)
                        {
                            PrintAPI.GetLastError();
                        }
                        // Text rows stop two short of CanPrintRow, leaving the last row for the
                        // page number. With CanPrintRow 60, rows 0 to 57 hold text and the number
                        // goes on row 59.
                        if (RowNum >= CanPrintRow - 2 || i > LastIndex)
                        {
                            break;
                        }
                    }                    
                    Pagenum = "Page " + Allpage.ToString();
                    // The page number is placed so that one column stays free at the end of the
                    // line. With count 40, "Page 1" starts 40 - 6 - 1 = 33 character widths in.
                    PrintAPI.ExtTextOut(PagePrint.hdc, PagePrint.rcMargin.right / 1000 * g_PPI_X_Scr +
                    ((count - Pagenum.Length - 1) * CharWidth), PagePrint.rcMargin.top / 1000 * g_PPI_Y_Scr +
                    (CanPrintRow - 1) * LineHeight, 0, ref Page1, Pagenum, (uint)Pagenum.Length, 0);
                    RowNum = 0;
                    PrintAPI.EndPage(PagePrint.hdc);
                    if (i > LastIndex)
                    {
                        break;
                    }                    
                    Allpage++;
                }                
                // The document, the printer context from PrintDlg and the created font are
                // released once all pages are out.
                PrintAPI.EndDoc(PagePrint.hdc);
                PrintAPI.DeleteDC(PagePrint.hdc);
                PrintAPI.DeleteObject(Font);
            }
            catch (Exception e1)
            {
                MessageBox.Show("Print error " + e1.Message);
            }
        }        
        /// <summary>
        /// Builds a printer font from the font dialog's values. lfHeight converts points to printer
        /// pixels at 72 points per inch: 12 points at 300 pixels per inch gives 3600 / 72 = 50.
        /// Italic, strikeout and underline pass through byte.Parse of their integer text, which
        /// throws for values outside 0 to 255. The method reads PagePrint.hdc, so it must follow a
        /// successful PrintDlg.
        /// </summary>
        public PrintAPI.LOGFONT SetLOGFONT()
        {
            PrintAPI.LOGFONT Logfont = new PrintAPI.LOGFONT();
            int LOGPIXELSX = PrintAPI.GetDeviceCaps(PagePrint.hdc, 88);
            PrintAPI.GetDeviceCaps(PagePrint.hdc, 90);  
            PrintAPI.GetDeviceCaps(PagePrint.hdc, 110); 
            PrintAPI.GetDeviceCaps(PagePrint.hdc, 111);
            Logfont.lfHeight = FontF.ReturnSize() * LOGPIXELSX / 72;
            Logfont.lfWidth = 0;
            Logfont.lfEscapement = 0;
            Logfont.lfFaceName = FontF.ReturnFontName();
            int Italic = FontF.ReturnItalic();
            Logfont.lfItalic = byte.Parse(Italic.ToString());
            int Strikeout = FontF.ReturnStrikeOut();
            Logfont.lfStrikeOut = byte.Parse(Strikeout.ToString());
            Logfont.lfUnderline = byte.Parse(FontF.ReturnUnderline().ToString());
            Logfont.lfWeight = FontF.ReturnWeight();
            Logfont.lfOrientation = 0;
            Logfont.lfCharSet = 1;
            Logfont.lfOutPrecision = 0;
            Logfont.lfClipPrecision = 0;
            Logfont.lfQuality = 6;
            Logfont.lfPitchAndFamily = 0;
            return Logfont;
        }
        /// <summary>
        /// Close raises Form1_Closing, which runs checkdirty again. After Yes or No, that second
        /// pass finds nothing unsaved and the form closes. After Cancel, the user is asked a second
        /// time.
        /// </summary>
        private void mexit_Click(object sender, EventArgs e)
        {
            checkdirty();
            this.Close();
        }
        /// <summary>
        /// Swaps in the snapshot from the last cut, delete or paste. The snapshot itself is not
        /// updated, so a second Restore gives the same text. From the menu this does not set dirty;
        /// Ctrl+Z does, through txt_KeyDown.
        /// </summary>
        private void mrestore_Click(object sender, EventArgs e)
        {
            txt.Text = SourceString;
        }

        /// <summary>
        /// The field SourceString receives the text as it was before the cut, for Restore, while
        /// the local of the same name receives the shortened text. Emptying CopyString makes the
        /// next paste use this cut, even when the selection is empty. Example: in "hello world"
        /// with "world" selected at 6, CutString becomes "world", the text becomes "hello " and the
        /// caret goes to 6.
        /// </summary>
        private void mcut_Click(object sender, EventArgs e)
        {
            string SourceString = "";
            CutString = txt.SelectedText;
            CopyString = "";
            int CutStringLength = txt.SelectedText.Length;
            int CutStringLocation = txt.SelectionStart;
            SourceString = txt.Text;
            this.SourceString = txt.Text;
            SourceString = this.SourceString.Remove(CutStringLocation, CutStringLength);
            txt.Text = SourceString;
            txt.SelectionStart = CutStringLocation;
            dirty = true;
        }

        /// <summary>
        /// Inserts at the caret without removing any selected text. The cut text is used only when
        /// CopyString is empty; otherwise the copy is used and the pending cut is dropped. Example:
        /// text "abcd", caret 2 and CopyString "X" give "abXcd" with the caret at 3. With both
        /// buffers empty nothing is inserted, but the snapshot and dirty are still updated.
        /// </summary>
        private void mpaste_Click(object sender, EventArgs e)
        {
            int CutLocation = txt.SelectionStart;
            string Paste = txt.Text;
            string insertText = "";
            if (!(CutString.Equals("")) && CopyString.Equals(""))
            {
                insertText = CutString;
                CutString = "";
            }
            else
            {
               insertText = CopyString;
            }
            this.SourceString = Paste;
            Paste = Paste.Insert(CutLocation, insertText);
            CutString = "";
            txt.Text = Paste;
            txt.SelectionStart = CutLocation + insertText.Length;
            dirty = true;
        }

        /// <summary>
        /// Copies into the private buffer only; the text and dirty are left untouched.
        /// </summary>
        private void mcopy_Click(object sender, EventArgs e)
        {
            CopyString = txt.SelectedText;
        }

        /// <summary>
        /// Same rebuild of the text as mcut_Click, but neither buffer is touched. An empty
        /// selection removes nothing, yet it still replaces the Restore snapshot.
        /// </summary>
        private void mdelete_Click(object sender, EventArgs e)
        {
            string SourceString = "";
            int CutStringLength = txt.SelectedText.Length;
            int CutStringLocation = txt.SelectionStart;
            SourceString = txt.Text;
            this.SourceString = txt.Text;
            SourceString = this.SourceString.Remove(CutStringLocation, CutStringLength);
            txt.Text = SourceString;            
            txt.SelectionStart = CutStringLocation;
            dirty = true;
        }

        /// <summary>
        /// Shows the dialog without blocking, so the editor stays usable. Its Find button reaches
        /// Search through LoadEvent.
        /// </summary>
        private void mfind_Click(object sender, EventArgs e)
        {         
            Find.Show();            
        }
    
        /// <summary>
        /// A true direction flag from the dialog means downward. Both searches select the match
        /// themselves, so only a miss needs a message here.
        /// </summary>
        private void Search(object sender, EventArgs e)
        {
            string SearchStr = Find.ReturnSearchString() ;
            MachEng = Find.ReturnMarch();
            int location;
            if (Find.ReturnUpOrDown())
            {
                location = this.DownSearch(SearchStr);
            }
            else
            {
                location = this.UpSearch(SearchStr);
            }            
            if (location == -1)
            {
                MessageBox.Show("Search have not find");
            }
        }
        /// <summary>
        /// A new FindForm replaces the closed one so that the next Find has a dialog to show, and
        /// LoadEvent hooks its button.
        /// </summary>
        private void CloseFind(object sender, EventArgs e)
        {
            Find = new FindForm();
            LoadEvent();
        }        
        /// <summary>
        /// Linear scan that copies SearchStr.Length characters at each start index and tests them
        /// with Compare. The scan starts at the caret when PrevSearchLocation is 0, or when it lies
        /// beyond the caret plus the search length, so moving the caret back resets the search;
        /// otherwise it resumes at PrevSearchLocation. Example: a match of "cat" at 10 selects 10
        /// to 12 and stores 13, and the next call starts at 13. With the caret clicked at 2, it
        /// starts at 2 instead, since 13 &gt; 2 + 3. An empty search string never matches and
        /// returns -1.
        /// </summary>
        public int DownSearch(string SearchStr)
        {
            string TextBoxText = txt.Text;
            string SearchString = "";
            int SearchStrLength = SearchStr.Length;
            int digits = 0;

            Boolean SearchYes = false;
            if (PrevSearchLocation == 0)
            {
                digits = txt.SelectionStart;
            }
            else if (PrevSearchLocation > txt.SelectionStart + SearchStrLength)
            {
                digits = txt.SelectionStart;
            }
            else digits = PrevSearchLocation;
            int i = 0;            
            for (i = digits; i < TextBoxText.Length; i++)
            {
                for (int k = 0; k < SearchStrLength; k++)
                {
                    // Start positions too close to the end leave SearchString empty, which the
                    // test below treats as no match.
                    if ((i + SearchStrLength - 1) > TextBoxText.Length - 1 || i < 0)
                    {
                        break;
                    }
                    SearchString += TextBoxText[i + k];
                }
                if (!( SearchString.Equals("")) && Compare(SearchStr, SearchString))
                {
                    SearchYes = true;
                    break;
                }                
                SearchString = "";
                if (i == SearchStrLength - 1)
                {
                    PrevSearchLocation = SearchStrLength;
                }
            }            
            if (SearchYes)
            {
                txt.Select(i, SearchStrLength);
                PrevSearchLocation = i + SearchStrLength;
                this.Focus();
            }
            else i = -1;
            return i;
        }
        /// <summary>
        /// Scans backward, reading characters from i downward, so the text ending at i is compared
        /// with the reversed search string; Compare works one character at a time, so reversing
        /// both sides keeps its case rules. The start is clamped to the last index. Example: in "a
        /// cat sat", searching "at" from the end, i = 8 reads "ta", which matches. Indices 7 to 8
        /// are selected and PrevSearchLocation becomes 6, just before the match, so the next call
        /// starts at 6 and finds 3 to 4. The method returns the match's end index, or -1.
        /// </summary>
        public int UpSearch(string SearchStr)
        {
            string TextBoxText = txt.Text;
            string SearchString = "";
            Boolean SearchYes = false;
            string ReverseStr="";
            for (int i = SearchStr.Length - 1; i >= 0; i--)
            {
                ReverseStr += SearchStr[i];
            }
            int SearchStrLength = SearchStr.Length;
            int digits = 0;
            if (PrevSearchLocation == 0)
            {
                digits = txt.SelectionStart;
                if (digits >= TextBoxText.Length)
                {
                    digits = TextBoxText.Length - 1;
                }
            }
            else
            {
                if (PrevSearchLocation < txt.SelectionStart - SearchStrLength)
                {
                    digits = txt.SelectionStart;
                }
                else
                {
                    digits = PrevSearchLocation;
                }
                if (digits >= TextBoxText.Length)
                {
                    digits = TextBoxText.Length - 1;
                }
            }
 
            int i1 = 0;
            for (int i = digits; i >= 0; i--)  
            {
                for (int k = 0; k < SearchStrLength; k++)
                {
                    if ((i - (SearchStrLength-1)) < 0)
                    {
                        break;
                    }
                    SearchString += TextBoxText[i - k];
                }
                if (!(SearchString.Equals("")) && Compare(ReverseStr, SearchString))
                {
                    i1 = i;
                    SearchYes = true;
                    break;
                }
                SearchString = "";
                if (i == 0)
                {
                    PrevSearchLocation = 0;
                }
            }            
            if (SearchYes)
            {
                txt.Select(i1 - SearchStr.Length+1, SearchStr.Length);
                PrevSearchLocation = i1 - SearchStr.Length;
                this.Focus();
            }
            else
            {
                i1 = -1;
            }
            return i1;
        }
        /// <summary>
        /// Compares the first StrTarget.Length characters; callers pass strings of equal length.
        /// With MachEng set, every character must be identical. Otherwise ASCII letters match in
        /// either case and every other character must be identical: a letter pair matches only if
        /// the codes are equal, or differ by exactly 32 with both in A to Z or a to z. So 'Q' (81)
        /// matches 'q' (113), while '@' (64) and '`' (96) do not.
        /// </summary>
        public bool Compare(string StrTarget, string StrSearch)
        {
            int TargetConvert = 0;
            int SearchConvert = 0;
            for (int i = 0; i < StrTarget.Length; i++)
            {
                TargetConvert = Convert.ToInt32(StrTarget[i]);
                SearchConvert = Convert.ToInt32(StrSearch[i]);
                if (!MachEng)
                {
                    if (((TargetConvert >= 65 && TargetConvert <= 90) && !(TargetConvert >= 97 && TargetConvert <= 122))
                        || (TargetConvert - SearchConvert) != 0)
                    {
                        if (((Math.Abs(TargetConvert - SearchConvert)) != 32 && (TargetConvert - SearchConvert) != 0)
                            || (!((TargetConvert >= 65 && TargetConvert <= 90) || (TargetConvert >= 97 && TargetConvert <= 122))
                            || !((SearchConvert >= 65 && SearchConvert <= 90) || (SearchConvert >= 97 && SearchConvert <= 122))))
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    if ((TargetConvert - SearchConvert) != 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void mreplace_Click(object sender, EventArgs e)
        {
            ReplaceF.Show();
        }
        /// <summary>
        /// The Replace dialog's Find button always searches downward and shares PrevSearchLocation
        /// with the Find dialog.
        /// </summary>
        public void ReplaceSearch(object sender, EventArgs e)
        {
            string ReplaceStr = ReplaceF.ReturnSearchString();
            MachEng = ReplaceF.ReturnMarch();
            int Location = this.DownSearch(ReplaceStr);
            if (Location == -1)
            {                
                MessageBox.Show("Search have not find");
            }
        }
        /// <summary>
        /// Without case matching, this replaces the text as typed and then its case-swapped form
        /// from WordChange in the text between, so "Cat" also replaces "cAT" and inserted text is
        /// not replaced again. string.Replace throws ArgumentException on an empty search string.
        /// </summary>
        private void ReplaceAll(object sender, EventArgs e)
        {
            string SourceText = txt.Text;
            string SourceStr = ReplaceF.ReturnSearchString();
            string DescStr = ReplaceF.ReturnReplaceString();
            MachEng = ReplaceF.ReturnMarch();
            // Only the exact typed form and its full case swap are replaced; other mixes of case
            // are left. Example: "Cat cAT CAT" with "Cat" to "dog" splits into "" and " cAT CAT".
            // The second part becomes " dog CAT", and the join gives "dog dog CAT".
            if (!MachEng)
            {
                string[] Parts = SourceText.Split(new string[] { SourceStr }, StringSplitOptions.None);
                SourceStr = WordChange(SourceStr);
                for (int i = 0; i < Parts.Length; i++)
                {
                    Parts[i] = Parts[i].Replace(SourceStr, DescStr);
                }
                SourceText = string.Join(DescStr, Parts);
            }
            else
            {
                SourceText = SourceText.Replace(SourceStr, DescStr);
            }
            // The text is reassigned and marked dirty even when this message reports no match.
            if (SourceText.Equals(txt.Text))
            {
                MessageBox.Show("Replace have not find");
            }
            txt.Text = SourceText;
            dirty = true;
        }
        /// <summary>
        /// Swaps the case of ASCII letters by adding or subtracting 32 and copies every other
        /// character as it is, so "Cat-9" becomes "cAT-9".
        /// </summary>
        private string WordChange(string strWord)
        {
            string strResult = "";
            int StrLength = strWord.Length;
            char do1;
            int strConvert = 0;
            for (int i = 0; i < StrLength; i++)
            {
                strConvert = Convert.ToInt32(strWord[i]);
                if ((strConvert >= 65 && strConvert <= 90))
                {
                    strConvert += 32;
                }
                else if (strConvert >= 97 && strConvert <= 122)
                {
                    strConvert -= 32;
                }
                do1 = Convert.ToChar(strConvert);
                strResult += do1;
            }
            return strResult;
        }
        /// <summary>
        /// The first click, with no stored match, searches from the caret and replaces that match
        /// at once. Each replacement then searches ahead in the new text and stores the next match
        /// in ReplaceLocation, so the following click replaces it without searching again. When no
        /// further match exists, the stored value is -1 and the next click searches from the caret
        /// again. With the caret on or past the last character, empty text included, no search is
        /// made and the miss message shows.
        /// </summary>
        private void Relpace(object sender, EventArgs e)
        {
            string SourceText = txt.Text;
            string SourceStr = ReplaceF.ReturnSearchString();
            string DescStr = ReplaceF.ReturnReplaceString();
            int ReplaceLoca = ReplaceLocation;
            MachEng = ReplaceF.ReturnMarch();
            if (ReplaceLocation == -1 && txt.SelectionStart < (SourceText.Length - 1))
            {
                PrevSearchLocation = txt.SelectionStart;
                ReplaceLocation = DownSearch(SourceStr);
                ReplaceLoca = ReplaceLocation;
            }

            if (ReplaceLoca == -1 )
            {
                MessageBox.Show("Replace have not find");
                ReplaceDo = false;
                return;
            }
            dirty = true;
            SourceText = SourceText.Remove(ReplaceLoca, SourceStr.Length);
            SourceText = SourceText.Insert(ReplaceLoca, DescStr);
            txt.Text = SourceText;
            txt.SelectionStart = ReplaceLoca + SourceStr.Length;
            ReplaceLocation = DownSearch(SourceStr);

        }
        /// <summary>
        /// A new ReplaceForm replaces the closed one, and LoadEvent hooks its three buttons.
        /// </summary>
        private void CloseReplace(object sender, EventArgs e)
        {
            ReplaceF = new ReplaceForm();
            LoadEvent();
        }

        private void mselectall_Click(object sender, EventArgs e)
        {
            txt.SelectAll();
        }

        /// <summary>
        /// Appends today's date from MonthCalendar.TodayDate, in DateTime.ToString's default
        /// format, at the end of the text rather than at the caret.
        /// </summary>
        private void mtime_Click(object sender, EventArgs e)
        {
            MonthCalendar date = new MonthCalendar();
            string todaday = date.TodayDate.ToString();
            string AllText = txt.Text;

            AllText += todaday;
            txt.Text = AllText;
            dirty = true;
        }

        /// <summary>
        /// Loads the dialog with the editor's current font name, size and style as text before
        /// showing it.
        /// </summary>
        private void mfont_Click(object sender, EventArgs e)
        {
            FontF.SetFont(txt.Font.Name);
            FontF.SetSize(txt.Font.Size.ToString());
            FontF.SetStyle(txt.Font.Style.ToString());
            FontF.Show();
        }
        /// <summary>
        /// OK button handler. Hide, rather than Close, keeps this dialog instance and its values,
        /// which SetLOGFONT and the print layout read later. The style name maps to one FontStyle,
        /// and any other name falls back to Bold. ReturnFont gives an index into the dialog's font
        /// list. Dirty is set even though the text does not change.
        /// </summary>
        public void SetFont(object sender, EventArgs e)
        {
            FontF.Hide();
            dirty = true;
            int si = FontF.ReturnSize();
            int fo = FontF.ReturnFont();
            string str = FontF.ReturnStyle();
            System.Drawing.FontStyle fs;
            switch (str)
            {
                case "Regular":
                    fs = System.Drawing.FontStyle.Regular;
                    break;
                case "Bold":
                    fs = System.Drawing.FontStyle.Bold;
                    break;
                case "Italic":
                    fs = System.Drawing.FontStyle.Italic;
                    break;
                case "Underline":
                    fs = System.Drawing.FontStyle.Underline;
                    break;
                case "Strikeout":
                    fs = System.Drawing.FontStyle.Strikeout; 
                    break;
                default:
                    fs = System.Drawing.FontStyle.Bold;
                    break;
            }
            txt.Font = new Font(FontF.font[fo], si, fs);
        }
        /// <summary>
        /// Same name-to-style mapping as SetFont, with Bold for any name it does not list.
        /// </summary>
        public System.Drawing.FontStyle ReturnStyle(string style)
        {
            System.Drawing.FontStyle fs;
            switch (style)
            {
                case "Regular":
                    fs = System.Drawing.FontStyle.Regular;
                    break;
                case "Bold":
                    fs = System.Drawing.FontStyle.Bold;
                    break;
                case "Italic":
                    fs = System.Drawing.FontStyle.Italic;
                    break;
                case "Underline":
                    fs = System.Drawing.FontStyle.Underline;
                    break;
                case "Strikeout":
                    fs = System.Drawing.FontStyle.Strikeout;
                    break;
                default:
                    fs = System.Drawing.FontStyle.Bold;
                    break;
            }
            return fs;
        }
        /// <summary>
        /// Closing without OK discards this instance, so the next font dialog and any later print
        /// start from a new TextFont. LoadEvent wires its OK button.
        /// </summary>
        public void CloseFont(object sender,EventArgs e)
        {
            FontF = new TextFont();
            LoadEvent();
        }

        /// <summary>
        /// Toggles the text box's wrapping and keeps the menu check mark in step; both start off.
        /// </summary>
        private void ww_Click(object sender, EventArgs e)
        {
            Boolean b = txt.WordWrap;
            if (b)
            {
                ww.Checked = false;
                txt.WordWrap = false;
            }
            else
            {
                ww.Checked = true;
                txt.WordWrap = true;
            }
        }

        /// <summary>
        /// Every key, arrows and Ctrl+C included, marks the document dirty before any shortcut is
        /// handled.
        /// </summary>
        private void txt_KeyDown(object sender, KeyEventArgs e)
        {            
            dirty = true;
            ShortKey(e.KeyCode,e);
        }
        /// <summary>
        /// Routes shortcuts to the menu handlers with a placeholder sender and arguments. dirty is
        /// already true when these run, so Ctrl+N always asks to save, even without edits. Ctrl+S
        /// clears dirty again once the save completes, and Ctrl+O once a file loads.
        /// </summary>
        private void ShortKey(Keys Key,KeyEventArgs e)
        {
            EventArgs MyE = new EventArgs();    
            object sender = new object();
 
            dirty = true;
            if (Key == Keys.F && e.Control)
            {
                Find.Show();
            }
            if (Key == Keys.H && e.Control)
            {
                ReplaceF.Show();
            }
            if (Key == Keys.A && e.Control)
            {
                txt.SelectAll();
            }
            if (Key == Keys.C && e.Control)
            {
                CopyString = txt.SelectedText;
            }
            if (Key == Keys.Z && e.Control)
            {
                mrestore_Click(sender, MyE);
            }
            if (Key == Keys.V && e.Control)
            {
                mpaste_Click(sender, MyE);
            }
            if (Key == Keys.N && e.Control)
            {
                mnew_Click(sender, MyE);
            }
            if (Key == Keys.O && e.Control)
            {
                mopen_Click(sender, MyE);
            }
            if (Key == Keys.S && e.Control)
            {
                savedata();
            }
            if (Key == Keys.F5)
            {
                mtime_Click(sender, MyE);
            }
            if (Key == Keys.Delete)
            {
                mdelete_Click(sender, MyE);
            }
        }

        /// <summary>
        /// Shows the About form without blocking; CloseAbort swaps in a new one after it closes.
        /// </summary>
        private void mabout_Click(object sender, EventArgs e)
        {
            about.Show();
        }
        private void CloseAbort(object sender, EventArgs e)
        {
            about = new About();
            LoadEvent();
        }

        /// <summary>
        /// Runs for every close of the form, including the Close call from the Exit menu.
        /// </summary>
        private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            checkdirty();
            // Still dirty means Cancel, or a cancelled save, so the window stays open.
            e.Cancel = dirty;
        }
    }
}

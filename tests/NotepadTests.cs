/*
 * Exercises the notepad's Form1 without showing it: forward and backward search, case comparison,
 * replace through the ReplaceForm it owns, and the edit commands. It also covers saving with a
 * chosen encoding, cancelling at prompts and file dialogs, and printing to the file named by
 * CEPRINTER. Private fields and handlers are reached through Stand.Field, Stand.Call and
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SmartDeviceProject2;
using Xunit;

[Collection("stand")]
public class NotepadTests
{
    /// <summary>
    /// Each case starts with the caret at 0 so a downward search begins at the top.
    /// </summary>
    private static Form1 Editor(string text)
    {
        Form1 f = new Form1();
        f.GetTxt.Text = text;
        f.GetTxt.SelectionStart = 0;
        return f;
    }

    [Fact]
    public void FindGoesDownAndUpAndFoldsCaseUnlessAsked()
    {
        Form1 f = Editor("abcABCabc");
        // Each DownSearch starts after the previous match and ignores case by default. bc matches
        // at 1, BC at 4 and bc at 7, then -1 once none is left.
        Assert.Equal(1, f.DownSearch("bc"));
        Assert.Equal(4, f.DownSearch("bc"));
        Assert.Equal(7, f.DownSearch("bc"));
        Assert.Equal(-1, f.DownSearch("bc"));
        f.Dispose();
        f = Editor("abcabc");
        // With the caret at the end (6), UpSearch reports the index of the match's last character.
        // bc at 4 gives 5, then BC at 1 gives 2, leaving the match at 1 selected.
        f.GetTxt.SelectionStart = 6;
        Assert.Equal(5, f.UpSearch("bc"));
        Assert.Equal(2, f.UpSearch("BC"));
        Assert.Equal(1, f.GetTxt.SelectionStart);
        Assert.Equal("bc", f.GetTxt.SelectedText);
        // Only letters are folded: [ and { stay unequal although they differ by the same 0x20 bit
        // as a and A.
        Assert.True(f.Compare("[a]", "[A]"));
        Assert.False(f.Compare("[", "{"));
        // Setting the private MachEng field to true makes Compare case-sensitive.
        typeof(Form1).GetField("MachEng", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f, true);
        Assert.False(f.Compare("a", "A"));
        f.Dispose();
    }

    [Fact]
    public void ReplaceTakesTheNextMatchAndReplaceAllTheTypedAndTheCaseSwappedText()
    {
        Form1 f = Editor("no printer line one");
        ReplaceForm r = (ReplaceForm)Stand.Field(f, "ReplaceF");
        ((TextBox)Stand.Field(r, "txtFind")).Text = "line";
        ((TextBox)Stand.Field(r, "txtReplace")).Text = "LINE";
        // Relpace changes the next match after the caret at 0.
        Stand.Call(f, "Relpace", null, EventArgs.Empty);
        Assert.Equal("no printer LINE one", f.GetTxt.Text);
        f.GetTxt.Text = "Cat cAT cat";
        ((TextBox)Stand.Field(r, "txtFind")).Text = "Cat";
        ((TextBox)Stand.Field(r, "txtReplace")).Text = "dog";
        // With match case off, Replace All changes Cat and its case-swapped form cAT but leaves
        // the lowercase cat.
        Stand.Call(f, "ReplaceAll", null, EventArgs.Empty);
        Assert.Equal("dog dog cat", f.GetTxt.Text);
        // Closing another dialog hooks the buttons again; a click still runs Replace All once.
        FindForm find = (FindForm)Stand.Field(f, "Find");
        // One run of Replace All turns each dog into doog; a handler attached twice would lengthen
        // them further.
        find.Show();
        find.Close();
        ((TextBox)Stand.Field(r, "txtFind")).Text = "o";
        ((TextBox)Stand.Field(r, "txtReplace")).Text = "oo";
        // OnClick is invoked through reflection so Click fires as it would on a real press.
        Stand.Call(r.ReplaceAllbtn, "OnClick", EventArgs.Empty);
        Assert.Equal("doog doog cat", f.GetTxt.Text);
        f.Dispose();
    }

    [Fact]
    public void CutPasteAndRestore()
    {
        Form1 f = Editor("one two three");
        // Select(4, 4) takes "two " with its space; cutting it leaves "one three" and marks the
        // document dirty.
        f.GetTxt.Select(4, 4);
        Stand.Call(f, "mcut_Click", null, EventArgs.Empty);
        Assert.Equal("one three", f.GetTxt.Text);
        Assert.True((bool)Stand.Field(f, "dirty"));
        f.GetTxt.SelectionStart = 9;
        // Paste inserts at the caret (9, the end), giving "one threetwo "; restore then undoes
        // only the paste.
        Stand.Call(f, "mpaste_Click", null, EventArgs.Empty);
        Assert.Equal("one threetwo ", f.GetTxt.Text);
        Stand.Call(f, "mrestore_Click", null, EventArgs.Empty);
        Assert.Equal("one three", f.GetTxt.Text);
        f.GetTxt.Text = "one\ntwo\nthree";
        // Select(2, 3) covers e, the newline and t, so delete joins the first two lines into onwo.
        f.GetTxt.Select(2, 3);
        Stand.Call(f, "mdelete_Click", null, EventArgs.Empty);
        Assert.Equal("onwo\nthree", f.GetTxt.Text);
        f.Dispose();
    }

    [Fact]
    public void SavedFilesKeepTheirEncoding()
    {
        string txtFile = Path.GetFullPath("note.txt"), iniFile = Path.GetFullPath("note.ini");
        Form1 f = Editor("héllo");
        typeof(Form1).GetField("fname", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f, txtFile);
        // Before DocCode is changed, the saved .txt is detected as UTF-16 (Encoding.Unicode).
        Stand.Call(f, "savedata");
        Assert.Equal(Encoding.Unicode, f.DetermineFileType(txtFile));
        typeof(Form1).GetField("fname", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f, iniFile);
        // With DocCode switched to UTF-8, DetermineFileType reports UTF-8 for the .ini, and the
        // saved text ends with a newline.
        typeof(Form1).GetField("DocCode", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(f, Encoding.UTF8);
        Stand.Call(f, "savedata");
        Assert.Equal(Encoding.UTF8, f.DetermineFileType(iniFile));
        Assert.Equal("héllo" + Environment.NewLine, File.ReadAllText(iniFile, Encoding.UTF8));
        f.Dispose();
    }

    [Fact]
    public void CancellingAPromptOrAFileDialogKeepsTheText()
    {
        string doc1 = Path.GetFullPath("doc1.txt"), saved = Path.GetFullPath("open.txt");
        // Deleting doc1.txt first lets the later File.Exists check show that nothing wrote it.
        File.Delete(doc1);
        File.WriteAllText(saved, "from disk");
        Form1 f = Editor("draft one");
        f.GetTxt.Select(0, 6);
        // Cutting "draft " leaves "one" as an unsaved edit, so the later commands prompt before
        // they act.
        Stand.Call(f, "mcut_Click", null, EventArgs.Empty);
        // Yes to the save prompt, then Cancel in the save dialog: nothing is cleared or written.
        Assert.Equal(2, Stand.Answering(() => Stand.Call(f, "mnew_Click", null, EventArgs.Empty), DialogResult.Yes, DialogResult.Cancel));
        Assert.Equal("one", f.GetTxt.Text);
        // The document still has no name, so Save asks again; a cancelled Save As writes nothing.
        Assert.Equal(1, Stand.Answering(() => Stand.Call(f, "msave_Click", null, EventArgs.Empty), DialogResult.Cancel));
        Assert.Equal(1, Stand.Answering(() => Stand.Call(f, "msaveas_Click", null, EventArgs.Empty), DialogResult.Cancel));
        Assert.False(File.Exists(doc1));
        // A cancelled Open keeps the edits, even with the last file's name left in the dialog.
        ((OpenFileDialog)Stand.Field(f, "ofd")).FileName = saved;
        Assert.Equal(1, Stand.Answering(() => Stand.Call(f, "mopen_Click", null, EventArgs.Empty), DialogResult.Cancel));
        Assert.Equal("one", f.GetTxt.Text);
        // Cancel at the prompt keeps the window open.
        System.ComponentModel.CancelEventArgs closing = new System.ComponentModel.CancelEventArgs();
        Assert.Equal(1, Stand.Answering(() => Stand.Call(f, "Form1_Closing", null, closing), DialogResult.Cancel));
        Assert.True(closing.Cancel);
        f.Dispose();
    }

    [Fact]
    public void PrintWrapsRowsAndNumbersPages()
    {
        // The file named by CEPRINTER receives the output; lines starting "Text " carry each
        // printed string as their fourth space-separated field.
        string output = Path.GetFullPath("printer-output.txt");
        File.Delete(output);
        Environment.SetEnvironmentVariable("CEPRINTER", output);
        string words = string.Join(" ", Enumerable.Range(1, 90).Select(n => "word" + n));
        // The document is 120 short lines, then one line of 90 words, then end. The words line is
        // 620 characters: 9 × 5 + 81 × 6 + 89 spaces.
        Form1 f = Editor(string.Join("\n", Enumerable.Range(1, 120).Select(n => "line" + n)) + "\n" + words + "\nend.");
        Stand.Call(f, "mprint_Click", null, EventArgs.Empty);
        f.Dispose();
        Func<List<string>> printed = () => File.ReadAllLines(output).Where(l => l.StartsWith("Text ")).Select(l => l.Split(new[] { ' ' }, 4)[3]).ToList();
        List<string> rows = printed();
        Assert.Equal(new[] { "Page 1", "Page 2" }, rows.Where(r => r.StartsWith("Page ")).ToArray());
        // The page break falls after line63, two rows above the Page 1 number, and line64 is the
        // first row after the number.
        Assert.Equal("line63", rows[rows.IndexOf("Page 1") - 2]);
        Assert.Equal("line64", rows[rows.IndexOf("Page 1") + 1]);
        // The 620-character line wraps into 5 rows of at most 129 characters, which join back to
        // the original text.
        Assert.Equal(words, string.Concat(rows.Where(r => r.StartsWith("word"))).Trim());
        Assert.Equal(5, rows.Count(r => r.StartsWith("word")));
        Assert.True(rows.All(r => r.Length <= 129));
        // A one-character document ends after one page.
        f = Editor("a");
        // Printing runs on its own thread with a 5-second limit, so a print loop that never ends
        // fails the test instead of hanging it.
        System.Threading.Thread print = new System.Threading.Thread(() => Stand.Call(f, "mprint_Click", null, EventArgs.Empty));
        print.Start();
        bool ended = print.Join(5000);
        if (!ended) print.Abort();
        // CEPRINTER is cleared before the asserts so a failure does not leave it set for later
        // tests.
        Environment.SetEnvironmentVariable("CEPRINTER", null);
        f.Dispose();
        Assert.True(ended);
        // The one-character document prints its text row and then a single page number.
        Assert.Equal(new[] { "a", "Page 1" }, printed());
    }
}

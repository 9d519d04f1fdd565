using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the tests in the test folder with the module emulator serving COM1 (backplane) and COM2
/// there, and an Xvfb display when none is set.
/// </summary>
public class Stand : IDisposable
{
    private Process emulator, display;

    public Stand()
    {
        Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        string root = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, "../../../.."));
        foreach (string f in new[] { "BACKPLANE_SLOT", "COM1", "COM2" })
        {
            File.Delete(f);
        }
        emulator = Start("python3", "\"" + Path.Combine(root, "stubs/modemu.py") + "\" \"" + Path.Combine(root, "stubs/modules.txt") + "\" .");
        if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
        {
            // Xvfb writes its display number once it accepts connections.
            display = Start("Xvfb", "-displayfd 1 -screen 0 1024x768x24");
            Environment.SetEnvironmentVariable("DISPLAY", ":" + display.StandardOutput.ReadLine());
        }
        for (int i = 0; i < 100 && !File.Exists("COM2"); i++)
        {
            Thread.Sleep(50);
        }
    }

    private static Process Start(string file, string args)
    {
        ProcessStartInfo p = new ProcessStartInfo(file, args);
        p.UseShellExecute = false;
        p.RedirectStandardOutput = true;
        p.EnvironmentVariables.Remove("LD_PRELOAD");
        return Process.Start(p);
    }

    public void Dispose()
    {
        foreach (Process p in new Process[] { emulator, display })
        {
            if (p != null && !p.HasExited) p.Kill();
        }
    }

    public static object Field(object o, string name)
    {
        return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
    }

    public static object Call(object o, string name, params object[] args)
    {
        return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
    }

    /// <summary>
    /// Runs act while a timer closes each modal dialog it opens with the next of answers, and
    /// returns how many dialogs were answered.
    /// </summary>
    public static int Answering(Action act, params DialogResult[] answers)
    {
        int answered = 0;
        Form last = null;
        System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
        t.Interval = 100;
        t.Tick += delegate
        {
            Form d = Application.OpenForms.Cast<Form>().LastOrDefault(o => o.Modal && o.Visible);
            if (d != null && d != last && answered < answers.Length)
            {
                d.DialogResult = answers[answered++];
            }
            last = d;
        };
        t.Start();
        try
        {
            act();
        }
        finally
        {
            t.Dispose();
        }
        return answered;
    }
}

[CollectionDefinition("stand")]
public class StandCollection : ICollectionFixture<Stand>
{
}

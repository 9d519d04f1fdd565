using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DCON_Utility;
using LANNOTRA;
using Xunit;

[Collection("stand")]
public class SearchTests
{
    private static List<string> found = new List<string>();

    private static void OnFound(CIO io)
    {
        found.Add(string.Format("{0} {1} {2} {3} {4} {5} {6} {7}", io.module.ID, io.netAddress, io.slotLocate,
            io.useBaudrate, io.useChecksum, io.useParity, io.useProtocol, io.module.moduleDLL));
    }

    private static List<string> Run(Action search)
    {
        found.Clear();
        EventCenter.FindIOEvent += OnFound;
        try
        {
            search();
        }
        finally
        {
            EventCenter.FindIOEvent -= OnFound;
        }
        return found;
    }

    [Fact]
    public void MainWindowListsEachModuleAtItsOwnSettingsOnly()
    {
        frmMain main = new frmMain();
        main.Show();
        Application.DoEvents();
        SearchComportOption o = Utility.sOption;
        o.portNumber = 2;
        o.useTimeout = 60;
        o.useBaudrate = new bool[11];
        o.useBaudrate[6] = o.useBaudrate[10] = true;
        o.useN81 = o.useEven = o.useNoChecksum = o.useChecksum = o.useDCON = o.useModbusRTU = true;
        o.useN82 = o.useOdd = false;
        // A start address that is not a number is kept out of the options on activation, and
        // Start Search reports it instead of searching.
        ((TextBox)Stand.Field(main, "txtStart")).Text = "x";
        Stand.Call(main, "frmMain_Activated", main, EventArgs.Empty);
        Stand.Call(main, "OnFormActivated", "AI-8");
        List<string> errors = new List<string>();
        EventCenter.ExceptionHandler note = (message, source) => errors.Add(source);
        EventCenter.ExceptionEvent += note;
        ToolBarButton start = (ToolBarButton)Stand.Field(main, "tlStartSearch");
        Stand.Answering(() => Stand.Call(main, "searchBar_ButtonClick", null, new ToolBarButtonClickEventArgs(start)), DialogResult.OK, DialogResult.OK);
        EventCenter.ExceptionEvent -= note;
        Assert.Equal(new[] { "Start search" }, errors);
        ((TextBox)Stand.Field(main, "txtStart")).Text = "1";
        ((TextBox)Stand.Field(main, "txtEnd")).Text = "8";
        List<string> modules = Run(() => Stand.Call(main, "StartSearch"));
        Assert.Equal(new[] {
            "AI-8 1 -1 6 0 0 0 IOConfigUI", "AO-4 7 -1 6 0 2 0 IOConfigUI",
            "DIO-16 5 -1 10 1 0 0 IOConfigUI", "RLY-6 3 -1 6 0 0 1 IOConfigUI" }, modules.OrderBy(m => m).ToArray());
        ListView rows = (ListView)Stand.Field(main, "lstV");
        ListViewItem dio = rows.Items.Cast<ListViewItem>().First(i => i.Text == "DIO-16");
        Assert.Equal(new[] { "DIO-16", "5[5h]", "115200", "Enable", "N81", "", "[DCON]8 Digital Input, 8 Digital Output" },
            dio.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text).ToArray());
        main.Close();
        main.Dispose();
    }

    [Fact]
    public void ClosingThePortStopsTheSearch()
    {
        Utility.sOption.portNumber = 2;
        Utility.sOption.startAddress = 0;
        Utility.sOption.endAddress = 255;
        int tried = 0;
        EventCenter.SearchingProgressHandler stop = io => { if (++tried == 3) Utility.CloseCom(2); };
        EventCenter.SearchingEvent += stop;
        Utility.OpenCom(2);
        Run(Utility.SearchComport);
        EventCenter.SearchingEvent -= stop;
        Assert.Equal(3, tried);
    }

    [Fact]
    public void BackplaneSearchFindsTheSlotModules()
    {
        Utility.Init();

        Assert.Equal(new[] { "AI-8 0 0 10 0 0 0 IOConfigUI", "AO-4 0 1 10 0 0 0 IOConfigUI", "DIO-16 0 3 10 0 0 0 IOConfigUI" },
            Run(Utility.SearchBackPlane).ToArray());
    }

    [Fact]
    public void SearchOptionsSurviveARestart()
    {
        File.Delete(Path.Combine(Platform.GetAppPath(), "SearchOption.ini"));
        Utility.Init();
        Assert.Equal(new SearchComportOption().useBaudrate, Utility.sOption.useBaudrate);
        Utility.sOption.portNumber = 4;
        Utility.sOption.endAddress = 31;
        Utility.sOption.useBaudrate[3] = true;
        Utility.sOption.useOdd = true;
        Utility.sOption.useModbusRTU = true;
        Document.SaveSearchOption();
        Utility.sOption = new SearchComportOption();
        Utility.Init();
        Assert.Equal(4, Utility.sOption.portNumber);
        Assert.Equal(31, Utility.sOption.endAddress);
        Assert.True(Utility.sOption.useBaudrate[3] && Utility.sOption.useBaudrate[6] && Utility.sOption.useOdd && Utility.sOption.useModbusRTU);
        Assert.False(Utility.sOption.useBaudrate[4] || Utility.sOption.useEven);
    }
}

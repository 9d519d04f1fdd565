/*
 * Checks the loading of module data, the round trip of the slot configuration file, and auto
 * configuration, all through static Document and AutoConfig state. Each test resets that state by
 * assigning a fresh Document.configArr. The module list is read into a caller's array along with
 * its count. LoadModuleINI replaces a CIO's preset values only where the module's data gives them.
 */
using System;
using System.IO;
using System.Linq;
using LANNOTRA;
using Xunit;

[Collection("stand")]
public class ConfigTests
{
    [Fact]
    public void ModuleDataGivesTheListAndEachModulesDefaults()
    {
        // The array is sized to hold the whole list; count returns how many entries were filled.
        string[] ids = new string[512];
        int count = 0;
        Assert.True(Document.LoadModuleList(ids, ref count));
        Assert.Equal(new[] { "AI-8", "AO-4", "DIO-16", "RLY-6", "TC-8" }, ids.Take(count).ToArray());

        CIO cio = new CIO();
        // Timeout 100 and baud code 10 are preset to show what LoadModuleINI replaces. RLY-6 sets
        // protocol 1, baud code 6 (4800 in Var.BaudRateSelection) and timeout 200. TC-8 leaves 10
        // and 100 as they were.
        cio.useTimeout = 100;
        cio.useBaudrate = 10;
        Document.LoadModuleINI("RLY-6", ref cio);
        Assert.Equal(new object[] { "IOConfigUI", "6 Channel Relay Output", (short)1, 6, (short)200 },
            new object[] { cio.module.moduleDLL, cio.module.ioDescr, cio.useProtocol, cio.useBaudrate, cio.useTimeout });
        cio = new CIO();
        cio.useTimeout = 100;
        cio.useBaudrate = 10;
        Document.LoadModuleINI("TC-8", ref cio);
        Assert.Equal(new object[] { "NoSuchUI", 10, (short)100 }, new object[] { cio.module.moduleDLL, cio.useBaudrate, cio.useTimeout });
    }

    [Fact]
    public void LoadingAMissingModuleLibraryThrows()
    {
        CIO cio = new CIO();
        cio.module.ID = "TC-8";
        // TC-8 names a module library that is not present, and LoadIO must throw rather than
        // return.
        Assert.ThrowsAny<Exception>(() => Utility.LoadIO(Platform.GetAppPath() + "\\NoSuchUI.dll", cio, false));
    }

    /// <summary>
    /// Description names are C0, C1 ... and descriptions step 0, step 1 ..., so each list index
    /// lines up with its command.
    /// </summary>
    private static ConfigData Slot(string id, params string[] cmds)
    {
        ConfigData c = new ConfigData();
        c.ModuleID = id;
        for (int i = 0; i < cmds.Length; i++)
        {
            c.ConfigCmd.Add(cmds[i]);
            c.ConfigDescrName.Add("C" + i);
            c.ConfigDescr.Add("step " + i);
        }
        return c;
    }

    [Fact]
    public void SlotConfigurationSurvivesSaveAndLoad()
    {
        // Slots 0, 2 and 4 to 7 stay null, so the round trip also checks that empty slots come
        // back empty and in place.
        Document.configArr = new ConfigData[8];
        Document.configArr[1] = Slot("AO-4", "$00M", "#00");
        Document.configArr[3] = Slot("DIO-16", "$00F");
        Document.SaveSlotAutoConfigCmd("AutoConfig_T.ini");
        Document.configArr = new ConfigData[8];
        int raised = 0;
        Document.OfflineConfigEventHandler count = () => raised++;
        Document.OfflineConfigEvent += count;
        Document.LoadAutoConfigCmd("AutoConfig_T.ini");
        Document.OfflineConfigEvent -= count;
        // Loading raises OfflineConfigEvent exactly once for the whole file, not once per slot.
        Assert.Equal(1, raised);
        Assert.Equal(new object[] { null, "AO-4", null, "DIO-16" }, Document.configArr.Take(4).Select(c => c == null ? null : c.ModuleID).ToArray());
        Assert.Equal(new object[] { "$00M", "#00" }, Document.configArr[1].ConfigCmd.ToArray());
        Assert.Equal(new object[] { "C0", "C1" }, Document.configArr[1].ConfigDescrName.ToArray());
        Assert.Equal(new object[] { "step 0", "step 1" }, Document.configArr[1].ConfigDescr.ToArray());
    }

    [Fact]
    public void AutoConfigurationWritesOnlyToTheConfiguredModules()
    {
        Utility.Init();
        Document.configArr = new ConfigData[8];
        Document.configArr[0] = Slot("AI-8", "$00F", "$00Q");
        Document.configArr[1] = Slot("DIO-16", "$00M");
        // With nothing saved yet, loading keeps the screen's configuration and writing sends it.
        File.Delete("AutoConfig_None.ini");
        // The file was just deleted, so there is nothing to load and configArr must stay as set
        // above.
        Document.LoadAutoConfigCmd("AutoConfig_None.ini");
        AutoConfig.DoAutoConfiguration("AutoConfig_None.ini");
        // Each command's reply lands in DebugRec in command order; $00Q gets ?00.
        Assert.Equal(new object[] { "!00A1.05", "?00" }, Document.configArr[0].DebugRec.ToArray());
        Document.SaveSlotAutoConfigCmd("AutoConfig_T.ini");
        int raised = 0;
        AutoConfig.AutoConfigEventHandler count = () => raised++;
        AutoConfig.AutoConfigEvent += count;
        // One run raises AutoConfigEvent once.
        AutoConfig.DoAutoConfiguration("AutoConfig_T.ini");
        AutoConfig.AutoConfigEvent -= count;
        Assert.Equal(1, raised);
        ConfigData ai = Document.configArr[0], dio = Document.configArr[1];
        Assert.Equal(new object[] { "!00A1.05", "?00" }, ai.DebugRec.ToArray());
        // Status codes follow Var.ErrorCodeStr (0 no error, 12 invalid command); AI-8 with one
        // failed command gets SlotStatus 1, while DIO-16, whose only command failed, gets 2.
        Assert.Equal(new object[] { (short)0, (short)12 }, ai.CmdExecuteStatus.ToArray());
        Assert.Equal(1, ai.SlotStatus);
        Assert.Equal(2, dio.SlotStatus);
        Assert.NotEqual((short)0, dio.CmdExecuteStatus[0]);
        // Configure with an empty module list (the list is filled when the screen loads) opens
        // nothing.
        DCON_Utility.frmAutoConfig screen = new DCON_Utility.frmAutoConfig();
        Stand.Call(screen, "ConfigIOHandler", ((System.Windows.Forms.Button[])Stand.Field(screen, "btnConfigIO"))[0], EventArgs.Empty);
        screen.Dispose();
    }
}

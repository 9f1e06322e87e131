using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public unsafe class SpiderTests
{
  /// <summary>Runs the start on these input events and returns what it printed.</summary>
  private static string Run(string input, params string[] args)
  {
    StringWriter output = new();
    Console.SetIn(new StringReader(input));
    Console.SetOut(output);
    Module1.Main(args);
    // The leading newline lets Screens split on "\n{window}:" even when the window's screen is the
    // first line printed.
    return "\n" + output;
  }

  private static nint Window(string name) => (nint) Module1.WindowsByName[name].Object;

  private static string Text(nint cstring) => Marshal.PtrToStringUTF8((nint) Module1.GetString((ATL.CSimpleString*) cstring));

  private static sbyte* C(string text) => (sbyte*) Marshal.StringToCoTaskMemUTF8(text);

  /// <summary>The printed screens of a window; on one, "shown check=1" or the like for a control, and its checks.</summary>
  private static string[] Screens(string output, string window) => output.Split($"\n{window}:")[1..];

  private static string Control(string screen, int id) => Regex.Match(screen, $@"\n  {id} \w+ (\w+ check=\d)").Groups[1].Value;

  private static string Checks(string screen, params int[] ids) => string.Concat(ids.Select(id => Control(screen, id)[^1]));

  [Fact]
  public void ArraysStoredToAFileLoadBackTheSame()
  {
    // Four CArrays (+4 data, +8 size) stored, then four loaded; the CTime array's elements are 8 bytes.
    string path = Path.GetTempFileName();
    // 160 bytes is 40 ints, room for eight CArrays of 5 ints: the four stored ones at 0, 5, 10 and
    // 15, and the four loaded ones 20 ints later.
    int* arrays = (int*) Module1.@new(160U);
    void SerializeAll(int* array, bool loading)
    {
      CArchive* archive = Module1.ArchiveOpen(path, loading);
      Module1.SerializePointerArray((PointerArray*) array, archive);
      Module1.SerializeTimeArray((TimeArray*) (array + 5), archive);
      Module1.SerializeThreadParamsArray((ThreadParamsArray*) (array + 10), archive);
      Module1.SerializeRecordArray((RecordArray*) (array + 15), archive);
      Module1.ArchiveClose(archive);
    }
    Module1.SetSize((PointerArray*) arrays, 3, -1);
    Module1.SetSize((TimeArray*) (arrays + 5), 3, -1);
    Module1.SetSize((ThreadParamsArray*) (arrays + 10), 3, -1);
    Module1.SetSize((RecordArray*) (arrays + 15), 3, -1);
    // Each element gets k*10+i+1. The CTime array at k=5 has 3 elements of 8 bytes, so it fills 6
    // ints: 51 to 56.
    for (int k = 0; k < 20; k += 5)
      for (int i = 0; i < (k == 5 ? 6 : 3); i++)
        ((int*) arrays[k + 1])[i] = k * 10 + i + 1;
    SerializeAll(arrays, false);
    SerializeAll(arrays + 20, true);
    for (int k = 0; k < 20; k += 5)
    {
      // arrays[k+22] is the size field (+8) of the loaded copy of array k.
      Assert.Equal(3, arrays[k + 22]);
      Assert.Equal(new Span<int>((void*) arrays[k + 1], k == 5 ? 6 : 3).ToArray(), new Span<int>((void*) arrays[k + 21], k == 5 ? 6 : 3).ToArray());
    }
  }

  [Fact]
  public void ArchiveErrors()
  {
    string path = Path.GetTempFileName();
    // 20 bytes hold one CArray.
    nint array = (nint) Module1.@new(20U), archive = (nint) Module1.ArchiveOpen(path, false);
    Module1.SetSize((PointerArray*) array, 3, -1);
    Module1.SerializePointerArray((PointerArray*) array, (CArchive*) archive);
    // A zero count does nothing, even with a null buffer; a nonzero one throws.
    Module1.SerializePointerElements((CArchive*) archive, null, 0);
    Assert.Throws<CInvalidArgException>(() => Module1.SerializePointerElements((CArchive*) archive, null, 2));
    Module1.ArchiveClose((CArchive*) archive);
    // Keeping only the first 9 bytes cuts the stored array short, so loading it fails with cause
    // 3.
    File.WriteAllBytes(path, File.ReadAllBytes(path)[..9]);
    archive = (nint) Module1.ArchiveOpen(path, true);
    Assert.Equal(3, Assert.Throws<CArchiveException>(() => Module1.SerializePointerArray((PointerArray*) array, (CArchive*) archive)).Cause);
  }

  [Fact]
  public void MoveAndDeleteFiles()
  {
    string from = Path.GetTempFileName(), to = from + ".moved", taken = Path.GetTempFileName();
    Assert.NotEqual(0, Module1.MoveFile(C(from), C(to)));
    Assert.True(File.Exists(to) && !File.Exists(from));
    // MoveFile fails when the target already exists, and the source stays where it was.
    Assert.True(Module1.MoveFile(C(to), C(taken)) == 0 && File.Exists(to));
    Assert.True(Module1.DeleteFile(C(to)) != 0 && !File.Exists(to));
    Assert.Equal(0, Module1.DeleteFile(C(to)));
  }

  [Fact]
  public void CompareStrings()
  {
    // Two CStrings of 4 bytes each, so strings + 1 is the second one.
    ATL.CString* strings = (ATL.CString*) Module1.@new(8U);
    int Compare(string a, string b)
    {
      Module1.SetString(strings, C(a));
      Module1.SetString(strings + 1, C(b));
      return Module1.CompareStrings(strings, strings + 1);
    }
    Assert.True(Compare("abc", "abd") < 0);
    Assert.Equal(0, Compare("abc", "abc"));
    Assert.True(Compare("b", "a") > 0);
  }

  [Fact]
  public void CriticalSectionLockDestroyLeavesAndDeletesBoth()
  {
    // Two critical sections of 24 bytes each, at offsets 0 and 24, both entered before the lock is
    // destroyed.
    CriticalSectionLock* sectionLock = (CriticalSectionLock*) Module1.@new(48U);
    for (int offset = 0; offset <= 24; offset += 24)
    {
      Module1.InitializeCriticalSection((_RTL_CRITICAL_SECTION*) ((nint) sectionLock + offset));
      Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*) ((nint) sectionLock + offset));
    }
    Module1.CriticalSectionLockDestroy(sectionLock);
    for (int offset = 0; offset <= 24; offset += 24)
    {
      nint section = (nint) sectionLock + offset;
      Assert.Equal(0, *(int*) (section + 12));
      // A deleted section is no longer known, so entering it again throws.
      Assert.Throws<KeyNotFoundException>(() => Module1.EnterCriticalSection((_RTL_CRITICAL_SECTION*) section));
    }
  }

  [Fact]
  public void ToolBarOptionsAreExchanged()
  {
    Run("type toolbar 1000 hello\ntype toolbar 1001 5000\nclick toolbar 1037\nclick toolbar 1022\n");
    nint toolBar = Window("toolbar");
    Assert.Equal(("hello", 5000, 1), (Text(toolBar + 240), *(int*) (toolBar + 532), *(int*) (toolBar + 512)));
    *(int*) (toolBar + 532) = 77;
    Module1.UpdateData((CWnd*) toolBar, 0);
    Assert.Equal("77", Module1.WindowsByName["toolbar"].Control(1001).Text);

    // 10000001 is one above the allowed maximum. "ten" is no integer at all.
    string output = Run("type toolbar 1001 10000001\nclick toolbar 1022\ntype toolbar 1001 ten\nclick toolbar 1022\n");
    Assert.Contains("MessageBox: Enter an integer between -1 and 10000000.", output);
    Assert.Contains("MessageBox: Enter an integer.", output);
    // Control 1001 still holds "ten", so saving fails again.
    Assert.Equal(0, Module1.UpdateData((CWnd*) Window("toolbar"), 1));
  }

  [Fact]
  public void ToolBarModesShowTheirControls()
  {
    // The second click on 1021 clears it, which is why the last checks read "000".
    string[] screens = Screens(Run(string.Concat(new[] { 1019, 1018, 1021, 1021 }.Select(id => $"click toolbar {id}\nscreen toolbar\n"))), "toolbar");
    // Whether each screen shows the first mode's group, and the checks of 1018, 1019 and 1021.
    string[] first = ["hidden", "shown", "hidden", "hidden"], checks = ["010", "100", "001", "000"];
    for (int i = 0; i < 4; i++)
    {
      Assert.All([1031, 1020, 1027, 1028, 1033, 1037], id => Assert.StartsWith(first[i], Control(screens[i], id)));
      Assert.All([1000, 1030, 1032], id => Assert.StartsWith(first[i] == "shown" ? "hidden" : "shown", Control(screens[i], id)));
      Assert.All([1024, 1040, 1041, 1042, 1043, 1044, 1045], id => Assert.StartsWith("hidden", Control(screens[i], id)));
      Assert.Equal(checks[i], Checks(screens[i], 1018, 1019, 1021));
    }
  }

  [Fact]
  public void ToolBarRadiosStayOpposite()
  {
    string[] screens = Screens(Run("click toolbar 1027\nscreen toolbar\nclick toolbar 1028\nscreen toolbar\n"), "toolbar");
    Assert.Equal(["10", "01"], screens.Select(screen => Checks(screen, 1027, 1028)));
  }

  [Theory]
  [InlineData("toolbar", 1022, 1026, 1035)]
  [InlineData("settings", 1028, 1031, 1033)]
  public void ExclusiveChecksClearTheOthers(string w, int first, int second, int third)
  {
    // The first click sets first before any screen is printed. The two last clicks on first check
    // it and then clear it, so the last screen shows no check.
    string input = $"show {w} 1\nclick {w} {first}\n" + string.Concat(new[] { second, third, first, first }.Select(id => $"click {w} {id}\nscreen {w}\n"));
    Assert.Equal(["010", "001", "100", "000"], Screens(Run(input), w).Select(screen => Checks(screen, first, second, third)));
  }

  [Fact]
  public void ToolBarForwardsItsInputToTheMainFrame()
  {
    // Only the two toolbar inputs print a forwarding line, for WM_SETTEXT (12) and BM_CLICK (245).
    // The "x" still reaches the edit and fails the exchange. The mouse input on view prints
    // nothing.
    string output = Run("type toolbar 1001 x\nclick toolbar 1022\nmouse view 1 1\n");
    Window toolBar = Module1.WindowsByName["toolbar"];
    Assert.Equal(
      $"\ntoolbar forwarded message 12 for window {toolBar.Control(1001).Handle}\n"
        + $"toolbar forwarded message 245 for window {toolBar.Control(1022).Handle}\nMessageBox: Enter an integer.\n",
      output);
  }
  [Fact]
  public void SettingsExchangeValidatesAndHandsKeysToDefault()
  {
    // 0 is below the range 1 to 300, and 201 in control 1002 is above 200. 300 is accepted.
    string output = Run("show settings 1\ntype settings 1000 0\nclick settings 1028\n"
      + "type settings 1000 300\ntype settings 1002 201\nclick settings 1028\nkey settings 13\nscreen settings\n");
    Assert.Contains("MessageBox: Enter an integer between 1 and 300.", output);
    Assert.Contains("MessageBox: Enter an integer between 5 and 200.", output);
    Assert.Equal(0, Module1.UpdateData((CWnd*) Window("settings"), 1));
    // WM_KEYDOWN (256) with key 13 is kept on the settings window itself.
    Assert.Contains(" 256:13,0", Screens(output, "settings")[0].Split('\n')[0]);
  }

  [Fact]
  public void RegistrationDialogIsCreatedAndExchanged()
  {
    string output = Run("type register 1000 Alice\ntype register 1001 KEY-1\nscreen register\n");
    // The WM_CREATE (1) that register received at creation is kept with wParam 0 and lParam 0.
    Assert.Contains(" 1:0,0", Screens(output, "register")[0].Split('\n')[0]);
    nint dialog = Window("register");
    Assert.Equal((1, "Alice", "KEY-1"), (Module1.UpdateData((CWnd*) dialog, 1), Text(dialog + 116), Text(dialog + 120)));
  }

  [Fact]
  public void SaveEmailDialogIsExchangedAndBound()
  {
    Run("type save 1000 found.txt\ntype save 1041 Sheet1\nclick save 1018\n");
    nint dialog = Window("save");
    Assert.Equal((1, "found.txt", "Sheet1", 1), (Module1.UpdateData((CWnd*) dialog, 1), Text(dialog + 116), Text(dialog + 204), *(int*) (dialog + 628)));
    // The member that each control is bound to.
    Assert.Equal([120, 208, 292, 376, 460, 544, 632], new[] { 1041, 1042, 1000, 1023, 1, 2, 1018 }.Select(id => (int) ((nint) Module1.GetDlgItem((CWnd*) dialog, id) - dialog)));
  }

  [Fact]
  public void ThreadListViewFillsItsSize()
  {
    string screen = Screens(Run("size list 1000 400\nscreen list\n"), "list")[0];
    Assert.Contains(" scroll=0 ", screen.Split('\n')[0]);
    // LVM_SETCOLUMNWIDTH (4126) is kept per column, here column 2 with width 620, and the list
    // fills the whole 1000 by 400 window.
    Assert.Matches(@"\n  1007 LIST shown check=0 rect=0,0,1000,400 .* 4126:2,620", screen);
    Assert.Equal(Window("list") + 156, (nint) Module1.GetDlgItem((CWnd*) Window("list"), 1007));
  }

  [Fact]
  public void SplitterMouseMessagesReachDefault()
  {
    string output = Run("mouse view 5 6\nmouse splitter 1 2\nscreen view\nscreen splitter\n");
    // lParam is y << 16 | x: 6 << 16 | 5 = 393221, and 2 << 16 | 1 = 131073.
    Assert.EndsWith(" 512:0,393221 513:1,393221", Screens(output, "view")[0].Split('\n')[0]);
    Assert.EndsWith(" 513:1,131073", Screens(output, "splitter")[0].Split('\n')[0]);
  }

  [Fact]
  public void StartOpensDialogsAndReportsBadInput()
  {
    string output = Run("screen settings\nshow settings 1\nscreen nowhere\nclick toolbar\nscreen settings\n");
    string[] screens = Screens(output, "settings");
    Assert.StartsWith(" hidden", screens[0]);
    // Both errors are printed between the first and second settings screen, so they end the first
    // one.
    Assert.EndsWith("input \"screen nowhere\": no window nowhere\ninput \"click toolbar\": a word is missing", screens[0]);
    Assert.StartsWith(" shown", screens[1]);
  }

  [Fact]
  public void ExitCleanupDestroysTheFoundLines()
  {
    // Empty input ends the message loop at once, after the start has set up foundLines.
    Run("");
    Module1.CStringArrayAdd((CStringArray*) Module1.foundLines, C("a@example.com"));
    Module1.RunExitHandlers();
    Assert.Equal((0, 0), (*(int*) ((nint) Module1.foundLines + 4), *(int*) ((nint) Module1.foundLines + 8)));
  }

  [Fact]
  public void SpiderReportsEachAddressOnceOnItsHost()
  {
    // Binding to port 0 finds a free port, which the listener then takes over.
    TcpListener probe = new(IPAddress.Loopback, 0);
    probe.Start();
    int port = ((IPEndPoint) probe.LocalEndpoint).Port;
    probe.Stop();
    Dictionary<string, string> pages = new()
    {
      ["/"] = $"a@example.com <a href=\"next.html\">next</a> <a href='http://localhost:{port}/other.html'>other</a>",
      ["/next.html"] = "<a href=\"/\">home</a> b@example.org a@example.com",
      ["/other.html"] = "c@example.net",
    };
    HttpListener listener = new();
    listener.Prefixes.Add($"http://127.0.0.1:{port}/");
    // Both host names are served. The spider must still not request other.html, whose link names
    // localhost instead of 127.0.0.1.
    listener.Prefixes.Add($"http://localhost:{port}/");
    listener.Start();
    List<string> requested = [];
    Task.Run(() =>
    {
      while (listener.IsListening)
      {
        HttpListenerContext context = listener.GetContext();
        requested.Add(context.Request.Url!.ToString());
        context.Response.OutputStream.Write(System.Text.Encoding.UTF8.GetBytes(pages[context.Request.Url.AbsolutePath]));
        context.Response.Close();
      }
    });
    string start = $"http://127.0.0.1:{port}/";
    Assert.Equal($"\na@example.com\nb@example.org\nspider finished: {start}\n", Run("", start));
    Assert.Equal([start, start + "next.html"], requested);
    listener.Stop();
    // The server has stopped, so this run fetches nothing and finds no address.
    Assert.Equal($"\nspider finished: {start}\n", Run("", start));
  }

  [Fact]
  public void SettingsApplyWritesSystemIni()
  {
    // The shipped system.ini is restored in finally, because these runs overwrite it.
    string path = Path.Combine(AppContext.BaseDirectory, "system.ini"), shipped = File.ReadAllText(path);
    try
    {
      Run("show settings 1\ntype settings 1000 120\nclick settings 1\n");
      Assert.Contains("\n1000=120\n", File.ReadAllText(path));
      // A new run reads the saved 120 back into control 1000.
      Assert.Contains("  1000 EDIT shown check=0 rect=0,0,0,0 scroll=0 text=\"120\"", Run("show settings 1\nscreen settings\n"));
      string saved = File.ReadAllText(path);
      Assert.All(["0", "301"], wrong => Assert.EndsWith(
        "MessageBox: Enter an integer between 1 and 300.\n", Run($"show settings 1\ntype settings 1000 {wrong}\nclick settings 1\n")));
      // Out-of-range values must leave the file as the valid run saved it.
      Assert.Equal(saved, File.ReadAllText(path));
    }
    finally
    {
      File.WriteAllText(path, shipped);
    }
  }
}

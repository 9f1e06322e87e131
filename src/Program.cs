using System.Runtime.InteropServices;
using System.Text;

/// <summary>The main frame: only its CWnd part is used.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CMainFrame { }

/// <summary>
/// The start: the main frame, the toolbar, the splitter with its two views and the dialogs, a spider
/// thread on the start address given, then the console message loop.
/// </summary>
internal partial class Module1
{
  // The lines that the spiders reported; ExitCleanup destroys the list at exit.
  internal static unsafe readonly CSortableStringArraySE* foundLines = (CSortableStringArraySE*) Module1.@new((uint) sizeof(CSortableStringArraySE));

  private static unsafe readonly CRuntimeClass* mainFrameClass = CRuntimeClass.New(
    "",
    (delegate* <CMainFrame*, AFX_MSGMAP*>) &Module1.MainFrameGetMessageMap);

  private static unsafe readonly AFX_MSGMAP* mainFrameMessageMap = AFX_MSGMAP.New(
    new(2026U, 0U, AfxSig.lwl, (delegate* <CMainFrame*, uint, int, int>) &Module1.MainFrameOnSpiderLine),
    new(2025U, 0U, AfxSig.lwl, (delegate* <CMainFrame*, uint, int, int>) &Module1.MainFrameOnSpiderDone),
    new(1031U, 0U, AfxSig.lwl, (delegate* <CMainFrame*, uint, int, int>) &Module1.MainFrameOnForwardedMessage));

  internal static unsafe AFX_MSGMAP* MainFrameGetMessageMap(CMainFrame* frame) => Module1.mainFrameMessageMap;

  /// <summary>lParam is the spider's tagThreadParams: +32 holds the line it found.</summary>
  internal static unsafe int MainFrameOnSpiderLine(CMainFrame* frame, uint wParam, int lParam)
  {
    sbyte* line = Module1.GetString((ATL.CSimpleString*) (lParam + 32));
    Console.WriteLine(Marshal.PtrToStringUTF8((nint) line));
    Module1.CStringArrayAdd((CStringArray*) Module1.foundLines, line);
    return 0;
  }

  /// <summary>lParam is the spider's tagThreadParams: +4 holds its start address.</summary>
  internal static unsafe int MainFrameOnSpiderDone(CMainFrame* frame, uint wParam, int lParam)
  {
    Console.WriteLine("spider finished: " + Marshal.PtrToStringUTF8((nint) Module1.GetString((ATL.CSimpleString*) (lParam + 4))));
    return 0;
  }

  /// <summary>lParam is the tagMSG that the toolbar forwarded.</summary>
  internal static unsafe int MainFrameOnForwardedMessage(CMainFrame* frame, uint wParam, int lParam)
  {
    tagMSG* message = (tagMSG*) lParam;
    Console.WriteLine($"toolbar forwarded message {message->message} for window {message->hwnd}");
    return 0;
  }

  internal static unsafe void ExitCleanup() => Module1.SortableStringArrayDestroy(Module1.foundLines);

  internal static unsafe int Main(string[] args)
  {
    CMainFrame* frame = Module1.New<CMainFrame>(Module1.mainFrameClass);
    MyOnTopToolBar* toolBar = Module1.New<MyOnTopToolBar>(Module1.ToolBarClass());
    CMySplitter* splitter = Module1.New<CMySplitter>(Module1.splitterClass);
    CFormView* list = (CFormView*) ((delegate* <CObject*>) Module1.ThreadListViewGetRuntimeClass()->m_pfnCreateObject)();
    CFormView* view = (CFormView*) ((delegate* <CObject*>) Module1.SplitterViewGetRuntimeClass()->m_pfnCreateObject)();
    fixed (byte* mainName = "main"u8, toolBarName = "toolbar"u8, splitterName = "splitter"u8, listName = "list"u8, viewName = "view"u8,
      settingsName = "settings"u8, registerName = "register"u8, saveName = "save"u8)
    {
      Module1.CWndCreate((CWnd*) frame, (sbyte*) mainName, null);
      // +292 is the window that the toolbar forwards its input to.
      *(int*) ((nint) toolBar + 292) = *(int*) ((nint) frame + 32);
      Module1.ToolBarCreate(toolBar, null, (sbyte*) toolBarName, 0U, null, (CWnd*) frame, 0U, null);
      Module1.CWndCreate((CWnd*) splitter, (sbyte*) splitterName, (CWnd*) frame);
      Module1.Create(list, null, (sbyte*) listName, 0U, null, (CWnd*) splitter, 0U, null);
      Module1.Create(view, null, (sbyte*) viewName, 0U, null, (CWnd*) splitter, 0U, null);
      Module1.CWndCreate((CWnd*) Module1.New<SetSystemini>(Module1.setSysteminiClass), (sbyte*) settingsName, (CWnd*) frame);
      Module1.CWndCreate((CWnd*) Module1.New<RegisterMySoft>(Module1.RegisterMySoftClass()), (sbyte*) registerName, (CWnd*) frame);
      Module1.CWndCreate((CWnd*) Module1.New<SaveEmail>(Module1.saveEmailClass), (sbyte*) saveName, (CWnd*) frame);
    }
    Module1.ShowWindow((CWnd*) frame, 1);
    Module1.ShowWindow((CWnd*) toolBar, 1);
    Module1.ShowWindow((CWnd*) splitter, 1);
    Module1.ShowWindow((CWnd*) list, 1);
    Module1.ShowWindow((CWnd*) view, 1);
    Module1.RegisterExitCleanup();
    if (args.Length > 0)
    {
      tagThreadParams* threadParams = (tagThreadParams*) Module1.@new((uint) sizeof(tagThreadParams));
      // +0 the window to notify, +4 the start address, +8 the CSpiderThread.
      *(int*) threadParams = *(int*) ((nint) frame + 32);
      fixed (byte* address = Encoding.UTF8.GetBytes(args[0] + "\0"))
        Module1.SetString((ATL.CString*) ((nint) threadParams + 4), (sbyte*) address);
      *(int*) ((nint) threadParams + 8) = (int) Module1.@new((uint) sizeof(CSpiderThread));
      Module1.AfxBeginThread(&Module1.SpiderThreadProc, threadParams);
    }
    Module1.RunMessageLoop();
    return 0;
  }
}

using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 632)]
internal struct MyOnTopToolBar { }

[StructLayout(LayoutKind.Sequential, Size = 280)]
internal struct SetSystemini { }

[StructLayout(LayoutKind.Sequential, Size = 124)]
internal struct RegisterMySoft { }

[StructLayout(LayoutKind.Sequential, Size = 716)]
internal struct SaveEmail { }

[StructLayout(LayoutKind.Sequential, Size = 248)]
internal struct MyThreadListView { }

[StructLayout(LayoutKind.Sequential, Size = 308)]
internal struct CSplitterView { }

/// <summary>Only its CWnd part is used: +0 the class, +32 the window handle.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CMySplitter { }

internal struct CSpiderThread { }

/// <summary>+0 window to notify, +4 CString start address, +8 CSpiderThread* as int, +32 CString line.</summary>
[StructLayout(LayoutKind.Sequential, Size = 36)]
internal struct tagThreadParams { }

/// <summary>A CStringArray.</summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CSortableStringArraySE { }

/// <summary>Two critical sections, the second at +24.</summary>
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct CriticalSectionLock { }

/// <summary>
/// The own window classes: each object holds its CRuntimeClass at +0, set by its constructor. The
/// templates list the controls of each form and dialog by kind.
/// </summary>
internal partial class Module1
{
  private static unsafe readonly CRuntimeClass* toolBarClass = CRuntimeClass.New(
    "EDIT 1000-1003 1020 CHECK 1018 1019 1021 1022 1026 1035 1037-1039 RADIO 1027 1028 STATIC 1023-1025 1030-1034 1036 1040-1045",
    (delegate* <MyOnTopToolBar*, AFX_MSGMAP*>) &Module1.ToolBarGetMessageMap,
    doDataExchange: (delegate* <MyOnTopToolBar*, CDataExchange*, void>) &Module1.ToolBarDoDataExchange,
    preTranslateMessage: (delegate* <MyOnTopToolBar*, tagMSG*, int>) &Module1.ToolBarPreTranslateMessage);

  private static unsafe readonly CRuntimeClass* threadListViewClass = CRuntimeClass.New(
    "LIST 1007",
    (delegate* <MyThreadListView*, AFX_MSGMAP*>) &Module1.ThreadListViewGetMessageMap,
    (delegate* <CObject*>) &Module1.ThreadListViewCreateObject,
    (delegate* <MyThreadListView*, CDataExchange*, void>) &Module1.ThreadListViewDoDataExchange);

  private static unsafe readonly CRuntimeClass* registerMySoftClass = CRuntimeClass.New(
    "EDIT 1000 1001 BUTTON 1 2",
    (delegate* <RegisterMySoft*, AFX_MSGMAP*>) &Module1.RegisterMySoftGetMessageMap,
    doDataExchange: (delegate* <RegisterMySoft*, CDataExchange*, void>) &Module1.RegisterMySoftDoDataExchange);

  private static unsafe readonly CRuntimeClass* saveEmailClass = CRuntimeClass.New(
    "EDIT 1000 COMBO 1041 STATIC 1042 1023 BUTTON 1 2 CHECK 1018",
    (delegate* <SaveEmail*, AFX_MSGMAP*>) &Module1.SaveEmailGetMessageMap,
    doDataExchange: (delegate* <SaveEmail*, CDataExchange*, void>) &Module1.SaveEmailDoDataExchange);

  private static unsafe readonly CRuntimeClass* setSysteminiClass = CRuntimeClass.New(
    "EDIT 1000-1002 1020 1021 1024 1025 1027 1029 1030 1034-1036 1042-1046 1052-1056"
      + " CHECK 1018 1019 1022 1023 1026 1028 1031 1033 1037-1041 1047-1051 BUTTON 1 2",
    (delegate* <SetSystemini*, AFX_MSGMAP*>) &Module1.SetSysteminiGetMessageMap,
    doDataExchange: (delegate* <SetSystemini*, CDataExchange*, void>) &Module1.SetSysteminiDoDataExchange,
    onInitDialog: (delegate* <SetSystemini*, int>) &Module1.SetSysteminiOnInitDialog,
    windowProc: (delegate* <SetSystemini*, uint, uint, int, int>) &Module1.SetSysteminiWindowProc);

  private static unsafe readonly CRuntimeClass* splitterViewClass = CRuntimeClass.New(
    "",
    (delegate* <CSplitterView*, AFX_MSGMAP*>) &Module1.SplitterViewGetMessageMap,
    (delegate* <CObject*>) &Module1.SplitterViewCreateObject);

  private static unsafe readonly CRuntimeClass* splitterClass = CRuntimeClass.New(
    "",
    (delegate* <CMySplitter*, AFX_MSGMAP*>) &Module1.SplitterGetMessageMap);

  private static unsafe readonly AFX_MSGMAP* toolBarMessageMap = AFX_MSGMAP.New(
    new(WM_SHOWWINDOW, 0U, AfxSig.vbw, (delegate* <MyOnTopToolBar*, int, uint, void>) &Module1.ToolBarOnShowWindow),
    new(WM_COMMAND, 1018U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnFirstModeCheck),
    new(WM_COMMAND, 1019U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnSecondModeCheck),
    new(WM_COMMAND, 1021U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnThirdModeCheck),
    new(WM_COMMAND, 1027U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnFirstRadio),
    new(WM_COMMAND, 1028U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnSecondRadio),
    new(WM_COMMAND, 1022U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnFirstExclusiveCheck),
    new(WM_COMMAND, 1026U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnSecondExclusiveCheck),
    new(WM_COMMAND, 1035U, AfxSig.vv, (delegate* <MyOnTopToolBar*, void>) &Module1.ToolBarOnThirdExclusiveCheck));

  private static unsafe readonly AFX_MSGMAP* splitterMessageMap = AFX_MSGMAP.New(
    new AFX_MSGMAP_ENTRY(WM_LBUTTONDOWN, 0U, AfxSig.vwp, (delegate* <CMySplitter*, uint, CPoint, void>) &Module1.SplitterOnMouse));

  private static unsafe readonly AFX_MSGMAP* threadListViewMessageMap = AFX_MSGMAP.New(
    new(WM_SIZE, 0U, AfxSig.vwii, (delegate* <MyThreadListView*, uint, int, int, void>) &Module1.ThreadListViewOnSize),
    new(WM_ERASEBKGND, 0U, AfxSig.bD, (delegate* <MyThreadListView*, CDC*, int>) &Module1.ThreadListViewOnEraseBkgnd),
    new(WM_TIMER, 0U, AfxSig.vw, (delegate* <MyThreadListView*, uint, void>) &Module1.ThreadListViewOnTimer),
    new(WM_PAINT, 0U, AfxSig.vv, (delegate* <MyThreadListView*, void>) &Module1.ThreadListViewDefaultHandler));

  private static unsafe readonly AFX_MSGMAP* registerMySoftMessageMap = AFX_MSGMAP.New(
    new AFX_MSGMAP_ENTRY(WM_CREATE, 0U, AfxSig.@is, (delegate* <RegisterMySoft*, tagCREATESTRUCTA*, int>) &Module1.RegisterMySoftOnCreate));

  private static unsafe readonly AFX_MSGMAP* emptyMessageMap = AFX_MSGMAP.New();

  private static unsafe readonly AFX_MSGMAP* setSysteminiMessageMap = AFX_MSGMAP.New(
    new(WM_SHOWWINDOW, 0U, AfxSig.vbw, (delegate* <SetSystemini*, int, uint, void>) &Module1.SetSysteminiOnShowWindow),
    new(WM_KEYDOWN, 0U, AfxSig.vwww, (delegate* <SetSystemini*, uint, uint, uint, void>) &Module1.SetSysteminiOnKeyDown),
    new(WM_COMMAND, 1028U, AfxSig.vv, (delegate* <SetSystemini*, void>) &Module1.SetSysteminiOnFirstExclusiveCheck),
    new(WM_COMMAND, 1031U, AfxSig.vv, (delegate* <SetSystemini*, void>) &Module1.SetSysteminiOnSecondExclusiveCheck),
    new(WM_COMMAND, 1033U, AfxSig.vv, (delegate* <SetSystemini*, void>) &Module1.SetSysteminiOnThirdExclusiveCheck),
    // 1 is IDOK.
    new(WM_COMMAND, 1U, AfxSig.vv, (delegate* <SetSystemini*, void>) &Module1.SetSysteminiOnApply));

  private static unsafe readonly AFX_MSGMAP* splitterViewMessageMap = AFX_MSGMAP.New(
    new(WM_LBUTTONDOWN, 0U, AfxSig.vwp, (delegate* <CSplitterView*, uint, CPoint, void>) &Module1.SplitterViewOnFirstMouseEvent),
    new(WM_MOUSEMOVE, 0U, AfxSig.vwp, (delegate* <CSplitterView*, uint, CPoint, void>) &Module1.SplitterViewOnSecondMouseEvent));

  internal static unsafe AFX_MSGMAP* ToolBarMessageMap() => Module1.toolBarMessageMap;

  internal static unsafe AFX_MSGMAP* SplitterMessageMap() => Module1.splitterMessageMap;

  internal static unsafe AFX_MSGMAP* ThreadListViewMessageMap() => Module1.threadListViewMessageMap;

  internal static unsafe AFX_MSGMAP* RegisterMySoftMessageMap() => Module1.registerMySoftMessageMap;

  internal static unsafe AFX_MSGMAP* SaveEmailMessageMap() => Module1.emptyMessageMap;

  internal static unsafe AFX_MSGMAP* SetSysteminiMessageMap() => Module1.setSysteminiMessageMap;

  internal static unsafe AFX_MSGMAP* SplitterViewMessageMap() => Module1.splitterViewMessageMap;

  internal static unsafe AFX_MSGMAP* SpiderThreadMessageMap() => Module1.emptyMessageMap;

  internal static unsafe CRuntimeClass* ToolBarClass() => Module1.toolBarClass;

  internal static unsafe CRuntimeClass* ThreadListViewClass() => Module1.threadListViewClass;

  internal static unsafe CRuntimeClass* RegisterMySoftClass() => Module1.registerMySoftClass;

  internal static unsafe CRuntimeClass* SplitterViewClass() => Module1.splitterViewClass;

  /// <summary>A new object of an own class: zeroed, with its class at +0.</summary>
  internal static unsafe T* New<T>(CRuntimeClass* runtimeClass) where T : unmanaged
  {
    return Module1.Construct((T*) Module1.@new((uint) sizeof(T)), runtimeClass);
  }

  private static unsafe T* Construct<T>(T* memory, CRuntimeClass* runtimeClass) where T : unmanaged
  {
    *(int*) memory = (int) runtimeClass;
    return memory;
  }

  internal static unsafe MyThreadListView* ThreadListViewConstruct(MyThreadListView* view) => Module1.Construct(view, Module1.ThreadListViewClass());

  internal static unsafe CSplitterView* SplitterViewConstruct(CSplitterView* view) => Module1.Construct(view, Module1.SplitterViewClass());

  /// <summary>The records are 4-byte values, copied as SerializePointerElements copies pointers.</summary>
  internal static unsafe void SerializeRecordElements(CArchive* ar, int pElements, int nCount)
  {
    Module1.SerializePointerElements(ar, (void**) pElements, nCount);
  }
}

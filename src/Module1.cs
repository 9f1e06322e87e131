internal partial class Module1
{
  internal static unsafe void ToolBarDoDataExchange(MyOnTopToolBar* toolBar, CDataExchange* pDX)
  {
    DDX_Control((CDataExchange*) pDX, 1025, (CWnd*) ((nint) toolBar + 156));
    DDX_Text((CDataExchange*) pDX, 1000, (ATL.CString*) ((nint) toolBar + 240));
    DDX_Check((CDataExchange*) pDX, 1018, (int*) ((nint) toolBar + 244));
    // 1027 and 1028 are exchanged as separate radio groups, each into its own int. The radio
    // handlers below keep the two ints opposite.
    DDX_Radio((CDataExchange*) pDX, 1027, (int*) ((nint) toolBar + 248));
    DDX_Radio((CDataExchange*) pDX, 1028, (int*) ((nint) toolBar + 252));
    DDX_Text((CDataExchange*) pDX, 1020, (ATL.CString*) ((nint) toolBar + 256));
    DDX_Check((CDataExchange*) pDX, 1019, (int*) ((nint) toolBar + 504));
    DDX_Check((CDataExchange*) pDX, 1021, (int*) ((nint) toolBar + 508));
    DDX_Check((CDataExchange*) pDX, 1037, (int*) ((nint) toolBar + 512));
    DDX_Check((CDataExchange*) pDX, 1039, (int*) ((nint) toolBar + 516));
    DDX_Check((CDataExchange*) pDX, 1038, (int*) ((nint) toolBar + 520));
    DDX_Text((CDataExchange*) pDX, 1003, (ATL.CString*) ((nint) toolBar + 524));
    DDX_Text((CDataExchange*) pDX, 1002, (ATL.CString*) ((nint) toolBar + 528));
    int* limitField = (int*) ((nint) toolBar + 532);
    DDX_Text((CDataExchange*) pDX, 1001, limitField);
    // On save the limit must lie in -1..10000000. A value outside that range stops the exchange at
    // this field.
    DDV_MinMaxInt((CDataExchange*) pDX, *limitField, -1, 10000000);
    DDX_Check((CDataExchange*) pDX, 1022, (int*) ((nint) toolBar + 536));
    DDX_Check((CDataExchange*) pDX, 1026, (int*) ((nint) toolBar + 540));
    DDX_Check((CDataExchange*) pDX, 1035, (int*) ((nint) toolBar + 544));
    DDX_Control((CDataExchange*) pDX, 1044, (CWnd*) ((nint) toolBar + 548));
  }

  internal static unsafe AFX_MSGMAP* ToolBarGetMessageMap(MyOnTopToolBar* toolBar) => Module1.ToolBarMessageMap();

  /// <summary>
  /// Hides every option control. This always returns 1.
  /// </summary>
  internal static unsafe int ToolBarHideControls(MyOnTopToolBar* toolBar)
  {
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1000), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1030), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1032), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1031), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1020), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1027), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1028), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1033), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1037), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1018), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1019), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1021), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1022), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1026), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1035), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1038), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1039), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1034), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1036), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1001), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1002), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1003), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1045), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1040), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1041), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1042), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1043), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1023), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1024), 0);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1044), 0);
    return 1;
  }

  internal static unsafe void ToolBarOnShowWindow(MyOnTopToolBar* toolBar, int bShow, uint nStatus)
  {
    Module1.Default((CWnd*) toolBar);
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe void ToolBarOnFirstRadio(MyOnTopToolBar* toolBar)
  {
    Module1.UpdateData((CWnd*) toolBar, 1);
    // Keeps +248 and +252 complementary. When one holds 0 the other is set to 1, and otherwise to
    // 0.
    if (*(int*) ((nint) toolBar + 248) == 0)
      *(int*) ((nint) toolBar + 252) = 1;
    else
      *(int*) ((nint) toolBar + 252) = 0;
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe void ToolBarOnSecondRadio(MyOnTopToolBar* toolBar)
  {
    Module1.UpdateData((CWnd*) toolBar, 1);
    if (*(int*) ((nint) toolBar + 252) == 0)
      *(int*) ((nint) toolBar + 248) = 1;
    else
      *(int*) ((nint) toolBar + 248) = 0;
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe void ToolBarEmptyHandler(MyOnTopToolBar* toolBar)
  {
  }

  internal static unsafe int ToolBarCreate(
    MyOnTopToolBar* toolBar,
    sbyte* lpszClassName,
    sbyte* lpszWindowName,
    uint dwStyle,
    tagRECT* rect,
    CWnd* pParentWnd,
    uint nID,
    CCreateContext* pContext)
  {
    return Module1.Create((CFormView*) toolBar, lpszClassName, lpszWindowName, dwStyle, rect, pParentWnd, nID, pContext);
  }

  internal static unsafe int ToolBarPreTranslateMessage(MyOnTopToolBar* toolBar, tagMSG* pMsg)
  {
    // Every message is sent on to the window whose handle is stored at +292 before the form view
    // handles it. SendMessage blocks until that window returns.
    Module1.SendMessageA(*(int*) ((nint) toolBar + 292), 1031U, 0U, pMsg);
    return Module1.PreTranslateMessage((CFormView*) toolBar, pMsg);
  }

  /// <summary>
  /// The flags at +244, +504 and +508 select one of three modes. Setting one clears the other two,
  /// and the matching group of controls is shown again after everything was hidden.
  /// </summary>
  internal static unsafe void ToolBarOnFirstModeCheck(MyOnTopToolBar* toolBar)
  {
    Module1.ToolBarHideControls(toolBar);
    Module1.UpdateData((CWnd*) toolBar, 1);
    int isChecked = *(int*) ((nint) toolBar + 244);
    // Only this mode shows 1031, 1020, 1027, 1028, 1033 and 1037, and it hides the 1000/1030/1032
    // group.
    if (isChecked == 1)
    {
      *(int*) ((nint) toolBar + 504) = 0;
      *(int*) ((nint) toolBar + 508) = 0;
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1031), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1020), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1027), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1028), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1033), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1037), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1000), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1030), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1032), 0);
    }
    else if (*(int*) ((nint) toolBar + 504) == 0 && *(int*) ((nint) toolBar + 508) == 0 && isChecked == 0)
    {
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1031), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1020), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1027), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1028), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1033), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1037), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1000), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1030), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1032), 1);
    }
    // These controls are shown in every mode. 1024, 1044 and 1040–1045 are not shown again here
    // and stay hidden.
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1018), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1019), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1021), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1022), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1026), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1035), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1038), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1039), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1034), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1036), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1001), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1002), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1003), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1023), 1);
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe void ToolBarOnSecondModeCheck(MyOnTopToolBar* toolBar)
  {
    Module1.ToolBarHideControls(toolBar);
    Module1.UpdateData((CWnd*) toolBar, 1);
    int isChecked = *(int*) ((nint) toolBar + 504);
    // In this mode, unlike the first, the 1031 group stays hidden and 1000, 1030 and 1032 are
    // shown.
    if (isChecked == 1)
    {
      *(int*) ((nint) toolBar + 244) = 0;
      *(int*) ((nint) toolBar + 508) = 0;
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1031), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1020), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1027), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1028), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1033), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1037), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1000), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1030), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1032), 1);
    }
    else if (isChecked == 0 && *(int*) ((nint) toolBar + 508) == 0 && *(int*) ((nint) toolBar + 244) == 0)
    {
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1031), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1020), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1027), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1028), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1033), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1037), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1000), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1030), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1032), 1);
    }
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1018), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1019), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1021), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1022), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1026), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1035), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1038), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1039), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1034), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1036), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1001), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1002), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1003), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1023), 1);
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe void ToolBarOnThirdModeCheck(MyOnTopToolBar* toolBar)
  {
    Module1.ToolBarHideControls(toolBar);
    Module1.UpdateData((CWnd*) toolBar, 1);
    int isChecked = *(int*) ((nint) toolBar + 508);
    // This mode shows the same controls as the second mode.
    if (isChecked == 1)
    {
      *(int*) ((nint) toolBar + 244) = 0;
      *(int*) ((nint) toolBar + 504) = 0;
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1031), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1020), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1027), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1028), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1033), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1037), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1000), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1030), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1032), 1);
    }
    else if (*(int*) ((nint) toolBar + 504) == 0 && isChecked == 0 && *(int*) ((nint) toolBar + 244) == 0)
    {
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1031), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1020), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1027), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1028), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1033), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1037), 0);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1000), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1030), 1);
      Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1032), 1);
    }
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1018), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1019), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1021), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1022), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1026), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1035), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1038), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1039), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1034), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1036), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1001), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1002), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1003), 1);
    Module1.ShowWindow(Module1.GetDlgItem((CWnd*) toolBar, 1023), 1);
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  /// <summary>
  /// Setting +536 clears +540 and +544. Clearing it leaves the others alone, so all three can end
  /// up 0.
  /// </summary>
  internal static unsafe void ToolBarOnFirstExclusiveCheck(MyOnTopToolBar* toolBar)
  {
    Module1.UpdateData((CWnd*) toolBar, 1);
    if (*(int*) ((nint) toolBar + 536) != 0)
    {
      *(int*) ((nint) toolBar + 540) = 0;
      *(int*) ((nint) toolBar + 544) = 0;
    }
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe void ToolBarOnSecondExclusiveCheck(MyOnTopToolBar* toolBar)
  {
    Module1.UpdateData((CWnd*) toolBar, 1);
    if (*(int*) ((nint) toolBar + 540) != 0)
    {
      *(int*) ((nint) toolBar + 536) = 0;
      *(int*) ((nint) toolBar + 544) = 0;
    }
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe void ToolBarOnThirdExclusiveCheck(MyOnTopToolBar* toolBar)
  {
    Module1.UpdateData((CWnd*) toolBar, 1);
    if (*(int*) ((nint) toolBar + 544) != 0)
    {
      *(int*) ((nint) toolBar + 536) = 0;
      *(int*) ((nint) toolBar + 540) = 0;
    }
    Module1.UpdateData((CWnd*) toolBar, 0);
  }

  internal static unsafe int MoveFile(sbyte* lpExistingFileName, sbyte* lpNewFileName)
  {
    // Uses the ANSI API, so the paths are narrow strings. Like MoveFileA, this fails if the new
    // name already exists, and it returns 0 on failure.
    return Module1.MoveFileA(lpExistingFileName, lpNewFileName);
  }

  internal static unsafe int DeleteFile(sbyte* lpFileName) => Module1.DeleteFileA(lpFileName);

  internal static unsafe void ButtonSetStyle(CButton* button, uint nStyle, int bRedraw)
  {
    // 244 is BM_SETSTYLE. wParam carries the new style and lParam the redraw flag.
    Module1.SendMessageA(*(int*) ((nint) button + 32), 244U, nStyle, bRedraw);
  }

  internal static unsafe CRuntimeClass* ToolBarGetRuntimeClass() => Module1.ToolBarClass();

  internal static unsafe AFX_MSGMAP* SplitterGetMessageMap(CMySplitter* splitter) => Module1.SplitterMessageMap();

  internal static unsafe void SplitterOnMouse(CMySplitter* splitter, uint nFlags, CPoint point)
  {
    Module1.Default((CWnd*) splitter);
  }

  /// <summary>
  /// Allocates exactly 248 bytes for the view, so this must match the type's size. If construction
  /// throws, the finally block frees the memory. If allocation returns null, the result is null.
  /// </summary>
  internal static unsafe CObject* ThreadListViewCreateObject()
  {
    MyThreadListView* memory = (MyThreadListView*) Module1.@new(248U);
    bool constructed = false;
    MyThreadListView* view;
    try
    {
      view = memory != null ? Module1.ThreadListViewConstruct(memory) : null;
      constructed = true;
    }
    finally
    {
      if (!constructed)
        Module1.___CxxCallUnwindDelDtor((delegate* <void*, void>) &Module1.delete, memory);
    }
    return (CObject*) view;
  }

  internal static unsafe CRuntimeClass* ThreadListViewGetRuntimeClass() => Module1.ThreadListViewClass();

  internal static unsafe void ThreadListViewDoDataExchange(MyThreadListView* view, CDataExchange* pDX)
  {
    DDX_Control((CDataExchange*) pDX, 1007, (CWnd*) ((nint) view + 156));
  }

  internal static unsafe AFX_MSGMAP* ThreadListViewGetMessageMap(MyThreadListView* view) => Module1.ThreadListViewMessageMap();

  /// <summary>
  /// Hides both scroll bars, vertical (1) and horizontal (0), then stretches the list control over
  /// the whole client area.
  /// </summary>
  internal static unsafe void ThreadListViewOnSize(MyThreadListView* view, uint nType, int cx, int cy)
  {
    Module1.OnSize((CScrollView*) view, nType, cx, cy);
    Module1.ShowScrollBar(*(int*) ((nint) view + 32), 1, 0);
    Module1.ShowScrollBar(*(int*) ((nint) view + 32), 0, 0);
    // Sizing messages can arrive before the view or its list control have window handles. Both
    // checks return early in that case.
    if (*(int*) ((nint) view + 32) == 0)
      return;
    CWnd* listControl = (CWnd*) ((nint) view + 156);
    if (listControl == null || *(int*) ((nint) listControl + 32) == 0)
      return;
    Module1.MoveWindow(listControl, 0, 0, cx, cy, 1);
    // +188 is the handle of the list control embedded at +156. Column 2 gets the width left after
    // 380 pixels, sent as its low 16 bits. Example: cx = 1000 gives 620.
    Module1.SendMessageA(*(int*) ((nint) view + 188), LVM_SETCOLUMNWIDTH, 2U, (uint) (ushort) (cx - 380));
  }

  internal static unsafe void ThreadListViewOnUpdate(MyThreadListView* view, CView* pSender, int lHint, CObject* pHint)
  {
  }

  internal static unsafe int ThreadListViewOnEraseBkgnd(MyThreadListView* view, CDC* pDC) => Module1.Default((CWnd*) view);

  internal static unsafe void ThreadListViewOnTimer(MyThreadListView* view, uint nIDEvent) => Module1.Default((CWnd*) view);

  internal static unsafe void ThreadListViewDefaultHandler(MyThreadListView* view) => Module1.Default((CWnd*) view);

  internal static unsafe CRuntimeClass* RegisterMySoftGetRuntimeClass() => Module1.RegisterMySoftClass();

  internal static unsafe void RegisterMySoftDoDataExchange(RegisterMySoft* dialog, CDataExchange* pDX)
  {
    DDX_Text((CDataExchange*) pDX, 1000, (ATL.CString*) ((nint) dialog + 116));
    DDX_Text((CDataExchange*) pDX, 1001, (ATL.CString*) ((nint) dialog + 120));
  }

  internal static unsafe AFX_MSGMAP* RegisterMySoftGetMessageMap(RegisterMySoft* dialog) => Module1.RegisterMySoftMessageMap();

  /// <summary>
  /// Returns 0 to go on creating the window and -1 to cancel when Default returns -1.
  /// </summary>
  internal static unsafe int RegisterMySoftOnCreate(RegisterMySoft* dialog, tagCREATESTRUCTA* lpCreateStruct)
  {
    return Module1.Default((CWnd*) dialog) == -1 ? -1 : 0;
  }

  internal static unsafe int CompareStrings(ATL.CString* pstr1, ATL.CString* pstr2)
  {
    return Module1.Compare(pstr1, Module1.GetString((ATL.CSimpleString*) pstr2));
  }

  internal static unsafe CRuntimeClass* RegisterMySoftGetBaseClass() => Module1.RegisterMySoftClass();

  internal static unsafe void SaveEmailDoDataExchange(SaveEmail* dialog, CDataExchange* pDX)
  {
    DDX_Text((CDataExchange*) pDX, 1000, (ATL.CString*) ((nint) dialog + 116));
    // 1041 is bound both as a control object and as combo box text. 1000 and 1018 are likewise
    // bound twice, as a value and as a control.
    DDX_Control((CDataExchange*) pDX, 1041, (CWnd*) ((nint) dialog + 120));
    DDX_CBString((CDataExchange*) pDX, 1041, (ATL.CString*) ((nint) dialog + 204));
    DDX_Control((CDataExchange*) pDX, 1042, (CWnd*) ((nint) dialog + 208));
    DDX_Control((CDataExchange*) pDX, 1000, (CWnd*) ((nint) dialog + 292));
    DDX_Control((CDataExchange*) pDX, 1023, (CWnd*) ((nint) dialog + 376));
    DDX_Control((CDataExchange*) pDX, 1, (CWnd*) ((nint) dialog + 460));
    DDX_Control((CDataExchange*) pDX, 2, (CWnd*) ((nint) dialog + 544));
    DDX_Check((CDataExchange*) pDX, 1018, (int*) ((nint) dialog + 628));
    DDX_Control((CDataExchange*) pDX, 1018, (CWnd*) ((nint) dialog + 632));
  }

  internal static unsafe AFX_MSGMAP* SaveEmailGetMessageMap(SaveEmail* dialog) => Module1.SaveEmailMessageMap();

  internal static unsafe void SaveEmailEmptyHandler(SaveEmail* dialog)
  {
  }

  internal static unsafe void SortableStringArrayDestroy(CSortableStringArraySE* array)
  {
    Module1.CStringArrayDestroy((CStringArray*) array);
  }

  internal static unsafe void ProgressSetRange(CProgressCtrl* progress, short nLower, short nUpper)
  {
    // 1025 is PBM_SETRANGE. lParam holds the lower bound in the low word and the upper bound in
    // the high word, so 0..100 packs to 0x00640000. Each bound is limited to 16 bits.
    Module1.SendMessageA(*(int*) ((nint) progress + 32), 1025U, 0U, (uint) (ushort) nUpper << 16 | (uint) (ushort) nLower);
  }

  internal static unsafe void SetSysteminiDoDataExchange(SetSystemini* dialog, CDataExchange* pDX)
  {
    int* firstNumberField = (int*) ((nint) dialog + 116);
    DDX_Text((CDataExchange*) pDX, 1000, firstNumberField);
    // On save the first number must be 1..300, so a validated save never leaves 0 at +116.
    DDV_MinMaxInt((CDataExchange*) pDX, *firstNumberField, 1, 300);
    DDX_Check((CDataExchange*) pDX, 1018, (int*) ((nint) dialog + 120));
    DDX_Text((CDataExchange*) pDX, 1020, (ATL.CString*) ((nint) dialog + 124));
    DDX_Check((CDataExchange*) pDX, 1019, (int*) ((nint) dialog + 128));
    DDX_Text((CDataExchange*) pDX, 1021, (ATL.CString*) ((nint) dialog + 132));
    DDX_Check((CDataExchange*) pDX, 1022, (int*) ((nint) dialog + 136));
    DDX_Text((CDataExchange*) pDX, 1024, (ATL.CString*) ((nint) dialog + 140));
    DDX_Check((CDataExchange*) pDX, 1023, (int*) ((nint) dialog + 144));
    DDX_Text((CDataExchange*) pDX, 1025, (ATL.CString*) ((nint) dialog + 148));
    DDX_Check((CDataExchange*) pDX, 1026, (int*) ((nint) dialog + 152));
    DDX_Text((CDataExchange*) pDX, 1027, (ATL.CString*) ((nint) dialog + 156));
    DDX_Text((CDataExchange*) pDX, 1001, (ATL.CString*) ((nint) dialog + 160));
    DDX_Check((CDataExchange*) pDX, 1028, (int*) ((nint) dialog + 164));
    DDX_Check((CDataExchange*) pDX, 1031, (int*) ((nint) dialog + 168));
    DDX_Check((CDataExchange*) pDX, 1033, (int*) ((nint) dialog + 172));
    int* secondNumberField = (int*) ((nint) dialog + 176);
    DDX_Text((CDataExchange*) pDX, 1002, secondNumberField);
    // On save the second number must be 5..200.
    DDV_MinMaxInt((CDataExchange*) pDX, *secondNumberField, 5, 200);
    DDX_Check((CDataExchange*) pDX, 1047, (int*) ((nint) dialog + 180));
    DDX_Check((CDataExchange*) pDX, 1048, (int*) ((nint) dialog + 184));
    DDX_Check((CDataExchange*) pDX, 1049, (int*) ((nint) dialog + 188));
    DDX_Check((CDataExchange*) pDX, 1050, (int*) ((nint) dialog + 192));
    DDX_Check((CDataExchange*) pDX, 1051, (int*) ((nint) dialog + 196));
    DDX_Check((CDataExchange*) pDX, 1037, (int*) ((nint) dialog + 200));
    DDX_Check((CDataExchange*) pDX, 1038, (int*) ((nint) dialog + 204));
    DDX_Check((CDataExchange*) pDX, 1039, (int*) ((nint) dialog + 208));
    DDX_Check((CDataExchange*) pDX, 1040, (int*) ((nint) dialog + 212));
    DDX_Check((CDataExchange*) pDX, 1041, (int*) ((nint) dialog + 216));
    DDX_Text((CDataExchange*) pDX, 1042, (ATL.CString*) ((nint) dialog + 220));
    DDX_Text((CDataExchange*) pDX, 1043, (ATL.CString*) ((nint) dialog + 224));
    DDX_Text((CDataExchange*) pDX, 1044, (ATL.CString*) ((nint) dialog + 228));
    DDX_Text((CDataExchange*) pDX, 1045, (ATL.CString*) ((nint) dialog + 232));
    DDX_Text((CDataExchange*) pDX, 1046, (ATL.CString*) ((nint) dialog + 236));
    DDX_Text((CDataExchange*) pDX, 1052, (ATL.CString*) ((nint) dialog + 240));
    DDX_Text((CDataExchange*) pDX, 1053, (ATL.CString*) ((nint) dialog + 244));
    DDX_Text((CDataExchange*) pDX, 1054, (ATL.CString*) ((nint) dialog + 248));
    DDX_Text((CDataExchange*) pDX, 1055, (ATL.CString*) ((nint) dialog + 252));
    DDX_Text((CDataExchange*) pDX, 1056, (ATL.CString*) ((nint) dialog + 256));
    DDX_Text((CDataExchange*) pDX, 1029, (ATL.CString*) ((nint) dialog + 260));
    DDX_Text((CDataExchange*) pDX, 1030, (ATL.CString*) ((nint) dialog + 264));
    DDX_Text((CDataExchange*) pDX, 1034, (ATL.CString*) ((nint) dialog + 268));
    DDX_Text((CDataExchange*) pDX, 1035, (ATL.CString*) ((nint) dialog + 272));
    DDX_Text((CDataExchange*) pDX, 1036, (ATL.CString*) ((nint) dialog + 276));
  }

  internal static unsafe AFX_MSGMAP* SetSysteminiGetMessageMap(SetSystemini* dialog) => Module1.SetSysteminiMessageMap();

  internal static unsafe int SetSysteminiOnInitDialog(SetSystemini* dialog)
  {
    // Returning 1 lets Windows give the default control the focus.
    Module1.OnInitDialog((CDialog*) dialog);
    return 1;
  }

  internal static unsafe void SetSysteminiOnApply(SetSystemini* dialog) => Module1.SetSysteminiApply(dialog);

  internal static unsafe int SetSysteminiWindowProc(
    SetSystemini* dialog,
    uint message,
    uint wParam,
    int lParam)
  {
    return Module1.WindowProc((CWnd*) dialog, message, wParam, lParam);
  }

  internal static unsafe void SetSysteminiOnShowWindow(SetSystemini* dialog, int bShow, uint nStatus)
  {
    Module1.Default((CWnd*) dialog);
    // SetSysteminiApply, the same call OnApply makes, runs here only while the number at +116 is still 0.
    if (*(int*) ((nint) dialog + 116) != 0)
      return;
    Module1.SetSysteminiApply(dialog);
  }

  internal static unsafe void SetSysteminiEmptyHandler(SetSystemini* dialog)
  {
  }

  internal static unsafe void SetSysteminiOnFirstExclusiveCheck(SetSystemini* dialog)
  {
    Module1.UpdateData((CWnd*) dialog, 1);
    // Same rule as the toolbar's exclusive checks, applied to +164, +168 and +172. At most one of
    // them is set after a click, and none is forced on.
    if (*(int*) ((nint) dialog + 164) != 0)
    {
      *(int*) ((nint) dialog + 168) = 0;
      *(int*) ((nint) dialog + 172) = 0;
    }
    Module1.UpdateData((CWnd*) dialog, 0);
  }

  internal static unsafe void SetSysteminiOnSecondExclusiveCheck(SetSystemini* dialog)
  {
    Module1.UpdateData((CWnd*) dialog, 1);
    if (*(int*) ((nint) dialog + 168) != 0)
    {
      *(int*) ((nint) dialog + 164) = 0;
      *(int*) ((nint) dialog + 172) = 0;
    }
    Module1.UpdateData((CWnd*) dialog, 0);
  }

  internal static unsafe void SetSysteminiOnThirdExclusiveCheck(SetSystemini* dialog)
  {
    Module1.UpdateData((CWnd*) dialog, 1);
    if (*(int*) ((nint) dialog + 172) != 0)
    {
      *(int*) ((nint) dialog + 164) = 0;
      *(int*) ((nint) dialog + 168) = 0;
    }
    Module1.UpdateData((CWnd*) dialog, 0);
  }

  internal static unsafe void SetSysteminiOtherEmptyHandler(SetSystemini* dialog)
  {
  }

  internal static unsafe void SetSysteminiOnKeyDown(SetSystemini* dialog, uint nChar, uint nRepCnt, uint nFlags)
  {
    Module1.Default((CWnd*) dialog);
  }

  internal static unsafe CObject* SplitterViewCreateObject()
  {
    // 308 bytes must match the size of CSplitterView. Failure handling is the same as
    // ThreadListViewCreateObject.
    CSplitterView* memory = (CSplitterView*) Module1.@new(308U);
    bool constructed = false;
    CSplitterView* view;
    try
    {
      view = memory != null ? Module1.SplitterViewConstruct(memory) : null;
      constructed = true;
    }
    finally
    {
      if (!constructed)
        Module1.___CxxCallUnwindDelDtor((delegate* <void*, void>) &Module1.delete, memory);
    }
    return (CObject*) view;
  }

  internal static unsafe CRuntimeClass* SplitterViewGetRuntimeClass() => Module1.SplitterViewClass();

  internal static unsafe AFX_MSGMAP* SplitterViewGetMessageMap(CSplitterView* view) => Module1.SplitterViewMessageMap();

  internal static unsafe void SplitterViewOnDraw(CSplitterView* view, CDC* pDC)
  {
  }

  internal static unsafe void SplitterViewOnFirstMouseEvent(CSplitterView* view, uint nFlags, CPoint point)
  {
    Module1.Default((CWnd*) view);
  }

  internal static unsafe void SplitterViewOnSecondMouseEvent(CSplitterView* view, uint nFlags, CPoint point)
  {
    Module1.Default((CWnd*) view);
  }

  /// <summary>
  /// ExitCleanup runs at process exit. Functions registered with atexit run in reverse order of
  /// registration.
  /// </summary>
  internal static unsafe void RegisterExitCleanup() => Module1._atexit_m((delegate* <void>) &Module1.ExitCleanup);

  internal static unsafe void SerializePointerArray(PointerArray* array, CArchive* archive)
  {
    // Bit 0 of the archive mode is clear when storing and set when loading. Storing writes the
    // element count ahead of the elements.
    if ((*(int*) ((nint) archive + 24) & 1) == 0)
    {
      Module1.WriteCount(archive, (uint) *(int*) ((nint) array + 8));
    }
    else
    {
      // On load the stored count is read first and the array is resized to it. Only then does the
      // element pass run. It rereads the buffer at +4 afterwards, because resizing can move it.
      Module1.SetSize(array, (int) Module1.ReadCount(archive), -1);
    }
    // Only the 4-byte pointer values go to the archive, not the objects they point to.
    Module1.SerializePointerElements(archive, (void**) *(int*) ((nint) array + 4), *(int*) ((nint) array + 8));
  }

  internal static unsafe void SerializeTimeArray(TimeArray* array, CArchive* archive)
  {
    if ((*(int*) ((nint) archive + 24) & 1) == 0)
    {
      Module1.WriteCount(archive, (uint) *(int*) ((nint) array + 8));
    }
    else
    {
      Module1.SetSize(array, (int) Module1.ReadCount(archive), -1);
    }
    Module1.SerializeTimeElements(archive, (ATL.CTime*) *(int*) ((nint) array + 4), *(int*) ((nint) array + 8));
  }

  internal static unsafe void SerializeThreadParamsArray(ThreadParamsArray* array, CArchive* archive)
  {
    if ((*(int*) ((nint) archive + 24) & 1) == 0)
    {
      Module1.WriteCount(archive, (uint) *(int*) ((nint) array + 8));
    }
    else
    {
      Module1.SetSize(array, (int) Module1.ReadCount(archive), -1);
    }
    Module1.SerializeThreadParamsElements(archive, (tagThreadParams**) *(int*) ((nint) array + 4), *(int*) ((nint) array + 8));
  }

  /// <summary>
  /// Writes or reads nCount 4-byte elements in chunks. A nonzero count with a null buffer throws. A
  /// zero count does nothing, even with a null buffer.
  /// </summary>
  internal static unsafe void SerializePointerElements(CArchive* ar, void** pElements, int nCount)
  {
    if (nCount != 0 && pElements == null)
      Module1.AfxThrowInvalidArgException();
    uint remaining = (uint) nCount;
    void** cursor = pElements;
    if ((*(int*) ((nint) ar + 24) & 1) == 0)
    {
      while (remaining > 0U)
      {
        // The chunk is capped at 536870911 (0x1FFFFFFF) elements, so chunk * 4 = 2147483644 still
        // fits in uint and in the int cast below.
        uint chunk = remaining < 536870911U ? remaining : 536870911U;
        Module1.Write(ar, cursor, chunk * 4U);
        remaining -= chunk;
        cursor = (void**) ((int) (chunk * 4U) + (nint) cursor);
      }
    }
    else
    {
      while (remaining > 0U)
      {
        uint chunk = remaining < 536870911U ? remaining : 536870911U;
        uint byteCount = chunk * 4U;
        // A short read throws CArchiveException cause 3 (endOfFile). The elements already read
        // stay in the buffer.
        if (Module1.Read(ar, cursor, byteCount) != byteCount)
        {
          Module1.AfxThrowArchiveException(3, 0);
          return;
        }
        remaining -= chunk;
        cursor = (void**) ((int) (chunk * 4U) + (nint) cursor);
      }
    }
  }

  /// <summary>
  /// Same chunked layout as the pointer elements, but each ATL.CTime is 8 bytes.
  /// </summary>
  internal static unsafe void SerializeTimeElements(CArchive* ar, ATL.CTime* pElements, int nCount)
  {
    if (nCount != 0 && pElements == null)
      Module1.AfxThrowInvalidArgException();
    uint remaining = (uint) nCount;
    ATL.CTime* cursor = pElements;
    if ((*(int*) ((nint) ar + 24) & 1) == 0)
    {
      while (remaining > 0U)
      {
        // The cap is 268435455 (0x0FFFFFFF) elements, so chunk * 8 = 2147483640 stays below
        // int.MaxValue.
        uint chunk = remaining < 268435455U ? remaining : 268435455U;
        Module1.Write(ar, cursor, chunk * 8U);
        remaining -= chunk;
        cursor = (ATL.CTime*) ((int) (chunk * 8U) + (nint) cursor);
      }
    }
    else
    {
      while (remaining > 0U)
      {
        uint chunk = remaining < 268435455U ? remaining : 268435455U;
        uint byteCount = chunk * 8U;
        if (Module1.Read(ar, cursor, byteCount) != byteCount)
        {
          Module1.AfxThrowArchiveException(3, 0);
          return;
        }
        remaining -= chunk;
        cursor = (ATL.CTime*) ((int) (chunk * 8U) + (nint) cursor);
      }
    }
  }

  /// <summary>
  /// Same chunking as SerializePointerElements. The thread parameter pointers are stored as raw
  /// 4-byte values.
  /// </summary>
  internal static unsafe void SerializeThreadParamsElements(CArchive* ar, tagThreadParams** pElements, int nCount)
  {
    if (nCount != 0 && pElements == null)
      Module1.AfxThrowInvalidArgException();
    uint remaining = (uint) nCount;
    tagThreadParams** cursor = pElements;
    if ((*(int*) ((nint) ar + 24) & 1) == 0)
    {
      while (remaining > 0U)
      {
        uint chunk = remaining < 536870911U ? remaining : 536870911U;
        Module1.Write(ar, cursor, chunk * 4U);
        remaining -= chunk;
        cursor = (tagThreadParams**) ((int) (chunk * 4U) + (nint) cursor);
      }
    }
    else
    {
      while (remaining > 0U)
      {
        uint chunk = remaining < 536870911U ? remaining : 536870911U;
        uint byteCount = chunk * 4U;
        if (Module1.Read(ar, cursor, byteCount) != byteCount)
        {
          Module1.AfxThrowArchiveException(3, 0);
          return;
        }
        remaining -= chunk;
        cursor = (tagThreadParams**) ((int) (chunk * 4U) + (nint) cursor);
      }
    }
  }

  /// <summary>
  /// Two critical sections sit back to back, the second 24 bytes after the first. Each is left once
  /// and then deleted, so the calling thread must hold both when this runs.
  /// </summary>
  internal static unsafe void CriticalSectionLockDestroy(CriticalSectionLock* sectionLock)
  {
    Module1.LeaveCriticalSection((_RTL_CRITICAL_SECTION*) sectionLock);
    Module1.DeleteCriticalSection((_RTL_CRITICAL_SECTION*) sectionLock);
    _RTL_CRITICAL_SECTION* secondSection = (_RTL_CRITICAL_SECTION*) ((nint) sectionLock + 24);
    Module1.LeaveCriticalSection(secondSection);
    Module1.DeleteCriticalSection(secondSection);
  }

  /// <summary>
  /// lparam points to the thread parameters. Their first int is the window that receives the
  /// messages, and the int at +8 is passed on as the first argument to SpiderRun.
  /// </summary>
  internal static unsafe uint SpiderThreadProc(void* lparam)
  {
    Module1.SpiderRun(*(int*) ((nint) lparam + 8), (tagThreadParams*) lparam);
    // Message 2025 reports completion. SendMessage blocks this thread until the window has handled
    // it, so lparam must stay valid until then.
    Module1.SendMessageA(*(int*) lparam, 2025U, 0U, lparam);
    return 0;
  }

  internal static unsafe AFX_MSGMAP* SpiderThreadGetMessageMap(CSpiderThread* thread) => Module1.SpiderThreadMessageMap();

  /// <summary>
  /// Copies the line into the string at +32 of the parameters and notifies the window with message
  /// 2026. Each call overwrites that string.
  /// </summary>
  internal static unsafe int SpiderThreadReportLine(
    CSpiderThread* thread,
    tagThreadParams* pThreadParams,
    sbyte* line)
  {
    Module1.SetString((ATL.CString*) ((nint) pThreadParams + 32), line);
    // SendMessage does not return until the window has handled 2026. That lets the receiver read
    // the string at +32 before the next line replaces it.
    Module1.SendMessageA(*(int*) pThreadParams, 2026U, 0U, pThreadParams);
    return 1;
  }

  internal static unsafe void SerializeRecordArray(RecordArray* array, CArchive* archive)
  {
    if ((*(int*) ((nint) archive + 24) & 1) == 0)
    {
      Module1.WriteCount(archive, (uint) *(int*) ((nint) array + 8));
    }
    else
    {
      Module1.SetSize(array, (int) Module1.ReadCount(archive), -1);
    }
    Module1.SerializeRecordElements(archive, *(int*) ((nint) array + 4), *(int*) ((nint) array + 8));
  }
}

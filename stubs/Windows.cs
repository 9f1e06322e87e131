// Stand-in for MFC's window classes (CWnd, CDialog, CFormView, CScrollView, runtime classes, message
// maps, dialog data exchange, threads) and Win32's window manager: a table of windows and controls,
// SendMessageA, and a message loop that reads one input event a line from standard input.
using System.Runtime.InteropServices;

/// <summary>+0 the class of an own window, +32 the window handle.</summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CWnd { }

internal struct CDialog { }

internal struct CFormView { }

internal struct CScrollView { }

internal struct CView { }

internal struct CDC { }

internal struct CButton { }

internal struct CProgressCtrl { }

internal struct CCreateContext { }

internal struct tagCREATESTRUCTA { }

internal struct CPoint
{
  internal int x, y;
}

internal struct tagRECT
{
  internal int left, top, right, bottom;
}

internal struct tagMSG
{
  internal int hwnd;
  internal uint message;
  internal uint wParam;
  internal int lParam;
}

internal unsafe struct CDataExchange
{
  internal int m_bSaveAndValidate;
  internal CWnd* m_pDlgWnd;
}

internal sealed class CUserException() : Exception("data exchange failed");

/// <summary>How a message map entry's handler is called.</summary>
internal enum AfxSig { End, vv, vbw, vwww, @is, vwii, bD, vw, vwp, lwl }

internal unsafe struct AFX_MSGMAP_ENTRY(uint message, uint id, AfxSig signature, void* handler)
{
  internal uint nMessage = message;
  internal uint nID = id; // the control of a WM_COMMAND (BN_CLICKED) entry
  internal AfxSig nSig = signature;
  internal void* pfn = handler;
}

internal unsafe struct AFX_MSGMAP
{
  internal AFX_MSGMAP_ENTRY* lpEntries;

  internal static AFX_MSGMAP* New(params AFX_MSGMAP_ENTRY[] entries)
  {
    AFX_MSGMAP* map = (AFX_MSGMAP*) Module1.@new((uint) sizeof(AFX_MSGMAP));
    map->lpEntries = (AFX_MSGMAP_ENTRY*) Module1.@new((uint) ((entries.Length + 1) * sizeof(AFX_MSGMAP_ENTRY)));
    entries.CopyTo(new Span<AFX_MSGMAP_ENTRY>(map->lpEntries, entries.Length));
    return map;
  }
}

internal unsafe struct CRuntimeClass
{
  internal static readonly string[] Kinds = ["", "EDIT", "CHECK", "RADIO", "BUTTON", "COMBO", "LIST", "STATIC"];

  internal void* m_pfnCreateObject;
  // What the host calls on an object of the class; null is the base class's behaviour.
  internal void* GetMessageMap, DoDataExchange, PreTranslateMessage, OnInitDialog, WindowProc;
  // The dialog template: pairs of control id and kind (an index into Kinds), ending in 0.
  internal int* Template;

  /// <summary>template is a kind's name followed by its ids or id ranges, for each kind: "EDIT 1000-1002 CHECK 1018".</summary>
  internal static CRuntimeClass* New(
    string template,
    void* getMessageMap,
    void* createObject = null,
    void* doDataExchange = null,
    void* preTranslateMessage = null,
    void* onInitDialog = null,
    void* windowProc = null)
  {
    List<int> controls = [];
    int kind = 0;
    foreach (string word in template.Split(' ', StringSplitOptions.RemoveEmptyEntries))
    {
      string[] range = word.Split('-');
      if (Array.IndexOf(Kinds, word) > 0)
        kind = Array.IndexOf(Kinds, word);
      else
        for (int id = int.Parse(range[0]); id <= int.Parse(range[^1]); id++)
          controls.AddRange([id, kind]);
    }
    CRuntimeClass* runtimeClass = (CRuntimeClass*) Module1.@new((uint) sizeof(CRuntimeClass));
    *runtimeClass = new CRuntimeClass
    {
      m_pfnCreateObject = createObject,
      GetMessageMap = getMessageMap,
      DoDataExchange = doDataExchange,
      PreTranslateMessage = preTranslateMessage,
      OnInitDialog = onInitDialog,
      WindowProc = windowProc,
      Template = (int*) Module1.@new((uint) (controls.Count + 1) * 4U),
    };
    controls.CopyTo(new Span<int>(runtimeClass->Template, controls.Count));
    return runtimeClass;
  }
}

/// <summary>A window or control of the table. Kind is 0 for a window, else the control's kind.</summary>
internal sealed unsafe class Window
{
  internal int Handle, Parent, Id, Kind, Check, ScrollBars;
  internal string Name, Text = "";
  internal bool Shown;
  internal CWnd* Object;
  internal CRuntimeClass* Class; // null for a control
  internal tagRECT Rect;
  internal readonly List<Window> Controls = [];
  // The last wParam and lParam of each message kept; LVM_SETCOLUMNWIDTH is kept per column.
  internal readonly SortedDictionary<(uint, uint), (uint, int)> Kept = new();

  internal Window Control(int id) => this.Controls.Find(c => c.Id == id);
}

internal partial class Module1
{
  internal const uint WM_CREATE = 1, WM_SIZE = 5, WM_SETTEXT = 12, WM_GETTEXT = 13, WM_PAINT = 15, WM_ERASEBKGND = 20;
  internal const uint WM_SHOWWINDOW = 24, WM_KEYDOWN = 256, WM_COMMAND = 273, WM_TIMER = 275, WM_MOUSEMOVE = 512;
  internal const uint WM_LBUTTONDOWN = 513, BM_GETCHECK = 240, BM_SETCHECK = 241, BM_CLICK = 245, LVM_SETCOLUMNWIDTH = 4126;
  internal const int EDIT = 1, CHECK = 2, RADIO = 3;

  internal static readonly object WindowLock = new();
  private static readonly Dictionary<int, Window> WindowsByHandle = new();
  internal static readonly Dictionary<string, Window> WindowsByName = new();
  private static int lastHandle = 0x100;
  private static readonly List<Thread> Threads = [];
  [ThreadStatic]
  private static tagMSG currentMessage;

  private static unsafe Window WindowOf(CWnd* window)
  {
    lock (WindowLock)
      return window == null ? null : WindowsByHandle.GetValueOrDefault(*(int*) ((nint) window + 32));
  }

  private static unsafe Window AddWindow(CWnd* window, string name, int parent, int id, int kind)
  {
    lock (WindowLock)
    {
      Window added = new() { Handle = ++lastHandle, Parent = parent, Id = id, Kind = kind, Name = name, Shown = kind != 0 };
      // A control gets a temporary CWnd until DDX_Control binds a member to it.
      added.Object = window != null ? window : (CWnd*) Module1.@new((uint) sizeof(CWnd));
      added.Class = window != null ? (CRuntimeClass*) *(int*) window : null;
      *(int*) ((nint) added.Object + 32) = added.Handle;
      WindowsByHandle[added.Handle] = added;
      if (name != null)
        WindowsByName[name] = added;
      return added;
    }
  }

  /// <summary>
  /// CWnd::Create and CDialog::Create: the window, WM_CREATE (-1 stops the creation), the controls of
  /// its class's template, then OnInitDialog, or else the initial UpdateData(FALSE).
  /// </summary>
  internal static unsafe int CWndCreate(CWnd* window, sbyte* name, CWnd* parent)
  {
    Window created = Module1.AddWindow(window, Module1.Text(name), parent == null ? 0 : *(int*) ((nint) parent + 32), 0, 0);
    if (Module1.SendMessageA(created.Handle, WM_CREATE, 0U, 0) == -1)
    {
      lock (WindowLock)
      {
        WindowsByHandle.Remove(created.Handle);
        WindowsByName.Remove(created.Name);
      }
      *(int*) ((nint) window + 32) = 0;
      return 0;
    }
    for (int* control = created.Class->Template; *control != 0; control += 2)
      created.Controls.Add(Module1.AddWindow(null, null, created.Handle, control[0], control[1]));
    if (created.Class->OnInitDialog != null)
      ((delegate* <CWnd*, int>) created.Class->OnInitDialog)(window);
    else
      Module1.UpdateData(window, 0);
    return 1;
  }

  internal static unsafe int Create(
    CFormView* view,
    sbyte* lpszClassName,
    sbyte* lpszWindowName,
    uint dwStyle,
    tagRECT* rect,
    CWnd* pParentWnd,
    uint nID,
    CCreateContext* pContext)
  {
    return Module1.CWndCreate((CWnd*) view, lpszWindowName, pParentWnd);
  }

  internal static unsafe int SendMessageA(int hWnd, uint message, uint wParam, uint lParam) => Module1.SendMessageA(hWnd, message, wParam, (int) lParam);

  internal static unsafe int SendMessageA(int hWnd, uint message, uint wParam, void* lParam) => Module1.SendMessageA(hWnd, message, wParam, (int) lParam);

  internal static unsafe int SendMessageA(int hWnd, uint message, uint wParam, int lParam)
  {
    lock (WindowLock)
    {
      if (!WindowsByHandle.TryGetValue(hWnd, out Window window))
        return 0;
      if (window.Class != null)
      {
        tagMSG outer = currentMessage;
        currentMessage = new tagMSG { hwnd = hWnd, message = message, wParam = wParam, lParam = lParam };
        try
        {
          return window.Class->WindowProc != null
            ? ((delegate* <CWnd*, uint, uint, int, int>) window.Class->WindowProc)(window.Object, message, wParam, lParam)
            : Module1.WindowProc(window.Object, message, wParam, lParam);
        }
        finally
        {
          currentMessage = outer;
        }
      }
      switch (message)
      {
        case BM_CLICK:
          if (window.Kind == CHECK)
            window.Check ^= 1;
          else if (window.Kind == RADIO)
            window.Check = 1;
          // BN_CLICKED is notification code 0, so wParam is the control's id.
          return Module1.SendMessageA(window.Parent, WM_COMMAND, (uint) window.Id, hWnd);
        case BM_GETCHECK:
          return window.Check;
        case BM_SETCHECK:
          window.Check = (int) wParam;
          return 0;
        case WM_GETTEXT:
          return Module1.CopyText(window.Text, (sbyte*) lParam, (int) wParam);
        case WM_SETTEXT:
          window.Text = Module1.Text((sbyte*) lParam);
          return 1;
        default:
          window.Kept[(message, message == LVM_SETCOLUMNWIDTH ? wParam : 0U)] = (wParam, lParam);
          return 0;
      }
    }
  }

  /// <summary>The handler that the class's message map names, else Default.</summary>
  internal static unsafe int WindowProc(CWnd* window, uint message, uint wParam, int lParam)
  {
    CRuntimeClass* windowClass = (CRuntimeClass*) *(int*) window;
    AFX_MSGMAP* map = ((delegate* <CWnd*, AFX_MSGMAP*>) windowClass->GetMessageMap)(window);
    for (AFX_MSGMAP_ENTRY* entry = map->lpEntries; entry->nSig != AfxSig.End; entry++)
    {
      if (entry->nMessage != message || message == WM_COMMAND && entry->nID != wParam)
        continue;
      void* handler = entry->pfn;
      CPoint point = new() { x = (short) lParam, y = lParam >> 16 };
      switch (entry->nSig)
      {
        case AfxSig.vv:
          ((delegate* <CWnd*, void>) handler)(window);
          return 0;
        case AfxSig.vbw:
          ((delegate* <CWnd*, int, uint, void>) handler)(window, (int) wParam, (uint) lParam);
          return 0;
        case AfxSig.vwww:
          ((delegate* <CWnd*, uint, uint, uint, void>) handler)(window, wParam, (uint) lParam & 0xFFFFU, (uint) lParam >> 16);
          return 0;
        case AfxSig.@is:
          return ((delegate* <CWnd*, tagCREATESTRUCTA*, int>) handler)(window, (tagCREATESTRUCTA*) lParam);
        case AfxSig.vwii:
          ((delegate* <CWnd*, uint, int, int, void>) handler)(window, wParam, point.x, point.y);
          return 0;
        case AfxSig.bD:
          return ((delegate* <CWnd*, CDC*, int>) handler)(window, null);
        case AfxSig.vw:
          ((delegate* <CWnd*, uint, void>) handler)(window, wParam);
          return 0;
        case AfxSig.vwp:
          ((delegate* <CWnd*, uint, CPoint, void>) handler)(window, wParam, point);
          return 0;
        default:
          return ((delegate* <CWnd*, uint, int, int>) handler)(window, wParam, lParam);
      }
    }
    return Module1.Default(window);
  }

  /// <summary>Keeps the current message, as a control does.</summary>
  internal static unsafe int Default(CWnd* window)
  {
    lock (WindowLock)
      Module1.WindowOf(window).Kept[(currentMessage.message, 0U)] = (currentMessage.wParam, currentMessage.lParam);
    return 0;
  }

  internal static unsafe CWnd* GetDlgItem(CWnd* window, int nID)
  {
    lock (WindowLock)
    {
      Window control = Module1.WindowOf(window)?.Control(nID);
      return control == null ? null : control.Object;
    }
  }

  /// <summary>Returns whether it was shown; an own window gets WM_SHOWWINDOW.</summary>
  internal static unsafe int ShowWindow(CWnd* window, int nCmdShow)
  {
    lock (WindowLock)
    {
      Window shown = Module1.WindowOf(window);
      if (shown == null)
        return 0;
      bool wasShown = shown.Shown;
      shown.Shown = nCmdShow != 0;
      if (shown.Class != null)
        Module1.SendMessageA(shown.Handle, WM_SHOWWINDOW, (uint) nCmdShow, 0);
      return wasShown ? 1 : 0;
    }
  }

  /// <summary>
  /// Only the rectangle is kept, and bRepaint is ignored. Win32's MoveWindow also sends WM_MOVE and
  /// WM_SIZE, which this never does.
  /// </summary>
  internal static unsafe void MoveWindow(CWnd* window, int x, int y, int nWidth, int nHeight, int bRepaint)
  {
    lock (WindowLock)
    {
      Window moved = Module1.WindowOf(window);
      if (moved != null)
        moved.Rect = new tagRECT { left = x, top = y, right = x + nWidth, bottom = y + nHeight };
    }
  }

  /// <summary>nBar: 0 horizontal, 1 vertical, 3 both; ScrollBars holds bit 0 horizontal, bit 1 vertical.</summary>
  internal static unsafe int ShowScrollBar(int hWnd, int nBar, int bShow)
  {
    lock (WindowLock)
    {
      if (!WindowsByHandle.TryGetValue(hWnd, out Window window))
        return 0;
      int bars = nBar == 3 ? 3 : 1 << nBar;
      window.ScrollBars = bShow != 0 ? window.ScrollBars | bars : window.ScrollBars & ~bars;
      return 1;
    }
  }

  /// <summary>CScrollView::OnSize: the form is taken to be larger than the view, so both bars show.</summary>
  internal static unsafe void OnSize(CScrollView* view, uint nType, int cx, int cy) => Module1.ShowScrollBar(*(int*) ((nint) view + 32), 3, 1);

  /// <summary>
  /// This always returns 0. MFC's CFormView::PreTranslateMessage hands dialog keys to
  /// IsDialogMessage and can return nonzero.
  /// </summary>
  internal static unsafe int PreTranslateMessage(CFormView* view, tagMSG* pMsg) => 0;

  internal static unsafe int OnInitDialog(CDialog* dialog)
  {
    Module1.UpdateData((CWnd*) dialog, 0);
    return 1;
  }

  /// <summary>Runs the class's DoDataExchange; 0 when a DDX or DDV call failed.</summary>
  internal static unsafe int UpdateData(CWnd* window, int bSaveAndValidate)
  {
    CRuntimeClass* windowClass = (CRuntimeClass*) *(int*) window;
    if (windowClass->DoDataExchange == null)
      return 1;
    CDataExchange exchange = new() { m_bSaveAndValidate = bSaveAndValidate, m_pDlgWnd = window };
    lock (WindowLock)
    {
      try
      {
        ((delegate* <CWnd*, CDataExchange*, void>) windowClass->DoDataExchange)(window, &exchange);
        return 1;
      }
      catch (CUserException)
      {
        return 0;
      }
    }
  }

  private static unsafe Window DialogControl(CDataExchange* pDX, int nIDC)
  {
    return Module1.WindowOf(pDX->m_pDlgWnd).Control(nIDC);
  }

  internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, ATL.CString* value)
  {
    Window control = Module1.DialogControl(pDX, nIDC);
    if (pDX->m_bSaveAndValidate != 0)
      CStrings.Set(value, control.Text);
    else
      control.Text = CStrings.Get(value);
  }

  internal static unsafe void DDX_Text(CDataExchange* pDX, int nIDC, int* value)
  {
    Window control = Module1.DialogControl(pDX, nIDC);
    if (pDX->m_bSaveAndValidate == 0)
      control.Text = value->ToString();
    else if (int.TryParse(control.Text.Trim(), out int number))
      *value = number;
    else
      Module1.DataExchangeFailed("Enter an integer.");
  }

  internal static unsafe void DDX_CBString(CDataExchange* pDX, int nIDC, ATL.CString* value) => Module1.DDX_Text(pDX, nIDC, value);

  internal static unsafe void DDX_Check(CDataExchange* pDX, int nIDC, int* value)
  {
    Window control = Module1.DialogControl(pDX, nIDC);
    if (pDX->m_bSaveAndValidate != 0)
      *value = control.Check;
    else
      control.Check = *value;
  }

  /// <summary>Each radio button is its own group: 0 when checked, -1 when not.</summary>
  internal static unsafe void DDX_Radio(CDataExchange* pDX, int nIDC, int* value)
  {
    Window control = Module1.DialogControl(pDX, nIDC);
    if (pDX->m_bSaveAndValidate != 0)
      *value = control.Check != 0 ? 0 : -1;
    else
      control.Check = *value == 0 ? 1 : 0;
  }

  /// <summary>The first exchange makes the member the control's window object (its handle at +32).</summary>
  internal static unsafe void DDX_Control(CDataExchange* pDX, int nIDC, CWnd* rControl)
  {
    if (*(int*) ((nint) rControl + 32) != 0)
      return;
    Window control = Module1.DialogControl(pDX, nIDC);
    control.Object = rControl;
    *(int*) ((nint) rControl + 32) = control.Handle;
  }

  internal static unsafe void DDV_MinMaxInt(CDataExchange* pDX, int value, int minVal, int maxVal)
  {
    if (pDX->m_bSaveAndValidate != 0 && (value < minVal || value > maxVal))
      Module1.DataExchangeFailed($"Enter an integer between {minVal} and {maxVal}.");
  }

  private static void DataExchangeFailed(string text)
  {
    Console.WriteLine("MessageBox: " + text);
    throw new CUserException();
  }

  /// <summary>
  /// MFC's AfxBeginThread returns the CWinThread and also takes a priority and stack size. This one
  /// returns nothing, and RunMessageLoop joins every thread started.
  /// </summary>
  internal static unsafe void AfxBeginThread(delegate* <void*, uint> proc, void* param)
  {
    nint procAddress = (nint) proc, paramAddress = (nint) param;
    Thread thread = new(() => ((delegate* <void*, uint>) procAddress)((void*) paramAddress));
    lock (Threads)
      Threads.Add(thread);
    thread.Start();
  }

  /// <summary>Reads input events from standard input until it ends, then waits for the threads.</summary>
  internal static void RunMessageLoop()
  {
    for (string line; (line = Console.ReadLine()) != null;)
    {
      try
      {
        Module1.InputEvent(line.Split(' ', 4, StringSplitOptions.RemoveEmptyEntries));
      }
      catch (Exception e) when (e is FormatException or KeyNotFoundException or OverflowException)
      {
        Console.WriteLine($"input \"{line}\": {e.Message}");
      }
    }
    Thread[] running;
    lock (Threads)
      running = [.. Threads];
    foreach (Thread thread in running)
      thread.Join();
  }

  private static unsafe void InputEvent(string[] words)
  {
    string Word(int i) => i < words.Length ? words[i] : throw new FormatException("a word is missing");
    int Number(int i) => int.Parse(Word(i));
    Window Control(Window window) => window.Control(Number(2)) ?? throw new KeyNotFoundException($"no control {Word(2)}");
    Window target;
    lock (WindowLock)
      target = WindowsByName.GetValueOrDefault(Word(1)) ?? throw new KeyNotFoundException($"no window {Word(1)}");
    switch (Word(0))
    {
      case "click":
        Module1.InputMessage(Control(target), BM_CLICK, 0U, 0);
        break;
      case "type":
        // WM_SETTEXT's lParam is a 4-byte address.
        byte[] text = System.Text.Encoding.UTF8.GetBytes((words.Length > 3 ? words[3] : "") + "\0");
        sbyte* lowText = (sbyte*) Module1.@new((uint) text.Length);
        Marshal.Copy(text, 0, (nint) lowText, text.Length);
        Module1.InputMessage(Control(target), WM_SETTEXT, 0U, (int) lowText);
        Module1.delete(lowText);
        break;
      case "key":
        Module1.InputMessage(target, WM_KEYDOWN, (uint) Number(2), 0);
        break;
      case "mouse":
        Module1.InputMessage(target, WM_MOUSEMOVE, 0U, Number(3) << 16 | (ushort) Number(2));
        Module1.InputMessage(target, WM_LBUTTONDOWN, 1U, Number(3) << 16 | (ushort) Number(2));
        break;
      case "size":
        Module1.InputMessage(target, WM_SIZE, 0U, Number(3) << 16 | (ushort) Number(2));
        break;
      case "show":
        Module1.InputMessage(target, WM_SHOWWINDOW, (uint) Number(2), 0);
        break;
      case "screen":
        lock (WindowLock)
          foreach (Window window in target.Controls.Prepend(target))
            Console.WriteLine(Module1.Describe(window));
        break;
      default:
        throw new FormatException($"no input event {words[0]}");
    }
  }

  private static string Describe(Window window)
  {
    tagRECT r = window.Rect;
    return (window.Kind == 0 ? window.Name + ":" : $"  {window.Id} {CRuntimeClass.Kinds[window.Kind]}")
      + $" {(window.Shown ? "shown" : "hidden")} check={window.Check} rect={r.left},{r.top},{r.right},{r.bottom}"
      + $" scroll={window.ScrollBars} text=\"{window.Text}\""
      + string.Concat(window.Kept.Select(kept => $" {kept.Key.Item1}:{kept.Value.Item1},{kept.Value.Item2}"));
  }

  /// <summary>
  /// The message goes to PreTranslateMessage of each own window from the target up to the main frame
  /// (nonzero ends it there), then to the target: WM_SHOWWINDOW through ShowWindow.
  /// </summary>
  private static unsafe void InputMessage(Window target, uint message, uint wParam, int lParam)
  {
    tagMSG* msg = (tagMSG*) Module1.@new((uint) sizeof(tagMSG));
    *msg = new tagMSG { hwnd = target.Handle, message = message, wParam = wParam, lParam = lParam };
    lock (WindowLock)
    {
      Window window = target;
      while (window != null
        && (window.Class == null || window.Class->PreTranslateMessage == null
          || ((delegate* <CWnd*, tagMSG*, int>) window.Class->PreTranslateMessage)(window.Object, msg) == 0))
        window = WindowsByHandle.GetValueOrDefault(window.Parent);
      if (window == null && message == WM_SHOWWINDOW)
        Module1.ShowWindow(target.Object, (int) wParam);
      else if (window == null)
        Module1.SendMessageA(target.Handle, message, wParam, lParam);
    }
    Module1.delete(msg);
  }
}

// Stand-in for the Win32 calls on files, critical sections and profile (.ini) files, doing the
// real work on this machine's files and locks.
using System.Runtime.InteropServices;

/// <summary>+8 RecursionCount, +12 OwningThread; the lock itself is kept beside it.</summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct _RTL_CRITICAL_SECTION { }

internal partial class Module1
{
  private static readonly Dictionary<nint, object> CriticalSections = new();

  private static unsafe string Text(sbyte* text) => Marshal.PtrToStringUTF8((nint) text);

  internal static unsafe int MoveFileA(sbyte* lpExistingFileName, sbyte* lpNewFileName)
  {
    try
    {
      File.Move(Module1.Text(lpExistingFileName), Module1.Text(lpNewFileName));
      return 1;
    }
    catch (IOException)
    {
      return 0;
    }
  }

  internal static unsafe int DeleteFileA(sbyte* lpFileName)
  {
    string path = Module1.Text(lpFileName);
    if (!File.Exists(path))
      return 0;
    File.Delete(path);
    return 1;
  }

  internal static unsafe void InitializeCriticalSection(_RTL_CRITICAL_SECTION* section)
  {
    lock (CriticalSections)
      CriticalSections[(nint) section] = new object();
  }

  private static unsafe object CriticalSection(_RTL_CRITICAL_SECTION* section)
  {
    lock (CriticalSections)
      return CriticalSections[(nint) section];
  }

  internal static unsafe void EnterCriticalSection(_RTL_CRITICAL_SECTION* section)
  {
    Monitor.Enter(Module1.CriticalSection(section));
    ++*(int*) ((nint) section + 8);
    *(int*) ((nint) section + 12) = Environment.CurrentManagedThreadId;
  }

  internal static unsafe void LeaveCriticalSection(_RTL_CRITICAL_SECTION* section)
  {
    object sectionLock = Module1.CriticalSection(section);
    if (--*(int*) ((nint) section + 8) == 0)
      *(int*) ((nint) section + 12) = 0;
    Monitor.Exit(sectionLock);
  }

  internal static unsafe void DeleteCriticalSection(_RTL_CRITICAL_SECTION* section)
  {
    lock (CriticalSections)
      CriticalSections.Remove((nint) section);
  }

  /// <summary>A profile file named without a folder lies in the Windows folder, here the program's.</summary>
  private static unsafe string[] ProfileLines(sbyte* fileName, out string path)
  {
    path = Path.Combine(AppContext.BaseDirectory, Module1.Text(fileName));
    return File.Exists(path) ? File.ReadAllLines(path) : [];
  }

  /// <summary>The line of key in section, or -1; end is where the section ends (-1 when there is none).</summary>
  private static int ProfileFind(string[] lines, string section, string key, out int end)
  {
    end = -1;
    for (int i = 0; i < lines.Length; i++)
    {
      string line = lines[i].Trim();
      if (line.StartsWith('['))
      {
        if (end >= 0)
          return -1;
        if (line.Equals($"[{section}]", StringComparison.OrdinalIgnoreCase))
          end = i + 1;
      }
      else if (end >= 0)
      {
        end = i + 1;
        if (line.Split('=')[0].Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
          return i;
      }
    }
    return -1;
  }

  internal static unsafe uint GetPrivateProfileStringA(
    sbyte* lpAppName,
    sbyte* lpKeyName,
    sbyte* lpDefault,
    sbyte* lpReturnedString,
    uint nSize,
    sbyte* lpFileName)
  {
    string[] lines = Module1.ProfileLines(lpFileName, out _);
    int found = Module1.ProfileFind(lines, Module1.Text(lpAppName), Module1.Text(lpKeyName), out _);
    string value = found >= 0 ? lines[found][(lines[found].IndexOf('=') + 1)..].Trim() : Module1.Text(lpDefault) ?? "";
    return (uint) Module1.CopyText(value, lpReturnedString, (int) nSize);
  }

  /// <summary>Copies text into a buffer of size bytes, cut to fit with its ending 0; returns its length.</summary>
  private static unsafe int CopyText(string text, sbyte* buffer, int size)
  {
    byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
    int length = Math.Min(bytes.Length, size - 1);
    bytes.AsSpan(0, length).CopyTo(new Span<byte>(buffer, length));
    buffer[length] = 0;
    return length;
  }

  internal static unsafe int WritePrivateProfileStringA(sbyte* lpAppName, sbyte* lpKeyName, sbyte* lpString, sbyte* lpFileName)
  {
    List<string> lines = [.. Module1.ProfileLines(lpFileName, out string path)];
    string section = Module1.Text(lpAppName), key = Module1.Text(lpKeyName);
    int found = Module1.ProfileFind([.. lines], section, key, out int end);
    string line = $"{key}={Module1.Text(lpString)}";
    if (found >= 0)
      lines[found] = line;
    else if (end >= 0)
      lines.Insert(end, line);
    else
      lines.AddRange([$"[{section}]", line]);
    File.WriteAllLines(path, lines);
    return 1;
  }
}

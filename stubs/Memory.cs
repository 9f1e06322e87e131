// Stand-in for the C runtime's and MFC's memory: operator new and delete in one region below 2 GiB,
// atexit, CArray::SetSize, the ATL CString (a 4-byte index into a string table) and CStringArray.
using System.Runtime.InteropServices;

namespace ATL
{
  internal struct CSimpleString { internal int index; }

  internal struct CString { internal int index; }

  internal struct CTime { internal long time; }
}

internal struct CObject { }

// CArray of void*, CTime, tagThreadParams* and 4-byte records: +4 data, +8 size, +12 allocated.
internal struct PointerArray { }

internal struct TimeArray { }

internal struct ThreadParamsArray { }

internal struct RecordArray { }

[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CStringArray { }

/// <summary>
/// The program stores addresses in 4-byte fields, so every block comes from one region mapped
/// below 2 GiB. Freed blocks are kept by size and handed out again, zeroed.
/// </summary>
internal static unsafe class LowHeap
{
  [DllImport("libc", SetLastError = true)]
  private static extern nint mmap(nint addr, nuint length, int prot, int flags, int fd, nint offset);

  private const int RegionSize = 256 << 20;
  private static readonly nint Region = Map();
  private static int used;
  private static readonly Dictionary<int, Stack<nint>> FreeBlocks = new();

  private static nint Map()
  {
    // PROT_READ|PROT_WRITE, MAP_PRIVATE|MAP_ANONYMOUS|MAP_FIXED_NOREPLACE at 0x10000000.
    nint region = mmap(0x10000000, RegionSize, 3, 0x100022, -1, 0);
    if (region != 0x10000000)
      throw new OutOfMemoryException($"no memory below 2 GiB (errno {Marshal.GetLastPInvokeError()})");
    return region;
  }

  internal static void* Alloc(uint size)
  {
    // Each block has an 8-byte header holding its size.
    int blockSize = (int) ((size + 15U) & ~7U);
    nint block;
    lock (FreeBlocks)
    {
      if (FreeBlocks.TryGetValue(blockSize, out Stack<nint> free) && free.Count > 0)
      {
        block = free.Pop();
      }
      else
      {
        if (used + blockSize > RegionSize)
          throw new OutOfMemoryException();
        block = Region + used;
        used += blockSize;
      }
    }
    NativeMemory.Clear((void*) block, (nuint) blockSize);
    *(int*) block = blockSize;
    return (void*) (block + 8);
  }

  internal static void Free(void* memory)
  {
    if (memory == null)
      return;
    nint block = (nint) memory - 8;
    lock (FreeBlocks)
    {
      if (!FreeBlocks.TryGetValue(*(int*) block, out Stack<nint> free))
        FreeBlocks[*(int*) block] = free = new Stack<nint>();
      free.Push(block);
    }
  }
}

/// <summary>The CString table: index 0 is the empty string, so zeroed memory is an empty CString.</summary>
internal static unsafe class CStrings
{
  private static readonly List<nint> Table = [Marshal.StringToCoTaskMemUTF8("")];

  internal static sbyte* Text(int index)
  {
    lock (Table)
      return (sbyte*) Table[index];
  }

  internal static string Get(void* cstring) => Marshal.PtrToStringUTF8((nint) Text(*(int*) cstring));

  internal static void Set(void* cstring, string text)
  {
    nint copy = Marshal.StringToCoTaskMemUTF8(text);
    lock (Table)
    {
      int index = *(int*) cstring;
      if (index == 0)
      {
        *(int*) cstring = Table.Count;
        Table.Add(copy);
      }
      else
      {
        Marshal.FreeCoTaskMem(Table[index]);
        Table[index] = copy;
      }
    }
  }
}

internal partial class Module1
{
  private static readonly List<nint> ExitHandlers = RunExitHandlersAtProcessExit();

  internal static unsafe void* @new(uint size) => LowHeap.Alloc(size);

  internal static unsafe void delete(void* memory) => LowHeap.Free(memory);

  internal static unsafe void ___CxxCallUnwindDelDtor(delegate* <void*, void> destructor, void* memory) => destructor(memory);

  internal static unsafe int _atexit_m(delegate* <void> handler)
  {
    lock (ExitHandlers)
      ExitHandlers.Add((nint) handler);
    return 0;
  }

  private static List<nint> RunExitHandlersAtProcessExit()
  {
    AppDomain.CurrentDomain.ProcessExit += (_, _) => RunExitHandlers();
    return [];
  }

  /// <summary>Runs the atexit handlers, the last registered first, each once.</summary>
  internal static unsafe void RunExitHandlers()
  {
    lock (ExitHandlers)
    {
      for (int i = ExitHandlers.Count - 1; i >= 0; i--)
        ((delegate* <void>) ExitHandlers[i])();
      ExitHandlers.Clear();
    }
  }

  internal static unsafe void SetSize(PointerArray* array, int newSize, int growBy) => Module1.ArraySetSize(array, newSize, 4);

  internal static unsafe void SetSize(TimeArray* array, int newSize, int growBy) => Module1.ArraySetSize(array, newSize, 8);

  internal static unsafe void SetSize(ThreadParamsArray* array, int newSize, int growBy) => Module1.ArraySetSize(array, newSize, 4);

  internal static unsafe void SetSize(RecordArray* array, int newSize, int growBy) => Module1.ArraySetSize(array, newSize, 4);

  private static unsafe void ArraySetSize(void* array, int newSize, int elementSize)
  {
    int* fields = (int*) array;
    if (newSize > fields[3])
    {
      void* data = Module1.@new((uint) (newSize * elementSize));
      Buffer.MemoryCopy((void*) fields[1], data, newSize * elementSize, fields[2] * elementSize);
      Module1.delete((void*) fields[1]);
      fields[1] = (int) data;
      fields[3] = newSize;
    }
    else if (newSize > fields[2])
    {
      NativeMemory.Clear((void*) (fields[1] + fields[2] * elementSize), (nuint) ((newSize - fields[2]) * elementSize));
    }
    fields[2] = newSize;
  }

  internal static unsafe void SetString(ATL.CString* str, sbyte* text) => CStrings.Set(str, Marshal.PtrToStringUTF8((nint) text));

  internal static unsafe sbyte* GetString(ATL.CSimpleString* str) => CStrings.Text(str->index);

  internal static unsafe int Compare(ATL.CString* str, sbyte* other)
  {
    return Math.Sign(string.CompareOrdinal(CStrings.Get(str), Marshal.PtrToStringUTF8((nint) other)));
  }

  /// <summary>CStringArray::Add: the new element is a copy of text; returns its index.</summary>
  internal static unsafe int CStringArrayAdd(CStringArray* array, sbyte* text)
  {
    int index = *(int*) ((nint) array + 8);
    Module1.ArraySetSize(array, index + 1, 4);
    Module1.SetString((ATL.CString*) (*(int*) ((nint) array + 4) + index * 4), text);
    return index;
  }

  internal static unsafe void CStringArrayDestroy(CStringArray* array)
  {
    Module1.delete((void*) *(int*) ((nint) array + 4));
    NativeMemory.Clear((byte*) array + 4, 12);
  }
}

// Stand-in for MFC's CArchive over a file and the MFC exceptions it throws, as .NET exceptions
// that carry their cause.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct CArchive { }

internal sealed class CArchiveException(int cause) : IOException($"archive exception, cause {cause}")
{
  internal int Cause { get; } = cause;
}

internal sealed class CInvalidArgException() : ArgumentException("invalid argument");

internal partial class Module1
{
  private static readonly Dictionary<nint, FileStream> ArchiveFiles = new();

  /// <summary>Opens an archive on a file: loading (mode +24 bit 0 set) reads it, storing creates it.</summary>
  internal static unsafe CArchive* ArchiveOpen(string path, bool loading)
  {
    CArchive* archive = (CArchive*) Module1.@new((uint) sizeof(CArchive));
    *(int*) ((nint) archive + 24) = loading ? 1 : 0;
    lock (ArchiveFiles)
      ArchiveFiles[(nint) archive] = loading ? File.OpenRead(path) : File.Create(path);
    return archive;
  }

  internal static unsafe void ArchiveClose(CArchive* archive)
  {
    lock (ArchiveFiles)
    {
      ArchiveFiles.Remove((nint) archive, out FileStream file);
      file.Dispose();
    }
    Module1.delete(archive);
  }

  private static unsafe FileStream ArchiveFile(CArchive* archive)
  {
    lock (ArchiveFiles)
      return ArchiveFiles[(nint) archive];
  }

  internal static unsafe void Write(CArchive* archive, void* data, uint count)
  {
    Module1.ArchiveFile(archive).Write(new ReadOnlySpan<byte>(data, (int) count));
  }

  /// <summary>Returns the bytes read, fewer than asked at the end of the file.</summary>
  internal static unsafe uint Read(CArchive* archive, void* data, uint count)
  {
    return (uint) Module1.ArchiveFile(archive).ReadAtLeast(new Span<byte>(data, (int) count), (int) count, false);
  }

  /// <summary>A count below 0xFFFF takes 2 bytes; a larger one 0xFFFF and then 4 bytes.</summary>
  internal static unsafe void WriteCount(CArchive* archive, uint count)
  {
    ushort shortCount = count < 0xFFFFU ? (ushort) count : (ushort) 0xFFFF;
    Module1.Write(archive, &shortCount, 2U);
    if (shortCount == 0xFFFF)
      Module1.Write(archive, &count, 4U);
  }

  internal static unsafe uint ReadCount(CArchive* archive)
  {
    ushort shortCount = 0;
    uint count = 0;
    if (Module1.Read(archive, &shortCount, 2U) != 2U)
      Module1.AfxThrowArchiveException(3, 0);
    if (shortCount != 0xFFFF)
      return shortCount;
    if (Module1.Read(archive, &count, 4U) != 4U)
      Module1.AfxThrowArchiveException(3, 0);
    return count;
  }

  internal static void AfxThrowArchiveException(int cause, int archiveName) => throw new CArchiveException(cause);

  internal static void AfxThrowInvalidArgException() => throw new CInvalidArgException();
}

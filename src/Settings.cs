internal partial class Module1
{
  /// <summary>
  /// Applies the settings dialog. While the first number at +116 is still 0 the dialog has never been
  /// loaded, so it only loads; otherwise the controls are validated and written to system.ini first.
  /// </summary>
  internal static unsafe void SetSysteminiApply(SetSystemini* dialog)
  {
    if (*(int*) ((nint) dialog + 116) != 0)
    {
      if (Module1.UpdateData((CWnd*) dialog, 1) == 0)
        return;
      Module1.SetSysteminiExchangeFile(dialog, 1);
    }
    Module1.SetSysteminiExchangeFile(dialog, 0);
    Module1.UpdateData((CWnd*) dialog, 1);
  }

  /// <summary>
  /// Writes every EDIT's text and CHECK's 0/1 of the dialog's template to section [SetSystemini] of
  /// system.ini, one key per control id, or reads them back into the controls.
  /// </summary>
  private static unsafe void SetSysteminiExchangeFile(SetSystemini* dialog, int save)
  {
    // The value goes through lParam, a 4-byte address.
    sbyte* value = (sbyte*) Module1.@new(256U);
    sbyte* key = stackalloc sbyte[12];
    fixed (byte* section = "SetSystemini"u8, file = "system.ini"u8)
    {
      for (int* control = ((CRuntimeClass*) *(int*) dialog)->Template; *control != 0; control += 2)
      {
        if (control[1] != EDIT && control[1] != CHECK)
          continue;
        int window = *(int*) ((nint) Module1.GetDlgItem((CWnd*) dialog, control[0]) + 32);
        control[0].TryFormat(new Span<byte>(key, 11), out int keyLength);
        key[keyLength] = 0;
        if (save != 0)
        {
          if (control[1] == CHECK)
          {
            value[0] = (sbyte) ('0' + Module1.SendMessageA(window, BM_GETCHECK, 0U, 0));
            value[1] = 0;
          }
          else
            Module1.SendMessageA(window, WM_GETTEXT, 256U, value);
          Module1.WritePrivateProfileStringA((sbyte*) section, key, value, (sbyte*) file);
        }
        else
        {
          Module1.GetPrivateProfileStringA((sbyte*) section, key, null, value, 256U, (sbyte*) file);
          if (control[1] == CHECK)
            Module1.SendMessageA(window, BM_SETCHECK, value[0] == '1' ? 1U : 0U, 0);
          else
            Module1.SendMessageA(window, WM_SETTEXT, 0U, value);
        }
      }
    }
    Module1.delete(value);
  }
}

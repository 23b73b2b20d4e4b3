public enum MessageBoxType : uint
{
    /// <summary>
    /// Underlying type is uint; MB_OK is 0, so default(MessageBoxType) is MB_OK.
    /// </summary>
    MB_OK = 0,
    MB_OKCANCEL = 1,
}

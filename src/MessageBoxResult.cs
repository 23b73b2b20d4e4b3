public enum MessageBoxResult
{
    /// <summary>
    /// Numbers are set explicitly; changing one changes what casts to it mean.
    /// </summary>
    IDOK = 1,
    IDCANCEL = 2,
}

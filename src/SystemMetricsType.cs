/// <summary>
/// Three named constants with explicitly assigned integer values.
/// </summary>
public enum SystemMetricsType
{
    SM_TABLETPC = 86,
    SM_DIGITIZER = 94,
    SM_MAXIMUMTOUCHES = 95,
}

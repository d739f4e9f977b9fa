/// <summary>
/// Numbers for settings: a token timeout in seconds, access-count thresholds and size limits.
/// </summary>
public class Configuration
{
    public int TokenTimeoutSeconds;
    public int MaxArchivingLength;
    public int SameDeviceAccessTimesThreshold;
    public int DifferentDeviceAccessTimesThreshold;
    public int MaxGetRankCount;
}

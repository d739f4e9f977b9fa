/// <summary>
/// Explicit numbers, so each member casts to and from its status code.
/// </summary>
public enum GameDataCloudRequestStatus
{
    DeviceError = 4001,
    EmptyParam = 4002,
    InvalidToken = 4003,
    TokenExpired = 4004,
    InvalidAction = 4005,
    AccessTimesLimit = 4006,
    InternalError = 5000
}

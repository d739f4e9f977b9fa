/*
 * Main upgrade outcome codes; parsed Status integers are cast to these, and value 7 has no name.
 */
namespace JalmeVan.MainUpgrade
{
    public enum EMainUpgradeResultStatus
    {
        Succeed = 0,
        Failed = 1,
        Cancelled = 2,
        NoNewVersion = 3,
        MainUpgradeNotSupported = 4,
        PHPError = 5,
        SourceListEmpty = 6,
        ServerError = 8,
        JSONError = 9,
        InternalError = 100
    }
}

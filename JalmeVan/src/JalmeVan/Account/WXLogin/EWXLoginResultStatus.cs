/*
 * The result of a WX login: WXLoginResultInfo casts the JSON Status number to this enum, so the
 * numbers must match.
 */
namespace JalmeVan.Account.WXLogin
{
    public enum EWXLoginResultStatus
    {
        Succeed = 0,
        Failed = 1,
        canceled = 2,
    }
}

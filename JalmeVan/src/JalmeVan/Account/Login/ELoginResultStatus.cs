/*
 * Fixed login outcome codes; received status integers are cast straight to these, so the numbers
 * must stay.
 */
namespace JalmeVan.Account.Login
{
    public enum ELoginResultStatus
    {
        Succeed = 0,
        UsernameFormatError = 1,
        UsernameNotExist = 2,
        PasswordFormatError = 3,
        WrongPassword = 4,
        Cancelled = 5,
        VerifyFailed = 6,
        Failed = 7,
        InternalError = 100
    }
}

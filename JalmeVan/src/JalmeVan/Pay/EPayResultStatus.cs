/*
 * Payment outcome codes; the values 3 to 5 have no name.
 */
namespace JalmeVan.Pay
{
    public enum EPayResultStatus
    {
        Succeed = 0,
        Failed = 1,
        Cancelled = 2,
        FailedToGetOrder = 6,

        InternalError = 100
    }
}

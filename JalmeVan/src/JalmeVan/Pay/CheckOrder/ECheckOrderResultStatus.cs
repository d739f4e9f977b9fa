/*
 * Outcome codes for checking an order's payment state; Paid is 0.
 */
namespace JalmeVan.Pay.CheckOrder
{
    public enum ECheckOrderResultStatus
    {
        Paid = 0,
        Unpaid = 1,
        OrderNotExist = 2,
        NetworkError = 3,
        JsonError = 4,

        InternalError = 100
    }
}

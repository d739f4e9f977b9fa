/*
 * Turns an order-check reply string into a CheckOrderResultInfo with its status, error text and
 * order number; FromJsonStr parses the text once and copies each field only when its key is
 * present.
 */
using SimpleJSON;

namespace JalmeVan.Pay.CheckOrder
{
    public class CheckOrderResultInfo
    {
        public ECheckOrderResultStatus Status;
        public string ErrorMsg;
        public string Order;//被校验的订单号

        public CheckOrderResultInfo()
        {
        }

        /// <summary>
        /// Reads Status, ErrorMsg and Order. A missing Status gives JsonError, so an unreadable
        /// reply never counts as paid.
        /// </summary>
        public static CheckOrderResultInfo FromJsonStr(string jsonStr)
        {
            var rootNode = JSONNode.Parse(jsonStr);
            var resultNode = new CheckOrderResultInfo();
            if (rootNode["Status"] != null)
            {
                // Any integer is cast as it stands, so a number with no matching enum member still
                // becomes the Status.
                resultNode.Status = (ECheckOrderResultStatus)rootNode["Status"].AsInt;
            }
            else
            {
                resultNode.Status = ECheckOrderResultStatus.JsonError;
            }

            // When ErrorMsg or Order is absent, that field keeps its default of null.
            if (rootNode["ErrorMsg"] != null)
            {
                resultNode.ErrorMsg = rootNode["ErrorMsg"].Value;
            }

            if (rootNode["Order"] != null)
            {
                resultNode.Order = rootNode["Order"].Value;
            }

            return resultNode;
        }
    }
}

/*
 * Parses a payment result from JSON text, reading only Status and OrderIDStr; InfoStr and the
 * internal error fields stay null or 0.
 */
using SimpleJSON;

namespace JalmeVan.Pay
{
    public class PayResultInfo
    {
        public EPayResultStatus Status;
        public string InfoStr;
        public int InternalErrorCode;
        public string InternalErrorStr;
        public string OrderIDStr;//GSDK支付订单号。支付请求成功才返回。

        public PayResultInfo()
        {
        }

        public static PayResultInfo FromJsonStr(string jsonStr)
        {
            var rootNode = JSONNode.Parse(jsonStr);
            var resultNode = new PayResultInfo();
            if (rootNode["Status"] != null)
            {
                resultNode.Status = (EPayResultStatus)rootNode["Status"].AsInt;
            }
            else
            {
                // A response without Status counts as Failed, since the default 0 would read as
                // Succeed.
                resultNode.Status = EPayResultStatus.Failed;
            }
            
            if (rootNode["OrderIDStr"] != null)
            {
                resultNode.OrderIDStr = rootNode["OrderIDStr"].Value;
            }

            return resultNode;
        }
    }
}

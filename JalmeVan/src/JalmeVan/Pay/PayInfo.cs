/*
 * Describes one purchase request and writes it as JSON object text for a pay call. It leaves out
 * each string that is null or empty and each number that is 0.
 */
using SimpleJSON;
using UnityEngine;

namespace JalmeVan.Pay
{
    public class PayInfo
    {
        public string PropName;
        public long PriceInCurrency;
        public string PropID;
        public string PayID;
        /// <summary>
        /// Because 0 is left out of the JSON, the default 0 sends no ExchangeRate at all, while -1
        /// is written out.
        /// </summary>
        public float ExchangeRate = 0;   //可填-1.表示使用支付服务器配置。
        public string UserID;            //需码表
        public string UserAccount;       //需码表
        public string ServerID;          //需码表
        public string PropDesc;
        public string CallbackExtraInfo; //透传字段

        /// <summary>
        /// Example: with PropName "Gem", PriceInCurrency 600 and every other field at its default,
        /// the result is an object with only PropName and PriceInCurrency.
        /// </summary>
        public string ToJsonStr()
        {
            JSONClass jsonNode = new JSONClass();

            if (!string.IsNullOrEmpty(PropName))
                jsonNode["PropName"] = PropName;

            if (PriceInCurrency != 0)
                jsonNode["PriceInCurrency"].AsInt = (int)PriceInCurrency;

            if (!string.IsNullOrEmpty(PropID))
                jsonNode["PropID"] = PropID;

            if (!string.IsNullOrEmpty(PayID))
                jsonNode["PayID"] = PayID;

            if (ExchangeRate != 0)
                jsonNode["ExchangeRate"].AsFloat = ExchangeRate;

            if (!string.IsNullOrEmpty(UserID))
                jsonNode["UserID"] = UserID;

            if (!string.IsNullOrEmpty(UserAccount))
                jsonNode["UserAccount"] = UserAccount;

            if (!string.IsNullOrEmpty(ServerID))
                jsonNode["ServerID"] = ServerID;

            if (!string.IsNullOrEmpty(PropDesc))
                jsonNode["PropDesc"] = PropDesc;

            if (!string.IsNullOrEmpty(CallbackExtraInfo))
                jsonNode["CallbackExtraInfo"] = CallbackExtraInfo;

            return jsonNode.ToString();
        }
    }
}

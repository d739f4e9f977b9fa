/*
 * Reads the account id from the JSON text that WXLoginResultInfo takes out of its AccountInfo
 * field. If the AccountID key reads as null, AccountID is left null.
 */
using SimpleJSON;

namespace JalmeVan.Account.WXLogin
{
    public class WXAccountInfo
    {
        public string AccountID { get; set; }

        public static WXAccountInfo FromJsonStr(string jsonStr)
        {
            var ret = new WXAccountInfo();
            var jsonNode = JSONNode.Parse(jsonStr);
            if (jsonNode["AccountID"] != null)
            {
                ret.AccountID = jsonNode["AccountID"].Value;
            }
            return ret;
        }
    }
}

using SimpleJSON;

namespace JalmeVan.Account.WXLogin
{
    public class WXLoginResultInfo
    {
        public EWXLoginResultStatus Status;
        public WXAccountInfo wxAccountInfo;

        /// <summary>
        /// Read like LoginResultInfo: a missing Status gives Succeed (0), and AccountInfo is a string
        /// holding escaped JSON.
        /// </summary>
        public static WXLoginResultInfo FromJsonStr(string jsonStr)
        {
            WXLoginResultInfo ret = new WXLoginResultInfo();
            var jsonNode = JSONNode.Parse(jsonStr);

            if (jsonNode["Status"] != null)
            {
                ret.Status = (EWXLoginResultStatus)jsonNode["Status"].AsInt;
            }
            if (jsonNode["AccountInfo"] != null)
            {
                ret.wxAccountInfo = WXAccountInfo.FromJsonStr(jsonNode["AccountInfo"].Value);
            }
            return ret;
        }
    }
}

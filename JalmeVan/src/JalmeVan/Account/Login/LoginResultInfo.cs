/*
 * Parses a login result from JSON object text, reading only Status and AccountInfo; the other
 * fields keep their defaults.
 */
using SimpleJSON;

namespace JalmeVan.Account.Login
{
    public class LoginResultInfo
    {
        public ELoginResultStatus Status;
        public int InternalErrorCode;
        public string ErrorMsg;

        public bool NoVerify = false;
        public AccountInfo AccountInfo;

        public LoginResultInfo()
        {
        }

        public static LoginResultInfo FromJsonStr(string jsonStr)
        {
            LoginResultInfo ret = new LoginResultInfo();
            var jsonNode = JSONNode.Parse(jsonStr);

            if (jsonNode["Status"] != null)
            {
                ret.Status = (ELoginResultStatus)jsonNode["Status"].AsInt;
            }
            if (jsonNode["AccountInfo"] != null)
            {
                // The AccountInfo entry is taken as a string and parsed again as its own JSON
                // text, which keeps its unrecognized keys in ExtraJson.
                ret.AccountInfo = AccountInfo.FromJsonStr(jsonNode["AccountInfo"].Value);
            }
            return ret;
        }
    }
}

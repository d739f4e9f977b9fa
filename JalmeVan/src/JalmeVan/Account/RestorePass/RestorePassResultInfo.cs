/*
 * Reads the result of restoring a password from JSON object text, copying Username, Password, UID,
 * LoggedIn, Token and ServerTime into properties. A key that is absent leaves its property at
 * null, false or 0.
 */
using SimpleJSON;

namespace JalmeVan.Account.RestorePass
{
    public class RestorePassResultInfo
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public string UID { get; set; }

        /// <summary>
        /// Null unless the response carries a Token key.
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 0 when the response has no ServerTime key.
        /// </summary>
        public long ServerTime { get; set; }

        public bool LoggedIn { get; set; }

        public RestorePassResultInfo()
        {
        }

        /// <summary>
        /// Each known key is copied and then removed from the parsed node; keys outside these six
        /// are not carried into the result.
        /// </summary>
        public static RestorePassResultInfo FromJsonStr(string jsonStr)
        {
            var ret = new RestorePassResultInfo();
            var jsonNode = JSONNode.Parse(jsonStr);
            if (jsonNode["Username"] != null)
            {
                ret.Username = jsonNode["Username"].Value;
                jsonNode.Remove("Username");
            }
            if (jsonNode["Password"] != null)
            {
                ret.Password = jsonNode["Password"].Value;
                jsonNode.Remove("Password");
            }

            if (jsonNode["UID"] != null)
            {
                ret.UID = jsonNode["UID"].Value;
                jsonNode.Remove("UID");
            }

            if (jsonNode["LoggedIn"] != null)
            {
                ret.LoggedIn = jsonNode["LoggedIn"].AsBool;
                jsonNode.Remove("LoggedIn");
            }

            if (jsonNode["Token"] != null)
            {
                ret.Token = jsonNode["Token"].Value;
                jsonNode.Remove("Token");
            }

            if (jsonNode["ServerTime"] != null)
            {
                ret.ServerTime = jsonNode["ServerTime"].AsInt;
                jsonNode.Remove("ServerTime");
            }
            return ret;
        }
    }
}

/*
 * Holds one account's identity and login state, and builds it from JSON object text. Each known
 * key is copied into its property and then removed from the parsed node, so the keys left over
 * become ExtraJson. A new instance starts with an empty JSON object in ExtraJson, so the property
 * is not null before any parsing.
 */
using SimpleJSON;

namespace JalmeVan.Account
{
    public class AccountInfo
    {
        public string UID { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string CharacterID { get; set; }
        public long ServerID { get; set; }

        /// <summary>
        /// Holds the keys from the parsed text that no property claimed; for
        /// {"Username":"a","Level":3} it ends as {"Level":3}.
        /// </summary>
        public JSONNode ExtraJson { get; set; }

        public bool LoggedIn { get; set; }
        public bool Binded { get; set; }

        public AccountInfo()
        {
            ExtraJson = new JSONClass();
        }

        /// <summary>
        /// A missing key leaves its property at the default (null, false or 0), because the null
        /// test on the indexer skips keys that are absent.
        /// </summary>
        public static AccountInfo FromJsonStr(string jsonStr)
        {
            var ret = new AccountInfo();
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

            if (jsonNode["CharacterID"] != null)
            {
                ret.CharacterID = jsonNode["CharacterID"].Value;
                jsonNode.Remove("CharacterID");
            }

            if (jsonNode["Binded"] != null)
            {
                ret.Binded = jsonNode["Binded"].AsBool;
                jsonNode.Remove("Binded");
            }

            if (jsonNode["ServerID"] != null)
            {
                ret.ServerID = jsonNode["ServerID"].AsInt;
                jsonNode.Remove("ServerID");
            }

            ret.ExtraJson = jsonNode;
            return ret;
        }
    }
}

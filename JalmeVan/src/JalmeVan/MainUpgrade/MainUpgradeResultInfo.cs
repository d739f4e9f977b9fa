/*
 * Turns upgrade result JSON text into a status. Only the Status key is read, and without it Status
 * stays 0, which means Succeed.
 */
using SimpleJSON;

namespace JalmeVan.MainUpgrade
{
    public class MainUpgradeResultInfo
    {
        public EMainUpgradeResultStatus Status;
        public MainUpgradeResultInfo()
        {
        }

        public static MainUpgradeResultInfo FromJsonStr(string jsonStr)
        {
            var rootNode = JSONNode.Parse(jsonStr);
            var resultNode = new MainUpgradeResultInfo();
            if (rootNode["Status"] != null)
            {
                resultNode.Status = (EMainUpgradeResultStatus)rootNode["Status"].AsInt;
            }

            return resultNode;
        }
    }
}

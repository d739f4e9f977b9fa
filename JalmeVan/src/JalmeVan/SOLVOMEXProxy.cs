/*
 * Each handler takes the raw string the platform sends, turns it into its result type with
 * FromJsonStr or SimpleJSON, and passes it to the matching internal method on SOLVOMEX.Instance,
 * which runs the pending callback. The simulated Windows paths in SOLVOMEX call these handlers
 * directly, so real and simulated results are parsed the same way.
 */
using UnityEngine;
using JalmeVan.Account.Login;
using JalmeVan.Account.RestorePass;
using JalmeVan.Account.WXLogin;
using JalmeVan.Pay;
using JalmeVan.Pay.CheckOrder;
using JalmeVan.MainUpgrade;
using SimpleJSON;
using UnityEngine.SceneManagement;

namespace JalmeVan
{
    /// <summary>
    /// Receives platform results as strings by method name on the GameObject created in
    /// SOLVOMEX.Initialize, parses each one and hands it to the SOLVOMEX singleton.
    /// </summary>
    public class SOLVOMEXProxy : MonoBehaviour
    {
        /// <summary>
        /// Results arrive by method name, so renaming a handler stops its results from being
        /// delivered.
        /// </summary>
        public void OnJavaLoginResult(string loginInfo)
        {
            LoginResultInfo info = LoginResultInfo.FromJsonStr(loginInfo);
            SOLVOMEX.Instance.OnJavaLoginResult(info);
        }

        public void OnJavaRestorePassResult(string restorePassInfo)
        {
            RestorePassResultInfo info = RestorePassResultInfo.FromJsonStr(restorePassInfo);
            SOLVOMEX.Instance.OnJavaRestorePassResult(info);
        }

        /// <summary>
        /// The string is passed on unparsed, and the change-password callback receives it
        /// unchanged.
        /// </summary>
        public void OnJavaChangePassResult(string changePassInfo)
        {
            SOLVOMEX.Instance.OnJavaChangePassResult(changePassInfo);
        }

        public void OnJavaMainUpgradeResult(string mainUpgradeInfoStr)
        {
            MainUpgradeResultInfo info = MainUpgradeResultInfo.FromJsonStr(mainUpgradeInfoStr);

            SOLVOMEX.Instance.OnJavaMainUpgradeResult(info);
        }

        public void OnJavaPayResult(string payResultInfoStr)
        {
            Debug.Log("SOLVOMEXProxy OnJavaPayResult called! <str>" + payResultInfoStr);
            PayResultInfo info = PayResultInfo.FromJsonStr(payResultInfoStr);
            SOLVOMEX.Instance.OnJavaPayResult(info);
        }

        public void OnJavaCheckOrderResult(string checkOrderInfoStr)
        {
            CheckOrderResultInfo info = CheckOrderResultInfo.FromJsonStr(checkOrderInfoStr);
            SOLVOMEX.Instance.OnJavaCheckOrderResult(info);
        }

        public void OnJavaReturnCheckOrderResult(string orderIDStr)
        {
            // The plain order id, not JSON.
            SOLVOMEX.Instance.OnJavaReturnCheckOrder(orderIDStr);
        }

        public void OnJavaExitGameResult(string exitGameInfoStr)
        {
            // Only the Exit field is read, as a bool; for example, {"Exit":true} reports a
            // confirmed exit.
            SOLVOMEX.Instance.OnJavaExitGameResult(JSONNode.Parse(exitGameInfoStr)["Exit"].AsBool);
        }

        public void OnJavaWXLoginResult(string wxLoginInfo)
        {
            WXLoginResultInfo info = WXLoginResultInfo.FromJsonStr(wxLoginInfo);
            SOLVOMEX.Instance.OnJavaWXLoginResult(info);
        }


    }
}

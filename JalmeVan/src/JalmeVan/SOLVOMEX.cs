/*
 * Wraps a platform SDK that is reached on Android through static methods of the Java class
 * GSDKJNI, and keeps its configuration and one pending callback per operation in a single shared
 * SOLVOMEX instance. Initialize must run first: it creates a persistent GameObject carrying
 * SOLVOMEXProxy, reads app info and feature flags from Java on Android, and then applies key=value
 * overrides from a config text. Each Start method stores its callback and calls Java. The platform
 * later sends the result as a string to SOLVOMEXProxy, which parses it and calls the matching
 * internal OnJava method here, and that method runs the stored callback. On Windows, login, main
 * upgrade, pay and order checking are simulated from appConfig test values and an in-memory order
 * list, and the results go through the same proxy.
 */
using UnityEngine;
using JalmeVan.Pay;
using JalmeVan.MainUpgrade;
using System;
using JalmeVan.Account.Login;
using JalmeVan.Account.RestorePass;
using JalmeVan.Account.WXLogin;
using JalmeVan.Pay.CheckOrder;
using System.IO;
using SimpleJSON;
using System.Collections.Generic;

using UnityEngine.SceneManagement;

namespace JalmeVan
{
    public class SOLVOMEX
    {
		/// <summary>
		/// Sdk版本
		/// </summary>
		private string packageVersionName;
		/// <summary>
		/// Kept as text, exactly as read from the platform JSON or from appConfig; nothing in this
		/// class converts it to a number.
		/// </summary>
		private string packageVersionCodeStr;

		/// <summary>
		/// 划分平台的方式：非内部网络（发行/联运）/内部网络（渠道/自研）
		/// </summary>
		private string solvoMexPlatformIDStr;
		private string solvoMexPlatformName;


		/// <summary>
		/// 平台支付设置
		/// </summary>
		private string solvoMexPayCallbackURL;

		/// <summary>
		/// 游戏公用设置
		/// </summary>
		private string packageName;
		private string gameName;
		private string solvoMexGameIDStr;
		/// <summary>
		/// When appConfig overrides this key or solvoMexPayKey, only the key name is logged and the
		/// value is not, unlike every other override.
		/// </summary>
		private string solvoMexAuthKey;
		private string solvoMexPayKey;

		/// <summary>
		/// 账号功能
		/// </summary>
		private string solvoMexAccountProviderName;
		private bool isInternalNetworkPlatform; //是否是内部网络
		/// <summary>
		/// Like isInternalNetworkPlatform and the GUI flags below, this is set only on Android by a
		/// JNI call in Initialize. On other platforms, or when that call fails, it keeps its
		/// default false, and appConfig has no key that changes it.
		/// </summary>
		private bool supportPlatformAccount;
		private bool guiAvailableLogin;
		private bool guiAvailableRegist;
		private bool guiAvailableChangePass;
		private bool guiAvailableRestorePass;
		private bool guiAvailableChangeAccount;

		/// <summary>
		/// 支付（汇率设置）
		/// </summary>
		private float exchangeRate;
		private string exchangeName;


		/// <summary>
		/// 登录回调
		/// </summary>
		private Action<LoginResultInfo> loginCallback;

		/// <summary>
		/// 找回密码回调
		/// </summary>
		private Action<RestorePassResultInfo> restorePassCallback;

		/// <summary>
		/// 大版本更新回调
		/// </summary>
		private Action<MainUpgradeResultInfo> mainUpgradeCallback;

		/// <summary>
		/// 修改密码回调
		/// </summary>
		private Action<string> changePassCallback;

		/// <summary>
		/// 支付回调
		/// </summary>
		private Action<PayResultInfo> payCallback;

		/// <summary>
		/// 支付校验回调
		/// </summary>
		private Action<CheckOrderResultInfo> checkOrderCallback;

		/// <summary>
		/// 补单回调（平台为支付创建的订单号）
		/// </summary>
		private Action<string> returnCheckOrderCallback;

		/// <summary>
		/// 平台退出游戏回调
		/// </summary>
		private Action<bool> exitGameCallback;

		/// <summary>
		/// 微信登录回调
		/// </summary>
		private Action<WXLoginResultInfo> wxLoginCallback;

		private static SOLVOMEX instance;

		/// <summary>
		/// The three Test fields come only from appConfig keys. They drive the simulated Windows
		/// results in StartLoginAsnyc and StartMainUpgradeAsync.
		/// </summary>
		private string TestPlatformUID;
		private int TestLoginStatus;
		private bool TestHasMainUpgrade;

        /// <summary>
        /// Created lazily on first access without locking. Every SOLVOMEXProxy handler reaches this
        /// same instance.
        /// </summary>
        public static SOLVOMEX Instance
        {
            get
            {
                if (instance == null)
				{
					instance = new SOLVOMEX();
				}

				return instance;
            }
        }

        /// <summary>
        /// 以初始化配置初始化GSDK。
        /// </summary>
        /// <param name="customCfgJsonStr"></param>
        public void Initialize(string customCfgJsonStr = null)
        {
            //入口方法
            //创建一个GameObject，GSDKproxy会被附加到这个GameObject
            GameObject solvomexProxyGO = GameObject.Find("SOLVOMEXProxy");
            // GameObject.Find looks the object up by name, so the name must stay SOLVOMEXProxy.
            // Reusing it keeps a second Initialize from creating another receiver.
            if (solvomexProxyGO == null)
                solvomexProxyGO = new GameObject("SOLVOMEXProxy");
            //确保场景切换不会摧毁自己
            GameObject.DontDestroyOnLoad(solvomexProxyGO);
            //挂载回调脚本，GSDK底层会在此脚本上创建同步回调，回调方法前缀为OnJava，后缀为方法名，如“OnJavaLoginResult”，脚本均定义在GSDKProxy.cs中
            SOLVOMEXProxy proxy = solvomexProxyGO.GetComponent<SOLVOMEXProxy>();
            // Added only when missing, so there is one SOLVOMEXProxy and each result reaches SOLVOMEX
            // once.
            if (proxy == null)
                proxy = solvomexProxyGO.AddComponent<SOLVOMEXProxy>();

			//只需要在Android环境下进行大部分调用
			if (Application.platform == RuntimePlatform.Android)
			{
				//packageName
				//packageVersionCode
				//packageVersionName
				//metaData<solvomexPlatformId, solvomexPlatformName, solvomexPayCallbackURL, solvomexGameId, solvomexAuthKey, solvomexPayKey>
				object[] okWithResult = Util.TryCallStaticJavaMethod<string>("com.dordano.solvomex.GSDKJNI", "GetSOLVOMEXAppInfoJson");
				// okWithResult[0] is the success flag of the JNI call and okWithResult[1] is its
				// return value; every call below follows the same pattern. A failed call is only
				// logged, and Initialize goes on with the remaining calls, leaving that field
				// unchanged.
				if (!(bool)okWithResult[0])
				{
					Debug.LogError("GSDK初始化失败: JNI调用GetSOLVOMEXAppInfoJson不成功");
				}
				else
				{
					string jsonStr = okWithResult[1].ToString();
					JSONNode jsonNode = JSON.Parse(jsonStr);
					// When the text cannot be parsed, none of the ten fields below are set, but
					// the separate flag, exchange and provider calls after this block still run.
					if (jsonNode == null)
					{
						Debug.LogError("GSDK初始化失败：解析Json时出错 " + jsonStr);
					}
					else
					{
						packageVersionName = (string)jsonNode["Package_VersionName"];
						packageVersionCodeStr = (string)jsonNode["Package_VersionCode"];

						solvoMexPlatformIDStr = (string)jsonNode["SOLVOMEX_PlatformID"];
						solvoMexPlatformName = (string)jsonNode["SOLVOMEX_PlatformName"];

						solvoMexPayCallbackURL = (string)jsonNode["SOLVOMEX_PayCallbackURL"];

						packageName = (string)jsonNode["SOLVOMEX_PackageName"];
						gameName = (string)jsonNode["SOLVOMEX_GameName"];
						solvoMexGameIDStr = (string)jsonNode["SOLVOMEX_GameID"];
						solvoMexAuthKey = (string)jsonNode["SOLVOMEX_AuthKey"];
						solvoMexPayKey = (string)jsonNode["SOLVOMEX_PayKey"];
					}
				}

				okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "IsInternalNetworkPlatform");
				if ((bool)okWithResult[0])
					isInternalNetworkPlatform = (bool)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用IsInternalNetworkPlatform不成功");

				okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "SupportPlatformAccount");
				if ((bool)okWithResult[0])
					supportPlatformAccount = (bool)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用SupportPlatformAccount不成功");

				okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "GuiAvailableLogin");
				if ((bool)okWithResult[0])
					guiAvailableLogin = (bool)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GuiAvailableLogin不成功");

				okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "GuiAvailableRegist");
				if ((bool)okWithResult[0])
					guiAvailableRegist = (bool)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GuiAvailableRegist不成功");

				okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "GuiAvailableChangePass");
				if ((bool)okWithResult[0])
					guiAvailableChangePass = (bool)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GuiAvailableChangePasst不成功");

				okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "GuiAvailableRestorePass");
				if ((bool)okWithResult[0])
					guiAvailableRestorePass = (bool)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GuiAvailableRestorePass不成功");

				okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "GuiAvailableChangeAccount");
				if ((bool)okWithResult[0])
					guiAvailableChangeAccount = (bool)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GuiAvailableChangeAccount不成功");

				// Only a nonzero rate gives GetExchangePrice a finite result.
				okWithResult = Util.TryCallStaticJavaMethod<float>("com.dordano.solvomex.GSDKJNI", "GetExchangeRate");
				if ((bool)okWithResult[0])
					exchangeRate = (float)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GetExchangeRate不成功");

				okWithResult = Util.TryCallStaticJavaMethod<string>("com.dordano.solvomex.GSDKJNI", "GetExchangeName");
				if ((bool)okWithResult[0])
					exchangeName = (string)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GetExchangeName不成功");

				okWithResult = Util.TryCallStaticJavaMethod<string>("com.dordano.solvomex.GSDKJNI", "GetAccountProviderName");
				if ((bool)okWithResult[0])
					solvoMexAccountProviderName = (string)okWithResult[1];
				else
					Debug.LogError("GSDK初始化失败: JNI调用GetAccountProviderName不成功");
			}
			
			//自定义配置的加载优先级要高
			if (string.IsNullOrEmpty(customCfgJsonStr))
			{
				// Used only when no config string was passed in; if the file does not exist,
				// nothing is overridden.
				string cfgPath = Application.streamingAssetsPath + "/appConfig.txt";
				if (File.Exists(cfgPath))
					customCfgJsonStr = File.ReadAllText(cfgPath);
			}
			// This block runs after the JNI reads, so appConfig values win over the platform
			// values. Within the text, a later line for the same key wins over an earlier one.
			if (!string.IsNullOrEmpty(customCfgJsonStr))
			{
				// Lines are split on '\n' only; a trailing '\r' from Windows line endings is then
				// removed by Trim.
				string[] entries = customCfgJsonStr.Split('\n');
				for (int i = 0; i < entries.Length; i++)
				{
					// Every space is removed, inside values too. For example, SOLVOMEX_GameName = "My
					// Game" becomes key SOLVOMEX_GameName with value MyGame.
					string entry = entries[i].Trim().Replace(" ", "");
					int sepIdx = entry.IndexOf('=');
					// Lines starting with // are skipped, and so are lines with no '='. Only the
					// first '=' separates key from value, so the value keeps any later '='.
					// Example: SOLVOMEX_GameID = "1001" becomes SOLVOMEX_GameID="1001", sepIdx is
					// 15, the key is SOLVOMEX_GameID, and the Trim on the next line strips the
					// quotes to leave 1001.
					if (!entry.StartsWith("//") && sepIdx != -1)
					{
						string key = entry.Substring(0, sepIdx);
						string value = entry.Substring(sepIdx + 1, entry.Length - sepIdx - 1).Trim(new char[] { '\"' });


						// Keys are matched case-sensitively; a key with any other spelling falls
						// through to the final branch and is only logged.
						if (key == "Package_VersionName")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 Package_VersionName <旧> <新> {0} {1}", packageVersionName, value));
							packageVersionName = value;
						}
						else if (key == "Package_VersionCode")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 Package_VersionCode <旧> <新> {0} {1}", packageVersionCodeStr, value));
							packageVersionCodeStr = value;
						}

						else if (key == "SOLVOMEX_PlatformID")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 SOLVOMEX_PlatformID <旧> <新> {0} {1}", solvoMexPlatformIDStr, value));
							solvoMexPlatformIDStr = value;
						}
						else if (key == "SOLVOMEX_PlatformName")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 SOLVOMEX_PlatformName <旧> <新> {0} {1}", solvoMexPlatformName, value));
							solvoMexPlatformName = value;
						}

						else if (key == "SOLVOMEX_PayCallbackURL")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 SOLVOMEX_PayCallbackURL <旧> <新> {0} {1}", solvoMexPayCallbackURL, value));
							solvoMexPayCallbackURL = value;
						}

						else if (key == "SOLVOMEX_PackageName")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 SOLVOMEX_PackageName <旧> <新> {0} {1}", packageName, value));
							packageName = value;
						}
						else if (key == "SOLVOMEX_GameName")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 SOLVOMEX_GameName <旧> <新> {0} {1}", gameName, value));
							gameName = value;
						}
						else if (key == "SOLVOMEX_GameID")
						{
							Debug.Log(string.Format("appConfig覆盖了GSDK提供的值 SOLVOMEX_GameID <旧> <新> {0} {1}", solvoMexGameIDStr, value));
							solvoMexGameIDStr = value;
						}
						else if (key == "SOLVOMEX_AuthKey")
						{
							Debug.Log("appConfig覆盖了GSDK提供的值 SOLVOMEX_AuthKey");
							solvoMexAuthKey = value;
						}
						else if (key == "SOLVOMEX_PayKey")
						{
							Debug.Log("appConfig覆盖了GSDK提供的值 SOLVOMEX_PayKey");
							solvoMexPayKey = value;
						}

						else if (key == "TestPlatformUID")
						{
							Debug.Log(string.Format("appConfig使用TestPlatformUID {0}", value));
							TestPlatformUID = value;
						}
						else if (key == "TestLoginStatus")
						{
							Debug.Log(string.Format("appConfig使用TestLoginStatus {0}", value));
							// int.Parse throws on text that is not an integer, such as an empty
							// value. The exception leaves Initialize, so no later line is applied.
							// bool.Parse below accepts only true or false, in any letter case.
							TestLoginStatus = int.Parse(value);
						}
						else if (key == "TestHasMainUpgrade")
						{
							Debug.Log(string.Format("appConfig使用TestHasMainUpgrade {0}", value));
							TestHasMainUpgrade = bool.Parse(value);
						}
						else
						{
							Debug.Log("不支持的配置项: " + entry);
						}
					}
				}
			}
		}

        /// <summary>
        /// Forwards to Java without checking the platform, as SetServerID and SetCharacterIDStr
        /// also do; the result array of each call is discarded.
        /// </summary>
        public void OnAppExiting()
        {
            Debug.Log("JNI Call: GSDKJNI:OnAppExiting");
			Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "OnAppExiting");
        }

        public void SetServerID(long id)
        {
            Debug.Log("JNI Call: GSDKJNI:SetServerID");
			Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "SetServerID", id);
        }

		public void SetCharacterIDStr(string id)
		{
			Debug.Log("JNI Call: GSDKJNI:SetCharacterID");
			Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "SetCharacterID", id);
		}

		/// <summary>
		/// These getters return values captured once by Initialize and make no JNI call.
		/// </summary>
		public bool IsInternalNetworkPlatform()
        {
            return isInternalNetworkPlatform;
        }

        public bool SupportPlatformAccount()
        {
            return supportPlatformAccount;
        }

        public bool GuiAvailableLogin()
        {
            return guiAvailableLogin;
        }

        public bool GuiAvailableRegist()
        {
            return guiAvailableRegist;
        }

        public bool GuiAvailableChangePass()
        {
            return guiAvailableChangePass;
        }

        public bool GuiAvailableRestorePass()
        {
            return guiAvailableRestorePass;
        }

        public bool GuiAvailableChangeAccount()
        {
            return guiAvailableChangeAccount;
        }

        public string GetAccountProviderName()
        {
            return solvoMexAccountProviderName;
        }

        /// <summary>
        /// The callback is stored before the request starts, so a result that arrives at once still
        /// finds it. On Windows the result is simulated synchronously, so the callback runs before
        /// this method returns. On any other platform there is neither a request nor a result.
        /// </summary>
        public void StartLoginAsnyc(Action<LoginResultInfo> callback)
        {
            loginCallback = callback;
            Debug.Log("JNI Call: GSDKJNI:StartLoginWithGUI");

            if (Application.platform == RuntimePlatform.Android)
            {
                Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "StartLoginWithGUI");
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
				//登录编辑器回调
				SOLVOMEXProxy proxy = GameObject.FindObjectOfType<SOLVOMEXProxy>();
                Debug.Log("A");
				// Builds the same shape of string the Java side sends. With TestLoginStatus 0 and
				// TestPlatformUID u1 it is {"Status":0,"AccountInfo": "{\"UID\":\"u1\"}"}, where
				// AccountInfo is itself a JSON string.
				string json = "{\"Status\":" + TestLoginStatus + ",\"AccountInfo\": \"{\\\"UID\\\":\\\"" + TestPlatformUID + "\\\"}\"}";
				Debug.Log(json);
                // Goes through the proxy so that LoginResultInfo.FromJsonStr parses the simulated
                // string exactly like a real one. This needs Initialize to have created the
                // SOLVOMEXProxy object.
                proxy.OnJavaLoginResult(json);
            }
        }
        /// <summary>
        /// Called by SOLVOMEXProxy after parsing. It runs the pending callback once and clears it,
        /// so a second result with no new StartLoginAsnyc is dropped.
        /// </summary>
        internal void OnJavaLoginResult(LoginResultInfo loginResultInfo)
        {
            if (loginCallback != null)
            {
                loginCallback(loginResultInfo);
                loginCallback = null;
            }
        }
        public void StartRestorePassAsync(Action<RestorePassResultInfo> callback)
        {
            restorePassCallback = callback;
            Debug.Log("JNI Call: GSDKJNI:StartRestorePassWithGUI");

            if (Application.platform == RuntimePlatform.Android)
            {
                Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "StartRestorePassWithGUI");
            }
            else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {

            }
        }
        internal void OnJavaRestorePassResult(RestorePassResultInfo restorePassResultInfo)
        {
            if (restorePassCallback != null)
            {
                restorePassCallback(restorePassResultInfo);
                restorePassCallback = null;
            }
        }
        /// <summary>
        /// Unlike login, this calls Java on every platform and has no simulated result.
        /// </summary>
        public void StartChangePassAsync(Action<string> callback)
        {
            changePassCallback = callback;
            Debug.Log("JNI Call: GSDKJNI:StartChangePassWithGUI");
			Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "StartChangePassWithGUI");
		}
        internal void OnJavaChangePassResult(string changePassInfo)
        {
            if (changePassCallback != null)
            {
                changePassCallback(changePassInfo);
                changePassCallback = null;
            }
        }
        /// <summary>
        /// A null or empty custom JSON is sent as {}, so Java always receives an object.
        /// </summary>
        public void StartMainUpgradeAsync(string customJsonStr, Action<MainUpgradeResultInfo> callback)
        {
            mainUpgradeCallback = callback;
			if (Application.platform == RuntimePlatform.Android)
			{
                if (string.IsNullOrEmpty(customJsonStr))
					customJsonStr = "{}";
                Debug.Log("JNI Call: SOLVOMEX:doMainUpgrade <jsonStr> " + customJsonStr);
				Util.TryCallStaticJavaMethod("com/dordano/solvomex/GSDKJNI", "StartMainVerUpgrade", customJsonStr);
			}
            else if (Util.IsPlatformWindows())
            {
                Debug.Log("大版本更新测试: appConfig中的TestHasUpgrade可配置");
				//编辑器回调
				EMainUpgradeResultStatus status = TestHasMainUpgrade ? EMainUpgradeResultStatus.Succeed : EMainUpgradeResultStatus.NoNewVersion;
				string json = "{\"Status\":" + (int)status + "}";
				Debug.Log(json);
				SOLVOMEXProxy proxy = GameObject.FindObjectOfType<SOLVOMEXProxy>();
                proxy.OnJavaMainUpgradeResult(json);
			}
            else
            {
                // On a platform that is neither Android nor accepted by Util.IsPlatformWindows,
                // the request is only logged, and the callback stays stored.
                Debug.LogError("unity runtime platform not supported:" + Application.platform);
            }
        }
        internal void OnJavaMainUpgradeResult(MainUpgradeResultInfo mainUpgradeResultInfo)
        {
            if (mainUpgradeCallback != null)
            {
                mainUpgradeCallback(mainUpgradeResultInfo);
                mainUpgradeCallback = null;
            }
        }


        public string GetExchangeName()
        {
            // Falls back to Currency when Initialize got no name, which is the case off Android or
            // after a failed JNI call.
            if (string.IsNullOrEmpty(exchangeName))
            {
                return "Currency";
            }
            else
            {
                return exchangeName;
            }
        }

        public float GetExchangeRate()
        {
            return exchangeRate;
        }

        public float GetExchangePrice(float money)
        {
            // Converts an amount by dividing it by the rate: with a rate of 10, an amount of 60
            // gives 6. With the default rate 0, a positive amount gives Infinity and 0 gives NaN.
            return money / exchangeRate;
        }
        public void StartPayAsync(PayInfo payInfo, Action<PayResultInfo> callback)
        {
            payCallback = callback;
            Debug.Log("JNI Call: SOLVOMEX:StartPayAsync <argsJsonStr> " + payInfo.ToJsonStr());

            if (Application.platform == RuntimePlatform.Android)
            {
                // The second argument is always the literal {}.
                Util.TryCallStaticJavaMethod("com/dordano/solvomex/GSDKJNI", "StartPayWithGUI", payInfo.ToJsonStr(), "{}");
            }
            else if (Util.IsPlatformWindows())
            {
				Debug.Log("本地支付测试: 此订单已标记为已支付。单机/弱联网游戏请继续下一步StartCheckOrderAsync，强联网游戏请提供服务器测试接口并处理测试回调");
				// Random.Range with int arguments excludes its upper bound, so the fake id runs
				// from 1 to 99999998. The Contains check keeps the list free of duplicates when
				// the same id comes up twice.
				string fakeOrderID = UnityEngine.Random.Range(1, 99999999).ToString();
				if (!fakeOrders.Contains(fakeOrderID))
					fakeOrders.Add(fakeOrderID);
				//客户端发货回调
				string json = "{\"Status\":0,\"OrderIDStr\": \"" + fakeOrderID + "\"}";
                Debug.Log(json);
                SOLVOMEXProxy proxy = GameObject.FindObjectOfType<SOLVOMEXProxy>();
                // Every simulated payment reports Status 0 with the fake id as OrderIDStr. It is
                // routed through the proxy like a real result, so payCallback runs before
                // StartPayAsync returns.
                proxy.OnJavaPayResult(json);
			}
            else
            {
                Debug.LogError("unity runtime platform not supported:" + Application.platform);
            }
        }

        /// <summary>
        /// Ids of simulated payments, held only in memory and never removed while the app runs. On
        /// Windows, StartCheckOrderAsync treats only these ids as paid.
        /// </summary>
        private List<string> fakeOrders = new List<string>();

        public void StartCheckOrderAsync(string orderIDStr, Action<CheckOrderResultInfo> callback)
        {
            checkOrderCallback = callback;

            if (Application.platform == RuntimePlatform.Android)
            {
                Util.TryCallStaticJavaMethod("com/dordano/solvomex/GSDKJNI", "StartCheckOrder", orderIDStr);
            }
            else if (Util.IsPlatformWindows())
            {
                Debug.Log("本地支付测试: 通过StartPayAsnyc下的订单都被认为已支付");
                // Any id that StartPayAsync did not create in this run, including null, yields
                // OrderNotExist.
                ECheckOrderResultStatus status = ECheckOrderResultStatus.OrderNotExist;
                if (fakeOrders.Contains(orderIDStr))
                    status = ECheckOrderResultStatus.Paid;

				string json = "{\"Status\":" + (int)status + ",\"ErrorMsg\": \"\",\"Order\": \"" + orderIDStr + "\"}";
                Debug.Log(json);
                SOLVOMEXProxy proxy = GameObject.FindObjectOfType<SOLVOMEXProxy>();
                proxy.OnJavaCheckOrderResult(json);
			}
            else
            {
                Debug.LogError("unity runtime platform not supported:" + Application.platform);
            }
        }
        internal void OnJavaCheckOrderResult(CheckOrderResultInfo checkOrderResultInfo)
        {
            if (checkOrderCallback != null)
            {
                checkOrderCallback(checkOrderResultInfo);
                checkOrderCallback = null;
            }
        }
        /// <summary>
        /// Called by the proxy after parsing; like the other one-shot handlers, it clears the
        /// callback after one call.
        /// </summary>
        internal void OnJavaPayResult(PayResultInfo payResultInfo)
        {
            if (payCallback != null)
            {
                payCallback(payResultInfo);
                payCallback = null;
            }
        }

        /// <summary>
        /// Plain accessors over the fields that Initialize fills. Setting one changes only this C#
        /// object, except SOLVOMEXPlatformName, which also informs Java.
        /// </summary>
        public string PackageVersionName { get => packageVersionName; set => packageVersionName = value; }
        public string PackageVersionCodeStr { get => packageVersionCodeStr; set => packageVersionCodeStr = value; }
        public string SOLVOMEXPlatformIDStr { get => solvoMexPlatformIDStr; set => solvoMexPlatformIDStr = value; }
        public string SOLVOMEXPlatformName { 

			get => solvoMexPlatformName;

			// Stores the name, then pushes it to Java as SOLVOMEX_ChannelName; the outcome of that
			// call is only logged.
			set {
				solvoMexPlatformName = value;
				// "{{" and "}}" are escaped braces in string.Format: the value abc gives
				// {"SOLVOMEX_ChannelName":"abc"}.
				string jsonStr = string.Format(
					"{{" +
					"\"SOLVOMEX_ChannelName\":\"{0}\"" +
					"}}", solvoMexPlatformName);

				object[] okWithResult = Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "SetSOLVOMEXAppInfoJson", jsonStr);
				if ((bool)okWithResult[0])
					Debug.Log("JNICall SetSOLVOMEXAppInfoJson succeed <jsonStr> " + jsonStr);
				else
					Debug.Log("JNICall SetSOLVOMEXAppInfoJson failed <jsonStr> " + jsonStr);
			}

		}

        //创建二维码png
        public bool IsCreateQrPng(string url, int widthPix, int heightPix, string pathName, string fileName) {
            Debug.Log("IsCreateQrPng call start");
            // Returns true when the JNI call itself succeeded; the bool the Java method returns in
            // okWithResult[1] is not read.
            object[] okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "CreateQrPng", url, widthPix, heightPix, pathName, fileName);
            if ((bool)okWithResult[0]){
                
                return true;
            }
            return false;
        }


        //获取一接SDk的用户ID
        private string yijieuserid;
        public string GetYiJieUserID()
        {
            // Asks Java on every call, and the field keeps only the last answer. When the call
            // fails, -1 is stored and returned.
            object[] okWithResult = Util.TryCallStaticJavaMethod<string>("com.dordano.solvomex.GSDKJNI", "GetYiJieUseId");
            if ((bool)okWithResult[0])
                yijieuserid = (string)okWithResult[1];
            else
            {
                Debug.LogError("GSDK初始化失败: JNI调用GetYiJieUseId不成功");
                yijieuserid = "-1";
            }
            return yijieuserid;
        }


        /// <summary>
        /// Asks the platform on every call whether order checking (补单) is on; false off Android.
        /// </summary>
        public bool GetIsOpenCheckOrder()
        {
            object[] okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "GetIsOpenCheckOrder");
            return (bool)okWithResult[0] && (bool)okWithResult[1];
        }

        /// <summary>
        /// The callback stays registered: it receives the id of every order the platform opens for a
        /// payment, so the game can check that order again later.
        /// </summary>
        public void SetReturnCheckOrder(Action<string> callback)
        {
            returnCheckOrderCallback = callback;
            Debug.Log("JNI Call: GSDKJNI:SetReturnCheckOrder");
            // Java is told only whether a callback exists, so passing null turns off the
            // returned-order notices on the Java side as well.
            Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "SetReturnCheckOrder", callback != null);
        }
        internal void OnJavaReturnCheckOrder(string orderIDStr)
        {
            // The callback is not cleared, so every returned order id reaches the same callback.
            if (returnCheckOrderCallback != null)
                returnCheckOrderCallback(orderIDStr);
        }

        public bool hasPlatformExitGame()
        {
            object[] okWithResult = Util.TryCallStaticJavaMethod<bool>("com.dordano.solvomex.GSDKJNI", "HasPlatformExitGame");
            // True only when the JNI call succeeded and Java answered true; a failed call reads as
            // no platform exit dialog.
            return (bool)okWithResult[0] && (bool)okWithResult[1];
        }

        /// <summary>
        /// Shows the platform's own exit dialog; the callback gets true when the player confirms.
        /// </summary>
        public void platformExitGame(Action<bool> callback)
        {
            exitGameCallback = callback;
            Debug.Log("JNI Call: GSDKJNI:StartExitGameWithGUI");
            Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "StartExitGameWithGUI");
        }
        internal void OnJavaExitGameResult(bool exit)
        {
            if (exitGameCallback != null)
            {
                exitGameCallback(exit);
                exitGameCallback = null;
            }
        }

        /// <summary>
        /// Forwards to Java with no arguments and ignores the result.
        /// </summary>
        public void ChangeWXLoginUUID()
        {
            Debug.Log("JNI Call: GSDKJNI:ChangeWXLoginUUID");
            Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "ChangeWXLoginUUID");
        }

        /// <summary>
        /// Unlike StartLoginAsnyc, this has no simulated Windows result; the callback runs only
        /// when Java reports back through the proxy.
        /// </summary>
        public void StartWXLoginWithGUI(Action<WXLoginResultInfo> callback)
        {
            wxLoginCallback = callback;
            Debug.Log("JNI Call: GSDKJNI:StartWXLoginWithGUI");
            Util.TryCallStaticJavaMethod("com.dordano.solvomex.GSDKJNI", "StartWXLoginWithGUI");
        }
        internal void OnJavaWXLoginResult(WXLoginResultInfo wxLoginResultInfo)
        {
            if (wxLoginCallback != null)
            {
                wxLoginCallback(wxLoginResultInfo);
                wxLoginCallback = null;
            }
        }

        public string SOLVOMEXPayCallbackURL { get => solvoMexPayCallbackURL; set => solvoMexPayCallbackURL = value; }

        public string SOLVOMEXPackageName { get => packageName; set => packageName = value; }
        public string SOLVOMEXGameName { get => gameName; set => gameName = value; }

        public long SOLVOMEXGameID
        {
            // long.Parse of the stored text, so "1001" gives 1001. It throws when the id is null,
            // empty or not a number, for example before any source supplied one. The setter writes
            // the decimal text back, so SOLVOMEXGameIDStr sees the change.
            get => long.Parse(solvoMexGameIDStr);
            set => solvoMexGameIDStr = value.ToString();
        }
        public string SOLVOMEXGameIDStr { get => solvoMexGameIDStr; set => solvoMexGameIDStr = value; }

        public string SOLVOMEXAuthKey { get => solvoMexAuthKey; set => solvoMexAuthKey = value; }
        public string SOLVOMEXPayKey { get => solvoMexPayKey; set => solvoMexPayKey = value; }
    }
}

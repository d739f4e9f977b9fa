/*
 * Checks the SOLVOMEX facade against the GSDKJNI platform side. Each test sets GSDKJNI fields to
 * shape the platform's answers, calls SOLVOMEX, and reads back either the result object or what
 * was written to GSDKJNI. Initialize comes first in each test because the config text and platform
 * values it reads decide the later answers. In the Windows editor answers come from config
 * settings and orders issued earlier; on the Windows player defaults come back.
 */
using System;
using System.IO;
using com.dordano.solvomex;
using JalmeVan;
using JalmeVan.Account;
using JalmeVan.Account.Login;
using JalmeVan.Account.RestorePass;
using JalmeVan.Account.WXLogin;
using JalmeVan.MainUpgrade;
using JalmeVan.Pay;
using JalmeVan.Pay.CheckOrder;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class SdkTests : EngineTest
    {
        static SOLVOMEX Sdk => SOLVOMEX.Instance;

        /// <summary>
        /// Passes a callback that stores the result, then asserts it was set as soon as start
        /// returns. So it only works for calls that answer synchronously, and a null result fails
        /// the test.
        /// </summary>
        static T Await<T>(Action<Action<T>> start) where T : class
        {
            T result = null;
            start(r => result = r);
            Assert.NotNull(result);
            return result;
        }

        /// <summary>
        /// A pay request priced 400 in currency units, with prop id 0001 by default.
        /// </summary>
        static PayInfo Pay(string prop = "0001") => new PayInfo { PropID = prop, PriceInCurrency = 400, PropName = "40个钻石(4元)" };

        // S1
        [Fact]
        public void InitializeReadsThePlatformThenAppConfigOverrides()
        {
            // Platform values come from AppInfo and the GSDKJNI flags, and the config line then
            // replaces the game name. Login through the GUI is reported available and registration
            // is not; a price of 10 at rate 0.5 comes back as 20.
            GSDKJNI.AppInfo["SOLVOMEX_PlatformID"] = "10";
            GSDKJNI.AppInfo["SOLVOMEX_GameName"] = "Platform";
            GSDKJNI.InternalNetworkPlatform = GSDKJNI.GuiLogin = true;
            GSDKJNI.ExchangeRate = 0.5f;
            GSDKJNI.ExchangeName = "金豆";

            Sdk.Initialize("SOLVOMEX_GameName=FromConfig");

            Assert.Equal("10", Sdk.SOLVOMEXPlatformIDStr);
            Assert.Equal("FromConfig", Sdk.SOLVOMEXGameName);
            Assert.True(Sdk.IsInternalNetworkPlatform() && Sdk.GuiAvailableLogin() && !Sdk.GuiAvailableRegist());
            Assert.Equal("金豆", Sdk.GetExchangeName());
            Assert.Equal(20f, Sdk.GetExchangePrice(10));
        }

        [Fact]
        public void AppConfigLinesFollowTheParsingRules()
        {
            // Cases: a // line is skipped, so GameID stays null. Only the first = splits a line,
            // keeping a=b. Spaces and quotes are stripped, so My Game becomes MyGame. A later
            // duplicate wins, and a line without = is ignored. With no exchange name set the name
            // is Currency.
            Sdk.Initialize("// SOLVOMEX_GameID=1\nSOLVOMEX_AuthKey=a=b\nSOLVOMEX_GameName = \"My Game\"\nSOLVOMEX_PackageName=first\nSOLVOMEX_PackageName=second\nno separator");

            Assert.Null(Sdk.SOLVOMEXGameIDStr);
            Assert.Equal("a=b", Sdk.SOLVOMEXAuthKey);
            Assert.Equal("MyGame", Sdk.SOLVOMEXGameName);
            Assert.Equal("second", Sdk.SOLVOMEXPackageName);
            Assert.Equal("Currency", Sdk.GetExchangeName());
        }

        [Fact]
        public void BadTestLoginStatusStopsTheRestOfAppConfig()
        {
            // A non-numeric TestLoginStatus throws FormatException partway through: lines before
            // it are applied and lines after it are not.
            Assert.Throws<FormatException>(() => Sdk.Initialize("SOLVOMEX_GameName=before\nTestLoginStatus=x\nSOLVOMEX_PackageName=after"));
            Assert.Equal("before", Sdk.SOLVOMEXGameName);
            Assert.Null(Sdk.SOLVOMEXPackageName);
        }

        // S2
        [Fact]
        public void PlatformLoginGivesTheAccount()
        {
            Sdk.Initialize("");
            // The login result carries the UID set on the platform side and is marked logged in.
            GSDKJNI.LoginUID = "u42";
            LoginResultInfo r = Await<LoginResultInfo>(Sdk.StartLoginAsnyc);
            Assert.Equal(ELoginResultStatus.Succeed, r.Status);
            Assert.Equal("u42", r.AccountInfo.UID);
            Assert.True(r.AccountInfo.LoggedIn);
        }

        // S3
        [Fact]
        public void WeChatLoginAnswersWithItsStatus()
        {
            Sdk.Initialize("");
            // Platform status 2 comes back as canceled; ChangeWXLoginUUID gives the platform a
            // UUID first.
            GSDKJNI.WXLoginStatus = 2;
            Sdk.ChangeWXLoginUUID();
            Assert.NotNull(GSDKJNI.WXLoginUUID);
            WXLoginResultInfo r = Await<WXLoginResultInfo>(Sdk.StartWXLoginWithGUI);
            Assert.Equal(EWXLoginResultStatus.canceled, r.Status);
            Assert.Equal("16", r.wxAccountInfo.AccountID);
        }

        // S4
        [Fact]
        public void RestoreAndChangePasswordAnswer()
        {
            Sdk.Initialize("");
            // Restore answers with logged-in account 10001; change password answers with a JSON
            // string whose Status is 0.
            RestorePassResultInfo restored = Await<RestorePassResultInfo>(Sdk.StartRestorePassAsync);
            Assert.Equal("10001", restored.UID);
            Assert.True(restored.LoggedIn);
            Assert.Contains("\"Status\":0", Await<string>(Sdk.StartChangePassAsync));
        }

        // S5
        [Fact]
        public void MainUpgradeCheckAnswersNoNewVersion()
        {
            Sdk.Initialize("");
            // A null version argument is accepted and answered with NoNewVersion.
            MainUpgradeResultInfo r = Await<MainUpgradeResultInfo>(cb => Sdk.StartMainUpgradeAsync(null, cb));
            Assert.Equal(EMainUpgradeResultStatus.NoNewVersion, r.Status);
        }

        // S6
        [Fact]
        public void PayIsUnpaidAndReportsItsOrderUnlessTheTestSetsPaid()
        {
            Sdk.Initialize("");
            string reported = null;
            // The order-check hook receives each issued order id, and the unpaid result carries
            // the same id.
            Sdk.SetReturnCheckOrder(id => reported = id);

            PayResultInfo unpaid = Await<PayResultInfo>(cb => Sdk.StartPayAsync(Pay(), cb));
            Assert.Equal(EPayResultStatus.Cancelled, unpaid.Status);
            Assert.Equal(reported, unpaid.OrderIDStr);
            Assert.Contains("\"PropID\":\"0001\"", GSDKJNI.LastPayInfoJson);

            // Once the platform answers paid the result is Succeed, with a new order id.
            GSDKJNI.PayAnswersPaid = true;
            PayResultInfo paid = Await<PayResultInfo>(cb => Sdk.StartPayAsync(Pay(), cb));
            Assert.Equal(EPayResultStatus.Succeed, paid.Status);
            Assert.NotEqual(unpaid.OrderIDStr, paid.OrderIDStr);
        }

        // S7
        [Fact]
        public void OrderCheckAnswersUnpaidThenPaidWithTheOrder()
        {
            Sdk.Initialize("");
            // Order checking stays off until the platform flag is set.
            Assert.False(Sdk.GetIsOpenCheckOrder());
            GSDKJNI.CheckOrderOpen = true;
            Assert.True(Sdk.GetIsOpenCheckOrder());
            string order = Await<PayResultInfo>(cb => Sdk.StartPayAsync(Pay(), cb)).OrderIDStr;

            CheckOrderResultInfo unpaid = Await<CheckOrderResultInfo>(cb => Sdk.StartCheckOrderAsync(order, cb));
            Assert.Equal(ECheckOrderResultStatus.Unpaid, unpaid.Status);
            Assert.Equal(order, unpaid.Order);

            // After the order is marked paid its next check is Paid; an id never issued is
            // OrderNotExist.
            GSDKJNI.SetOrderPaid(order);
            Assert.Equal(ECheckOrderResultStatus.Paid, Await<CheckOrderResultInfo>(cb => Sdk.StartCheckOrderAsync(order, cb)).Status);
            Assert.Equal(ECheckOrderResultStatus.OrderNotExist, Await<CheckOrderResultInfo>(cb => Sdk.StartCheckOrderAsync("other", cb)).Status);
        }

        // S8
        [Fact]
        public void PlatformCallsReachThePlatform()
        {
            Sdk.Initialize("");
            // Setters write through to GSDKJNI. The platform name goes into AppInfo under
            // SOLVOMEX_ChannelName, and the getter returns it.
            Sdk.SetServerID(7);
            Sdk.SetCharacterIDStr("hero");
            Sdk.SOLVOMEXPlatformName = "cyberTV";
            GSDKJNI.YiJieUserID = "yj1";
            Assert.Equal(7, GSDKJNI.ServerID);
            Assert.Equal("hero", GSDKJNI.CharacterID);
            Assert.Equal("cyberTV", (string)GSDKJNI.AppInfo["SOLVOMEX_ChannelName"]);
            Assert.Equal("cyberTV", Sdk.SOLVOMEXPlatformName);
            Assert.Equal("yj1", Sdk.GetYiJieUserID());

            // The file written to Dir starts with the PNG signature bytes 137, P, N, G.
            Assert.True(Sdk.IsCreateQrPng("http://x", 64, 64, Dir, "qr.png"));
            Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(Path.Combine(Dir, "qr.png"))[..4]);

            Sdk.OnAppExiting();
            Assert.True(GSDKJNI.AppExiting);
        }

        [Fact]
        public void OffAndroidThePlatformIsNotAsked()
        {
            // On the Windows player the SDK answers with defaults: checking off, user id -1 and no
            // QR file.
            EngineHost.SetPlatform(RuntimePlatform.WindowsPlayer);
            Sdk.Initialize("");
            Assert.False(Sdk.GetIsOpenCheckOrder());
            Assert.Equal("-1", Sdk.GetYiJieUserID());
            Assert.False(Sdk.IsCreateQrPng("http://x", 8, 8, Dir, "qr.png"));
        }

        // S9
        [Fact]
        public void WindowsSimulationsAnswerFromAppConfigAndIssuedOrders()
        {
            // In the Windows editor the answers come from the config: login status 4 is
            // WrongPassword for UID abc, and an upgrade is reported. Pay succeeds, an issued order
            // checks as Paid, and an unknown one as OrderNotExist.
            EngineHost.SetPlatform(RuntimePlatform.WindowsEditor);
            Sdk.Initialize("TestPlatformUID=abc\nTestLoginStatus=4\nTestHasMainUpgrade=true");

            LoginResultInfo login = Await<LoginResultInfo>(Sdk.StartLoginAsnyc);
            Assert.Equal(ELoginResultStatus.WrongPassword, login.Status);
            Assert.Equal("abc", login.AccountInfo.UID);
            Assert.Equal(EMainUpgradeResultStatus.Succeed, Await<MainUpgradeResultInfo>(cb => Sdk.StartMainUpgradeAsync("", cb)).Status);

            PayResultInfo pay = Await<PayResultInfo>(cb => Sdk.StartPayAsync(Pay(), cb));
            Assert.Equal(EPayResultStatus.Succeed, pay.Status);
            CheckOrderResultInfo issued = Await<CheckOrderResultInfo>(cb => Sdk.StartCheckOrderAsync(pay.OrderIDStr, cb));
            Assert.Equal(ECheckOrderResultStatus.Paid, issued.Status);
            Assert.Equal(pay.OrderIDStr, issued.Order);
            Assert.Equal(ECheckOrderResultStatus.OrderNotExist, Await<CheckOrderResultInfo>(cb => Sdk.StartCheckOrderAsync("0", cb)).Status);
        }

        [Fact]
        public void ResultClassesParseTheirJson()
        {
            // AccountInfo arrives as a JSON string nested in the JSON. Known fields are read and
            // the rest kept in ExtraJson. Empty input gives Succeed for login and Failed for pay,
            // and a check-order answer without a status is JsonError.
            AccountInfo account = LoginResultInfo.FromJsonStr("{\"AccountInfo\":\"{\\\"UID\\\":\\\"7\\\",\\\"ServerID\\\":3,\\\"Level\\\":5}\"}").AccountInfo;
            Assert.Equal("7", account.UID);
            Assert.Equal(3, account.ServerID);
            Assert.Equal("{\"Level\":5}", account.ExtraJson.ToString());

            Assert.Equal(ELoginResultStatus.Succeed, LoginResultInfo.FromJsonStr("{}").Status);
            Assert.Equal(EPayResultStatus.Failed, PayResultInfo.FromJsonStr("{}").Status);
            Assert.Equal(ECheckOrderResultStatus.JsonError, CheckOrderResultInfo.FromJsonStr("{\"Order\":\"9\"}").Status);
            Assert.Equal("tok", RestorePassResultInfo.FromJsonStr("{\"Token\":\"tok\",\"ServerTime\":12}").Token);
        }

        [Fact]
        public void PayInfoJsonLeavesUnsetFieldsOut()
        {
            // Only assigned fields are written, with quotes escaped, and an explicit −1 is still
            // written.
            Assert.Equal("{}", new PayInfo().ToJsonStr());
            Assert.Equal("{\"PropName\":\"a\\\"b\",\"PriceInCurrency\":400,\"ExchangeRate\":-1}",
                new PayInfo { PropName = "a\"b", PriceInCurrency = 400, ExchangeRate = -1 }.ToJsonStr());
        }
    }
}

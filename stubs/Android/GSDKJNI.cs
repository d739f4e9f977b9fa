// Stand-in for the platform SDK's Java side (com.dordano.solvomex.GSDKJNI), a sign-in and billing
// service: capability queries answer from the static values below, and every Start… call answers at
// once through UnityPlayer.UnitySendMessage to the SOLVOMEXProxy object. Pay and order checks answer
// unpaid; only a test's own call (PayAnswersPaid, SetOrderPaid) makes them paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Nodes;
using com.unity3d.player;
using ZXing;
using ZXing.QrCode;

namespace com.dordano.solvomex
{
    public static class GSDKJNI
    {
        public static JsonObject AppInfo;
        public static bool InternalNetworkPlatform, PlatformAccount, GuiLogin, GuiRegist, GuiChangePass, GuiRestorePass, GuiChangeAccount;
        public static float ExchangeRate;
        public static string ExchangeName, AccountProviderName, YiJieUserID;
        public static bool CheckOrderOpen, ExitDialog, ExitConfirmed;
        public static string LoginUID, WXAccountID;
        public static int LoginStatus, WXLoginStatus, UpgradeStatus;

        // What the game has told the platform.
        public static long ServerID;
        public static string CharacterID, WXLoginUUID, LastPayInfoJson;
        public static bool AppExiting, ReturnCheckOrder;

        public static bool PayAnswersPaid;
        public static Dictionary<string, bool> Orders;
        static int orderCount;

        static GSDKJNI() { Reset(); }

        /// <summary>Back to a fresh device: nothing paid, no capabilities, no orders.</summary>
        public static void Reset()
        {
            AppInfo = new JsonObject();
            InternalNetworkPlatform = PlatformAccount = GuiLogin = GuiRegist = GuiChangePass = GuiRestorePass = GuiChangeAccount = false;
            ExchangeRate = 1f;
            ExchangeName = AccountProviderName = YiJieUserID = "";
            CheckOrderOpen = ExitDialog = false;
            ExitConfirmed = true;
            LoginUID = "10001";
            WXAccountID = "16";
            LoginStatus = WXLoginStatus = 0;
            UpgradeStatus = 3;
            ServerID = 0;
            CharacterID = WXLoginUUID = LastPayInfoJson = null;
            AppExiting = ReturnCheckOrder = PayAnswersPaid = false;
            Orders = new Dictionary<string, bool>();
        }

        public static void SetOrderPaid(string orderId)
        {
            Orders[orderId] = true;
        }

        static void Answer(string method, object result)
        {
            UnityPlayer.UnitySendMessage("SOLVOMEXProxy", method, result as string ?? JsonSerializer.Serialize(result));
        }

        public static string GetSOLVOMEXAppInfoJson() { return AppInfo.ToJsonString(); }

        public static void SetSOLVOMEXAppInfoJson(string json)
        {
            foreach (var kv in JsonNode.Parse(json).AsObject())
                AppInfo[kv.Key] = kv.Value?.DeepClone();
        }

        public static bool IsInternalNetworkPlatform() { return InternalNetworkPlatform; }
        public static bool SupportPlatformAccount() { return PlatformAccount; }
        public static bool GuiAvailableLogin() { return GuiLogin; }
        public static bool GuiAvailableRegist() { return GuiRegist; }
        public static bool GuiAvailableChangePass() { return GuiChangePass; }
        public static bool GuiAvailableRestorePass() { return GuiRestorePass; }
        public static bool GuiAvailableChangeAccount() { return GuiChangeAccount; }
        public static float GetExchangeRate() { return ExchangeRate; }
        public static string GetExchangeName() { return ExchangeName; }
        public static string GetAccountProviderName() { return AccountProviderName; }
        public static string GetYiJieUseId() { return YiJieUserID; }
        public static bool GetIsOpenCheckOrder() { return CheckOrderOpen; }
        public static bool HasPlatformExitGame() { return ExitDialog; }

        public static void OnAppExiting() { AppExiting = true; }
        public static void SetServerID(long id) { ServerID = id; }
        public static void SetCharacterID(string id) { CharacterID = id; }
        public static void SetReturnCheckOrder(bool on) { ReturnCheckOrder = on; }
        public static void ChangeWXLoginUUID() { WXLoginUUID = Guid.NewGuid().ToString("N"); }

        public static void StartLoginWithGUI()
        {
            Answer("OnJavaLoginResult", new { Status = LoginStatus, AccountInfo = JsonSerializer.Serialize(new { UID = LoginUID, LoggedIn = LoginStatus == 0 }) });
        }

        public static void StartRestorePassWithGUI()
        {
            Answer("OnJavaRestorePassResult", new { UID = LoginUID, LoggedIn = true, ServerTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
        }

        public static void StartChangePassWithGUI() { Answer("OnJavaChangePassResult", new { Status = 0, UID = LoginUID }); }

        public static void StartMainVerUpgrade(string json) { Answer("OnJavaMainUpgradeResult", new { Status = UpgradeStatus }); }

        public static void StartWXLoginWithGUI()
        {
            Answer("OnJavaWXLoginResult", new { Status = WXLoginStatus, AccountInfo = JsonSerializer.Serialize(new { AccountID = WXAccountID }) });
        }

        public static void StartExitGameWithGUI() { Answer("OnJavaExitGameResult", new { Exit = ExitConfirmed }); }

        /// <summary>
        /// Opens an order, reports its id when the game asked for it, then answers: paid only when a
        /// test set PayAnswersPaid, else cancelled (2).
        /// </summary>
        public static void StartPayWithGUI(string payInfoJson, string extraJson)
        {
            LastPayInfoJson = payInfoJson;
            string orderId = "GSDK" + DateTime.UtcNow.ToString("yyyyMMddHHmmss") + (++orderCount).ToString("D4");
            Orders[orderId] = PayAnswersPaid;
            if (ReturnCheckOrder)
                Answer("OnJavaReturnCheckOrderResult", orderId);
            Answer("OnJavaPayResult", new { Status = PayAnswersPaid ? 0 : 2, OrderIDStr = orderId });
        }

        /// <summary>Paid (0), unpaid (1) or, for an id this platform never issued, OrderNotExist (2).</summary>
        public static void StartCheckOrder(string orderId)
        {
            bool paid;
            int status = Orders.TryGetValue(orderId ?? "", out paid) ? (paid ? 0 : 1) : 2;
            Answer("OnJavaCheckOrderResult", new { Status = status, ErrorMsg = "", Order = orderId });
        }

        /// <summary>Writes the QR code of url as a black and white PNG; false if it cannot.</summary>
        public static bool CreateQrPng(string url, int width, int height, string pathName, string fileName)
        {
            try
            {
                var matrix = new BarcodeWriterGeneric { Format = BarcodeFormat.QR_CODE, Options = new QrCodeEncodingOptions { Width = width, Height = height, Margin = 1 } }.Encode(url);
                Directory.CreateDirectory(pathName);
                File.WriteAllBytes(Path.Combine(pathName, fileName), Png(matrix.Width, matrix.Height, (x, y) => matrix[x, y]));
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine("CreateQrPng failed: " + e.Message);
                return false;
            }
        }

        static byte[] Png(int w, int h, Func<int, int, bool> black)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < h; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                    raw.WriteByte(black(x, y) ? (byte)0 : (byte)255);
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true))
                raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BE(ihdr, 0, w); BE(ihdr, 4, h); ihdr[8] = 8; // 8-bit greyscale
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BE(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head);
            s.Write(data);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
            }
            var c = new byte[4];
            BE(c, 0, (int)~crc);
            s.Write(c);
        }

        static void BE(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }
    }
}

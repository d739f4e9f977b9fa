// Stand-in for the game's cloud-save and notice server: saves in memory, requests (also proxy-form) routed by path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public record Archive(long ID, string Account, string Name, string Device, string LastWriteTime,
        [property: JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)] string Data);

    public class CloudServer
    {
        const string Key = "YOUR_CLOUD_SAVE_KEY";
        const int TokenTimeoutSeconds = 300;
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly string[] Actions = { "add", "list", "data", "mark", "refresh", "remove", "update", "delete", "changeaccount" };

        readonly Dictionary<long, Archive> archives = new Dictionary<long, Archive>();
        long nextId = 1;

        // Starts a server on 127.0.0.1:port; disposing the result stops it.
        public static WebApplication Start(int port)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            var app = builder.Build();
            var server = new CloudServer();
            app.Run(server.Handle);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        async Task Handle(HttpContext context)
        {
            string body = await new StreamReader(context.Request.Body, Encoding.UTF8).ReadToEndAsync();
            object answer;
            try
            {
                lock (archives)
                    answer = Answer(context.Request.Path.Value.Trim('/'), ParseForm(body));
            }
            catch (Exception)
            {
                answer = Status(GameDataCloudRequestStatus.InternalError);
            }
            context.Response.ContentType = "application/json; charset=utf-8";
            await context.Response.WriteAsync(JsonSerializer.Serialize(answer, JsonOptions));
        }

        // The game posts a URL-encoded form ("a=b&c=d").
        static Dictionary<string, string> ParseForm(string body)
        {
            return QueryHelpers.ParseQuery(body).ToDictionary(p => p.Key, p => p.Value.ToString());
        }

        object Answer(string path, Dictionary<string, string> form)
        {
            if (path == "app/notice")
                return Ok(JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "notices.json"))).RootElement);
            string action = path.StartsWith("archiving/") ? path.Substring(10) : path == "app/config" ? "config" : null;
            if (action != "config" && !Actions.Contains(action))
                return Status(GameDataCloudRequestStatus.InvalidAction);

            var required = new List<string> { "gameid", "account", "timestamp", "token" };
            if (action is "add" or "data" or "mark" or "refresh" or "update" or "changeaccount") required.Add("device");
            if (action is not ("add" or "list" or "config")) required.Add("key");
            if (action == "update") required.Add("data");
            if (action == "changeaccount") required.Add("newaccount");
            if (required.Any(f => string.IsNullOrEmpty(form.GetValueOrDefault(f))))
                return Status(GameDataCloudRequestStatus.EmptyParam);

            string account = form["account"], device = form.GetValueOrDefault("device");
            if (form["token"] != Token(account + Key + form["timestamp"]))
                return Status(GameDataCloudRequestStatus.InvalidToken);
            if (!long.TryParse(form["timestamp"], out long time) || Math.Abs(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - time) > TokenTimeoutSeconds)
                return Status(GameDataCloudRequestStatus.TokenExpired);

            switch (action)
            {
                case "config":
                    return Ok(new { TokenTimeoutSeconds, MaxArchivingLength = 1 << 20, SameDeviceAccessTimesThreshold = 10, DifferentDeviceAccessTimesThreshold = 3, MaxGetRankCount = 100 });
                case "add":
                    var added = new Archive(nextId++, account, form.GetValueOrDefault("name", ""), device, Now(), form.GetValueOrDefault("data", ""));
                    archives[added.ID] = added;
                    return Ok(added with { Data = null });
                case "list":
                    return Ok(archives.Values.Where(a => a.Account == account).Select(a => a with { Data = null }).ToList());
            }

            if (!long.TryParse(form["key"], out long id) || !archives.TryGetValue(id, out Archive archive) || archive.Account != account)
                return Status(GameDataCloudRequestStatus.InvalidAction);
            if (action is "update" or "refresh" or "mark" or "changeaccount" && archive.Device != device)
                return Status(GameDataCloudRequestStatus.DeviceError);

            switch (action)
            {
                case "data":
                    archives[id] = archive with { Device = device };
                    return Ok(archives[id]);
                case "update":
                    archives[id] = archive with { Data = form["data"], LastWriteTime = Now() };
                    break;
                case "changeaccount":
                    archives[id] = archive with { Account = form["newaccount"] };
                    break;
                case "remove":
                case "delete":
                    archives.Remove(id);
                    return Ok(archive with { Data = null });
            }
            return Ok(archives[id] with { Data = null });
        }

        static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        static string Token(string text)
        {
            char[] chars = text.ToCharArray();
            Array.Sort(chars);
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(new string(chars))));
        }

        static object Ok(object data) => new { status = 0, data };

        static object Status(GameDataCloudRequestStatus status) => new { status = (int)status, data = (object)null };
    }
}

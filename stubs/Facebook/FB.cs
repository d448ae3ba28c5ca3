// Stand-in for the Facebook SDK (not the real SDK): sign-in always succeeds as the stand-in user
// named by the settings FACEBOOK_USER_NAME and FACEBOOK_USER_ID; app requests (invites, challenges)
// are files in the requests folder (setting FACEBOOK_REQUESTS_PATH), one JSON file per request, and
// a request sent without recipients goes to the friends named by FACEBOOK_FRIEND_IDS; with none, the
// user can only cancel it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    internal static class MiniJsonStandIn { }
}

namespace Facebook.Unity
{
    public class AccessToken
    {
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }

        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IAppRequestResult : IResult
    {
        string RequestID { get; }
    }

    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IAppRequestResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public string RequestID { get; set; }
    }

    // One app request as kept in the requests folder.
    class AppRequestFile
    {
        public string id { get; set; }
        public string fromId { get; set; }
        public string fromName { get; set; }
        public List<string> to { get; set; }
        public string message { get; set; }
        public string data { get; set; }
        public string title { get; set; }
    }

    public static class FB
    {
        public static string StandInUserName
        {
            get { return Environment.GetEnvironmentVariable("FACEBOOK_USER_NAME") ?? "Sam Player"; }
        }

        public static string StandInUserId
        {
            get { return Environment.GetEnvironmentVariable("FACEBOOK_USER_ID") ?? "1000"; }
        }

        static string RequestsFolder
        {
            get { return UnityStandIn.Settings.Folder("FACEBOOK_REQUESTS_PATH", "wordgame-facebook"); }
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Permissions are ignored and no dialog is shown, so login can be neither cancelled
            // nor refused, unlike the SDK; the callback runs before this method returns.
            AccessToken.CurrentAccessToken = new AccessToken { UserId = StandInUserId, TokenString = "standin-token-" + StandInUserId };
            UnityEngine.Debug.Log("Facebook: logged in as " + StandInUserName);
            if (callback != null) callback(new Result { ResultDictionary = new Dictionary<string, object>() });
        }

        /// <summary>Sends an app request from the stand-in user; with no recipients, to the friends setting.</summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            // No friend picker is shown, and filters, excludeIds and maxRecipients are ignored; in
            // the SDK the user chooses the recipients and can cancel.
            List<string> recipients = to != null ? to.ToList()
                : (Environment.GetEnvironmentVariable("FACEBOOK_FRIEND_IDS") ?? "1001").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
            if (recipients.Count == 0)
            {
                if (callback != null) callback(new Result { Cancelled = true, ResultDictionary = new Dictionary<string, object>() });
                return;
            }
            var request = new AppRequestFile
            {
                id = DateTime.UtcNow.Ticks.ToString(), fromId = StandInUserId, fromName = StandInUserName,
                to = recipients, message = message, data = data ?? "", title = title ?? ""
            };
            File.WriteAllText(Path.Combine(RequestsFolder, request.id + ".json"), JsonSerializer.Serialize(request));
            UnityEngine.Debug.Log("Facebook: app request " + request.id + " sent to " + string.Join(",", recipients));
            if (callback != null) callback(new Result { RequestID = request.id, ResultDictionary = new Dictionary<string, object> { { "request", request.id } } });
        }

        /// <summary>The Graph API calls the game makes: GET /me/apprequests and DELETE /{request id}.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
        {
            var result = new Result { ResultDictionary = new Dictionary<string, object>() };
            if (!IsLoggedIn)
            {
                result.Error = "An active access token must be used to query information about the current user.";
            }
            else if (method == HttpMethod.GET && query == "/me/apprequests")
            {
                var list = new List<object>();
                foreach (string file in Directory.GetFiles(RequestsFolder, "*.json").OrderBy(f => f, StringComparer.Ordinal))
                {
                    AppRequestFile request = JsonSerializer.Deserialize<AppRequestFile>(File.ReadAllText(file));
                    if (request.to != null && request.to.Contains(AccessToken.CurrentAccessToken.UserId))
                    {
                        list.Add(new Dictionary<string, object>
                        {
                            { "id", request.id }, { "message", request.message }, { "data", request.data },
                            { "from", new Dictionary<string, object> { { "id", request.fromId }, { "name", request.fromName } } }
                        });
                    }
                }
                result.ResultDictionary["data"] = list;
            }
            else if (method == HttpMethod.DELETE)
            {
                // Deleted for this recipient; the file goes with its last recipient.
                string path = Path.Combine(RequestsFolder, query.TrimStart('/') + ".json");
                AppRequestFile request = File.Exists(path) ? JsonSerializer.Deserialize<AppRequestFile>(File.ReadAllText(path)) : null;
                result.ResultDictionary["success"] = request != null && request.to.Remove(AccessToken.CurrentAccessToken.UserId);
                if (request != null && request.to.Count == 0) File.Delete(path);
                else if (request != null) File.WriteAllText(path, JsonSerializer.Serialize(request));
            }
            else
            {
                // The SDK's FB.API reaches any Graph path; here only the two calls above are
                // answered, and any other gets this error.
                result.Error = "Unsupported request: " + method + " " + query;
            }
            if (callback != null) callback(result);
        }
    }
}

// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in is not rebuilt, the Graph API is a small in-memory one.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult, IShareResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public bool Cancelled { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken;
        public string TokenString, UserId;
        public IEnumerable<string> Permissions = new List<string>();
    }

    public static class Utilities
    {
        public static string ToCommaSeparateList(IEnumerable<string> list)
        {
            return string.Join(",", list);
        }
    }

    public static class FB
    {
        static Dictionary<string, List<Dictionary<string, object>>> graph = new Dictionary<string, List<Dictionary<string, object>>>();
        static int lastId;
        // The player cancels the next share dialogs while this is set.
        public static bool shareCancelled;

        internal static void Reset()
        {
            AccessToken.CurrentAccessToken = null;
            shareCancelled = false;
            graph.Clear();
            lastId = 0;
        }

        public static bool IsLoggedIn
        {
            get { return AccessToken.CurrentAccessToken != null; }
        }

        /// <summary>
        /// Calls onInitComplete at once and never calls onHideUnity. The SDK instead initializes
        /// asynchronously before calling back.
        /// </summary>
        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Debug.Log("[facebook] Init");
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        // Signs in as the stand-in's one player and grants what is asked for.
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // Shows no login dialog. Every requested permission is granted, and the result is
            // never cancelled or an error, while in the SDK the player can decline.
            if (!IsLoggedIn) AccessToken.CurrentAccessToken = new AccessToken { TokenString = Guid.NewGuid().ToString("N"), UserId = "100000000000001" };
            List<string> granted = (List<string>)AccessToken.CurrentAccessToken.Permissions;
            granted.AddRange(permissions.Except(granted).ToList());
            Debug.Log("[facebook] logged in, granted: " + Utilities.ToCommaSeparateList(granted));
            callback(new Result { RawResult = JsonSerializer.Serialize(new { user_id = AccessToken.CurrentAccessToken.UserId, access_token = AccessToken.CurrentAccessToken.TokenString, granted_permissions = granted }) });
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            Debug.Log("[facebook] logged out");
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Dictionary<string, object> fields = new Dictionary<string, object>();
            if (formData != null) foreach (KeyValuePair<string, string> field in formData) fields[field.Key] = field.Value;
            Graph(query, method, callback, fields);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData)
        {
            Graph(query, method, callback, new Dictionary<string, object>(formData.fields));
        }

        // POST keeps the fields as a new object under the path; GET answers what is kept there.
        static void Graph(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, Dictionary<string, object> fields)
        {
            // Sends nothing over the network, unlike the SDK. Text after "?" is dropped, and a GET
            // returns every object posted under the same path.
            string path = query.Split('?')[0].TrimStart('/');
            if (!graph.ContainsKey(path)) graph[path] = new List<Dictionary<string, object>>();
            string answer;
            if (method == HttpMethod.POST)
            {
                fields["id"] = (++lastId).ToString();
                graph[path].Add(fields);
                answer = JsonSerializer.Serialize(new { id = fields["id"] });
            }
            else
            {
                answer = JsonSerializer.Serialize(new { data = graph[path] });
            }
            Debug.Log("[facebook] Graph " + method + " " + path + ": " + (answer.Length > 200 ? answer.Substring(0, 200) + "..." : answer));
            if (callback != null) callback(new Result { RawResult = answer });
        }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            // Opens no dialog; shareCancelled alone decides the outcome.
            Debug.Log("[facebook] share dialog: " + contentTitle + " | " + contentDescription + " | " + contentURL + " | " + photoURL);
            callback(shareCancelled ? new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" } : new Result { RawResult = JsonSerializer.Serialize(new { postId = (++lastId).ToString() }) });
        }
    }
}

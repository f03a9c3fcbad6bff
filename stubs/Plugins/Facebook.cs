// Stand-in for the Facebook plug-in: Facebook (global), and FacebookCombo, FacebookManager, HTTPVerb and P31Error (namespace Prime31).
using System;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// Answers graph requests at once with the local identity from the settings FACEBOOK_USER_ID and
/// FACEBOOK_USER_NAME; without them every request gets an error. /me/friends lists the ids of the
/// setting FACEBOOK_FRIEND_IDS (comma-separated).
/// </summary>
public class Facebook
{
    public static readonly Facebook instance = new Facebook();

    public void graphRequest(string path, Action<string, object> completionHandler)
    {
        graphRequest(path, HTTPVerb.GET, completionHandler);
    }

    public void graphRequest(string path, HTTPVerb httpMethod, Action<string, object> completionHandler)
    {
        string error;
        object result = Answer(path, out error);
        if (completionHandler != null)
            completionHandler(error, result);
    }

    private static object Answer(string path, out string error)
    {
        error = null;
        string id;
        string name;
        if (!FacebookCombo.TryGetIdentity(out id, out name))
        {
            error = "No Facebook user is signed in (FACEBOOK_USER_ID and FACEBOOK_USER_NAME are not set)";
            return null;
        }

        string node = path.TrimStart('/');
        int query = node.IndexOf('?');
        if (query >= 0)
            node = node.Substring(0, query);
        node = node.TrimEnd('/');

        if (node == "me")
        {
            int space = name.IndexOf(' ');
            var me = new Dictionary<string, object>();
            me["id"] = id;
            me["name"] = name;
            me["first_name"] = space < 0 ? name : name.Substring(0, space);
            me["last_name"] = space < 0 ? string.Empty : name.Substring(space + 1);
            return me;
        }
        if (node == "me/friends")
        {
            var data = new List<object>();
            string ids = Environment.GetEnvironmentVariable("FACEBOOK_FRIEND_IDS") ?? string.Empty;
            foreach (string friendId in ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var friend = new Dictionary<string, object>();
                friend["id"] = friendId.Trim();
                data.Add(friend);
            }
            var friends = new Dictionary<string, object>();
            friends["data"] = data;
            return friends;
        }
        error = "Unsupported graph path: " + path;
        return null;
    }
}

namespace Prime31
{
    public enum HTTPVerb
    {
        GET
    }

    public class P31Error
    {
        public string message;

        public P31Error(string message)
        {
            this.message = message;
        }
    }

    public static class FacebookManager
    {
        public static event Action<P31Error> loginFailedEvent;
        public static event Action sessionOpenedEvent;

        internal static void OnLoginFailed(P31Error error)
        {
            if (loginFailedEvent != null)
                loginFailedEvent(error);
        }

        internal static void OnSessionOpened()
        {
            if (sessionOpenedEvent != null)
                sessionOpenedEvent();
        }
    }

    public static class FacebookCombo
    {
        /// <summary>
        /// Opens the session of the local identity (sessionOpenedEvent), or raises loginFailedEvent
        /// when the settings are missing.
        /// </summary>
        public static void init()
        {
            string id;
            string name;
            if (TryGetIdentity(out id, out name))
                FacebookManager.OnSessionOpened();
            else
                FacebookManager.OnLoginFailed(new P31Error("Facebook login failed: FACEBOOK_USER_ID and FACEBOOK_USER_NAME are not set"));
        }

        // The share dialog last asked for (caption, picture), for a test to read; nothing is shared.
        public static Dictionary<string, object> ShareDialog;

        public static void showFacebookShareDialog(Dictionary<string, object> parameters)
        {
            ShareDialog = parameters;
        }

        internal static bool TryGetIdentity(out string id, out string name)
        {
            id = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID");
            name = Environment.GetEnvironmentVariable("FACEBOOK_USER_NAME");
            return !string.IsNullOrEmpty(id) && !string.IsNullOrEmpty(name);
        }
    }
}

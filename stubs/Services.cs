// Stand-ins for the outside services the scripts call. Facebook SDK: FB.UserId, a sign-in service,
// so nobody is signed in. Parse: ParseObject, whose SaveAsync keeps the object in memory. Vungle:
// VungleAndroid, an ad service that plays no ad and records what it was asked.
using System.Collections.Generic;
using System.Threading.Tasks;

public static class FB
{
    /// <summary>Not signed in: no user id.</summary>
    public static string UserId { get { return ""; } }
}

namespace Parse
{
    public class ParseObject
    {
        /// <summary>The objects saved so far.</summary>
        public static readonly List<ParseObject> Saved = new List<ParseObject>();
        readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public ParseObject(string className) { }

        public object this[string key]
        {
            get { return fields[key]; }
            set { fields[key] = value; }
        }

        public Task SaveAsync()
        {
            if (!Saved.Contains(this)) Saved.Add(this);
            return Task.CompletedTask;
        }
    }
}

public static class VungleAndroid
{
    /// <summary>What the ad service was asked, in order.</summary>
    public static readonly List<string> calls = new List<string>();

    public static void init(string appId) { calls.Add("init " + appId); }

    public static void playModalAd(bool incentivized) { calls.Add("playModalAd " + incentivized); }

    public static void onResume() { calls.Add("onResume"); }
}

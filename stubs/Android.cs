// Stand-in for the Android device behind Unity's Java bridge (AndroidJavaClass, AndroidJavaObject).
// No Java runs: an object keeps what it is given, and the current activity prints each intent it is
// asked to start, refusing a file:// stream as Android 7 and later do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly object value;
        readonly Dictionary<string, object> given = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            value = args.FirstOrDefault();
        }

        /// <summary>setX(v) keeps v as x, putExtra(k, v) keeps v as k; both hand the object back, as an Intent does.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            if (methodName == "putExtra") given[(string)args[0]] = args[1];
            else given[methodName.Substring(3).ToLowerInvariant()] = args[0];
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (args[0] is AndroidJavaObject intent && intent.given.TryGetValue("android.intent.extra.STREAM", out object uri) && uri.ToString().StartsWith("file://"))
                throw new Exception("android.os.FileUriExposedException: " + uri + " exposed beyond app through ClipData.Item.getUri()");
            Console.WriteLine($"[device] {className}.{methodName}: {args[0]}");
        }

        public override string ToString() => value?.ToString() ?? className + " " + string.Join(", ", given.Select(p => p.Key + "=" + p.Value));
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }

        /// <summary>The player's current activity, or an Intent constant such as ACTION_SEND (android.intent.action.SEND).</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
            string[] part = fieldName.Split('_', 2);
            return (T)(object)("android.intent." + part[0].ToLowerInvariant() + "." + part[1]);
        }

        /// <summary>FileProvider.getUriForFile: a content:// URI for the file under the given authority.</summary>
        public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject("android.net.Uri", "content://" + args[1] + "/" + System.IO.Path.GetFileName(args[2].ToString()));
    }
}

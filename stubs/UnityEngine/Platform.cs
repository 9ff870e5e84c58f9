// Stand-in for Unity's platform services: Debug, Application (an Android phone), PlayerPrefs (kept in a JSON
// file), JsonUtility (through Newtonsoft.Json), the Android Java bridge (a small device that shares an
// intent), WWW, SceneManager and the Social API.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message ?? "Null");
        /// <summary>
        /// Unity logs this at error level without changing the text; this stub instead prints it to
        /// standard output with an "Error: " prefix, and GameTest.Dispose fails a test when it
        /// finds that prefix.
        /// </summary>
        public static void LogError(object message) => Log("Error: " + message);
    }

    public enum RuntimePlatform { WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Spanish = 34, Unknown = 42 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Fixed to Android, so any platform check in the game takes the Android path; Unity
        /// reports the platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        /// <summary>
        /// Always reports a local network connection, where Unity reports the device's current
        /// state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only Korean or English come out here, picked from the current UI culture's two-letter
        /// name ("ko" gives Korean); Unity reports the device's own language, including the other
        /// listed values.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;
        public static int targetFrameRate { get; set; }

        // Not Unity: set by Quit; the host's loop reads it and stops.
        public static bool isQuitRequested;

        /// <summary>
        /// Unity opens the address in a browser; this stub only prints it, and the tests search the
        /// output for that line.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            isQuitRequested = true;
        }
    }

    public static class PlayerPrefs
    {
        // Not Unity: the JSON file that keeps the values: PLAYERPREFS_PATH, else playerprefs.json in the
        // current folder. Every change is written through, so the values survive the program.
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";
        static Dictionary<string, string> s_Values;

        static Dictionary<string, string> Values => s_Values ??= File.Exists(path)
            ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
            : new Dictionary<string, string>();

        static void Write() => File.WriteAllText(path, JsonConvert.SerializeObject(Values, Formatting.Indented));

        public static string GetString(string key, string defaultValue = "") => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { Values[key] = value; Write(); }
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { Values.Remove(key); Write(); }
        public static void DeleteAll() { Values.Clear(); Write(); }
        internal static void Forget() => s_Values = null;
    }

    public static class JsonUtility
    {
        // The fields Unity's serializer writes, by the rule Instantiate copies them with; never properties or statics.
        class UnityFields : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var properties = new List<JsonProperty>();
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!Engine.IsSerialized(f)) continue;
                    JsonProperty p = CreateProperty(f, memberSerialization);
                    p.Readable = p.Writable = true;
                    properties.Add(p);
                }
                return properties;
            }
        }

        static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { ContractResolver = new UnityFields() };
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, s_Settings);
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite, s_Settings);
    }

    // The Java bridge stands in for the device: an android.content.Intent keeps its action, type and extras,
    // createChooser wraps one, UnityPlayer.currentActivity starts it and prints what the chooser would share.
    // Any other class, field or method fails as the Java call would.
    public class AndroidJavaObject
    {
        const string Intent = "android.content.Intent", Player = "com.unity3d.player.UnityPlayer", Activity = "android.app.Activity";
        static readonly Dictionary<string, string> s_IntentStatics = new Dictionary<string, string>
        {
            { "ACTION_SEND", "android.intent.action.SEND" },
            { "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "EXTRA_TEXT", "android.intent.extra.TEXT" },
        };

        readonly string m_Class;
        string m_Action, m_Type, m_Title;
        AndroidJavaObject m_Target;
        readonly Dictionary<string, object> m_Extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className) : this(className, className == Intent) { }
        protected AndroidJavaObject(string className, bool known)
        {
            if (!known) throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
            m_Class = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            if (m_Class == Intent && s_IntentStatics.TryGetValue(fieldName, out string value)) return (T)(object)value;
            if (m_Class == Player && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject(Activity, true);
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + m_Class + "." + fieldName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            if (m_Class != Intent || methodName != "createChooser") throw NoMethod(methodName);
            return (T)(object)new AndroidJavaObject(Intent) { m_Target = (AndroidJavaObject)args[0], m_Title = (string)args[1] };
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (m_Class != Intent) throw NoMethod(methodName);
            switch (methodName)
            {
                case "setAction": m_Action = (string)args[0]; break;
                case "setType": m_Type = (string)args[0]; break;
                case "putExtra": m_Extras[(string)args[0]] = args[1]; break;
                default: throw NoMethod(methodName);
            }
            return (T)(object)this;
        }

        public void Call(string methodName, params object[] args)
        {
            if (m_Class != Activity || methodName != "startActivity") throw NoMethod(methodName);
            var chooser = (AndroidJavaObject)args[0];
            AndroidJavaObject intent = chooser.m_Target ?? chooser;
            Debug.Log(chooser.m_Target != null ? $"Share via \"{chooser.m_Title}\" ({intent.m_Type})" : $"startActivity: {intent.m_Action} ({intent.m_Type})");
            if (intent.m_Extras.TryGetValue(s_IntentStatics["EXTRA_SUBJECT"], out object subject)) Debug.Log("subject: " + subject);
            if (intent.m_Extras.TryGetValue(s_IntentStatics["EXTRA_TEXT"], out object text)) Debug.Log("text: " + text);
        }

        Exception NoMethod(string methodName) => new InvalidOperationException("java.lang.NoSuchMethodError: " + m_Class + "." + methodName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, className == "android.content.Intent" || className == "com.unity3d.player.UnityPlayer") { }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_Done;
        public string error { get; private set; }
        public string text { get; private set; }
        public override bool keepWaiting => !m_Done;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await s_Client.GetAsync(url);
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { error = e.Message; }
                m_Done = true;
            });
        }

        public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
    }

    public static class Social
    {
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
    }

    // Not Unity: what Engine.Reset calls, as a fresh start of the program would.
    internal static class PlatformState
    {
        internal static void ResetAll()
        {
            Application.isQuitRequested = false;
            PlayerPrefs.Forget();
            SceneManager.Forget();
            Social.Active = null;
            GooglePlayGames.PlayGamesPlatform.Forget();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    // Scene files are not written: loading a scene only records its name.
    public static class SceneManager
    {
        static string s_Active = string.Empty;
        public static void LoadScene(string sceneName)
        {
            s_Active = sceneName;
            Debug.Log("LoadScene: " + sceneName);
        }
        public static Scene GetActiveScene() => new Scene { name = s_Active };
        internal static void Forget() => s_Active = string.Empty;
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
    }
}

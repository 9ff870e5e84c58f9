// Stands in for Unity's platform services: Debug, Application, PlayerPrefs, JsonUtility, the Android
// Java bridge (AndroidJavaObject/AndroidJavaClass, as a small device that shares an intent), WWW,
// UnityEngine.SceneManagement.SceneManager and the Social API (UnityEngine.SocialPlatforms).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        public static void LogWarning(object message)
        {
            Log("Warning: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogError(object message)
        {
            Log("Error: " + (message == null ? "Null" : message.ToString()));
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English;

        public static int targetFrameRate { get; set; } = -1;

        // Not Unity: set by Quit; the host's loop reads it and stops.
        public static bool isQuitRequested;

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            isQuitRequested = true;
        }

        internal static void ResetState()
        {
            isQuitRequested = false;
            targetFrameRate = -1;
        }
    }

    public static class PlayerPrefs
    {
        // Not Unity: the JSON file that keeps the values. PLAYERPREFS_PATH, else playerprefs.json in the
        // current directory.
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.json";

        static Dictionary<string, object> cache;

        static Dictionary<string, object> Values
        {
            get
            {
                if (cache == null) cache = Load();
                return cache;
            }
        }

        static Dictionary<string, object> Load()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(path)) return values;
            string text = File.ReadAllText(path);
            if (string.IsNullOrWhiteSpace(text)) return values;
            JObject root;
            try
            {
                root = JObject.Parse(text);
            }
            catch (JsonException e)
            {
                throw new InvalidDataException("PlayerPrefs file " + path + " is not valid: " + e.Message, e);
            }
            foreach (JProperty p in root.Properties())
            {
                string type = (string)p.Value["type"];
                JToken value = p.Value["value"];
                if (type == "int") values[p.Name] = (int)value;
                else if (type == "float") values[p.Name] = (float)value;
                else values[p.Name] = (string)value;
            }
            return values;
        }

        static void Write()
        {
            var root = new JObject();
            foreach (KeyValuePair<string, object> kv in Values)
            {
                string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                root[kv.Key] = new JObject { ["type"] = type, ["value"] = JToken.FromObject(kv.Value) };
            }
            string full = Path.GetFullPath(path);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            // Written beside and moved over, so a kill mid-write leaves the previous file whole.
            string temp = full + ".tmp";
            File.WriteAllText(temp, root.ToString(Formatting.Indented));
            File.Move(temp, full, true);
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            if (Values.TryGetValue(key, out v) && v is T) return (T)v;
            return defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        public static void Save()
        {
            Write();
        }

        internal static void ResetState()
        {
            cache = null;
        }
    }

    public static class JsonUtility
    {
        // Writes what Unity's serializer would: instance fields that are public and not [NonSerialized], or
        // carry [SerializeField]; never properties or statics.
        class UnityFieldsResolver : DefaultContractResolver
        {
            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                var chain = new List<Type>();
                for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
                var properties = new List<JsonProperty>();
                foreach (Type t in chain)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        bool wanted = f.IsDefined(typeof(SerializeField), true) || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false));
                        if (!wanted || f.IsInitOnly || !CanSerialize(f.FieldType)) continue;
                        JsonProperty p = CreateProperty(f, memberSerialization);
                        p.Readable = true;
                        p.Writable = true;
                        p.Ignored = false;
                        properties.Add(p);
                    }
                }
                return properties;
            }

            static bool CanSerialize(Type t)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
                // References to engine objects: this stand-in does not write instance ids.
                if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
                if (t.IsArray) return t.GetArrayRank() == 1 && CanSerialize(t.GetElementType());
                if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && CanSerialize(t.GetGenericArguments()[0]);
                return t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine";
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityFieldsResolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        public static string ToJson(object obj)
        {
            return ToJson(obj, false);
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            JsonConvert.PopulateObject(json, objectToOverwrite, settings);
        }
    }

    // The Java bridge stands in for the device: android.content.Intent (action, type, extras, createChooser),
    // com.unity3d.player.UnityPlayer.currentActivity, and the activity's startActivity, which prints what
    // the chooser would share. Anything else fails as a Java call would.
    public class AndroidJavaObject : IDisposable
    {
        const string IntentClass = "android.content.Intent";
        const string PlayerClass = "com.unity3d.player.UnityPlayer";
        const string ActivityClass = "com.unity3d.player.UnityPlayerActivity";
        const string ActionChooser = "android.intent.action.CHOOSER";
        const string ExtraIntent = "android.intent.extra.INTENT";
        const string ExtraTitle = "android.intent.extra.TITLE";

        static readonly Dictionary<string, string> intentStatics = new Dictionary<string, string>
        {
            { "ACTION_SEND", "android.intent.action.SEND" },
            { "ACTION_CHOOSER", ActionChooser },
            { "EXTRA_SUBJECT", "android.intent.extra.SUBJECT" },
            { "EXTRA_TEXT", "android.intent.extra.TEXT" },
            { "EXTRA_INTENT", ExtraIntent },
            { "EXTRA_TITLE", ExtraTitle }
        };

        readonly string className;
        string action;
        string type;
        readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        public AndroidJavaObject(string className, params object[] args)
        {
            if (className != IntentClass) throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
            if (args != null && args.Length != 0) throw NoMethod("<init>", args);
            this.className = className;
        }

        internal AndroidJavaObject(bool isClass, string className)
        {
            if (className != IntentClass && className != PlayerClass && className != ActivityClass)
                throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Cast<T>(Invoke(methodName, args), methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            args = args ?? new object[0];
            if (className == IntentClass && methodName == "createChooser" && args.Length == 2 && args[0] is AndroidJavaObject target
                && target.className == IntentClass && (args[1] == null || args[1] is string))
            {
                var chooser = new AndroidJavaObject(IntentClass);
                chooser.action = ActionChooser;
                chooser.extras[ExtraIntent] = target;
                chooser.extras[ExtraTitle] = args[1];
                return Cast<T>(chooser, methodName);
            }
            throw NoMethod(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            string value;
            if (className == IntentClass && intentStatics.TryGetValue(fieldName, out value)) return Cast<T>(value, fieldName);
            if (className == PlayerClass && fieldName == "currentActivity") return Cast<T>(new AndroidJavaObject(false, ActivityClass), fieldName);
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public void Dispose()
        {
        }

        object Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            if (className == IntentClass)
            {
                if (methodName == "setAction" && args.Length == 1 && args[0] is string)
                {
                    action = (string)args[0];
                    return this;
                }
                if (methodName == "setType" && args.Length == 1 && args[0] is string)
                {
                    type = (string)args[0];
                    return this;
                }
                if (methodName == "putExtra" && args.Length == 2 && args[0] is string)
                {
                    extras[(string)args[0]] = args[1];
                    return this;
                }
            }
            if (className == ActivityClass && methodName == "startActivity" && args.Length == 1 && args[0] is AndroidJavaObject intent
                && intent.className == IntentClass)
            {
                StartActivity(intent);
                return null;
            }
            throw NoMethod(methodName, args);
        }

        static void StartActivity(AndroidJavaObject intent)
        {
            object target;
            if (intent.action == ActionChooser && intent.extras.TryGetValue(ExtraIntent, out target))
            {
                var shared = (AndroidJavaObject)target;
                object title;
                intent.extras.TryGetValue(ExtraTitle, out title);
                Debug.Log("Share via \"" + title + "\" (" + shared.type + ")");
                intent = shared;
            }
            else
            {
                Debug.Log("startActivity: " + intent.action + " (" + intent.type + ")");
            }
            object value;
            if (intent.extras.TryGetValue(intentStatics["EXTRA_SUBJECT"], out value)) Debug.Log("subject: " + value);
            if (intent.extras.TryGetValue(intentStatics["EXTRA_TEXT"], out value)) Debug.Log("text: " + value);
        }

        Exception NoMethod(string methodName, object[] args)
        {
            var types = new List<string>();
            foreach (object a in args) types.Add(a == null ? "null" : a is AndroidJavaObject j ? j.className : a.GetType().Name);
            return new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + methodName + "(" + string.Join(", ", types) + ")");
        }

        static T Cast<T>(object value, string memberName)
        {
            if (value == null) return default(T);
            if (value is T) return (T)value;
            throw new InvalidOperationException("java.lang.ClassCastException: " + memberName + " gives " + value.GetType().Name + ", not " + typeof(T).Name);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(true, className)
        {
        }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;

        public bool isDone => done;
        public string error { get; private set; }
        public string text { get; private set; }
        public override bool keepWaiting => !done;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            });
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }

    public static class Social
    {
        static ISocialPlatform active = new LocalSocialPlatform();

        public static ISocialPlatform Active
        {
            get { return active; }
            set { active = value ?? new LocalSocialPlatform(); }
        }

        public static ILocalUser localUser => Active.localUser;

        internal static void ResetState()
        {
            active = new LocalSocialPlatform();
        }
    }

    // Not Unity: what the engine calls when a test or the host rebuilds the scene.
    internal static class PlatformState
    {
        internal static void ResetAll()
        {
            Application.ResetState();
            PlayerPrefs.ResetState();
            SceneManager.ResetState();
            Social.ResetState();
            GooglePlayGames.PlayGamesPlatform.ResetState();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string activeScene = "";

        // Scene files are not written: loading only records the name.
        public static void LoadScene(string sceneName)
        {
            activeScene = sceneName;
            Debug.Log("LoadScene: " + sceneName);
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        internal static void ResetState()
        {
            activeScene = "";
        }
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

    // The default platform: an offline local player whose sign-in always succeeds.
    internal class LocalSocialPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName { get; private set; } = "";

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                userName = "Local Player";
                if (callback != null) callback(true);
            }
        }

        readonly LocalUser user = new LocalUser();

        public ILocalUser localUser => user;
    }
}

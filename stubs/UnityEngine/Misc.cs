// Stand-in for the Unity engine's services (Application, SystemInfo, QualitySettings, Input,
// PlayerPrefs, Debug), its inspector attributes and the plain data-holding components (Animation,
// ParticleSystem, MeshRenderer, AudioSource). Settings come from environment variables.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English,
        French,
        German,
        Japanese,
        Korean,
        Russian,
        Unknown
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>From the machine's locale setting: LC_ALL, else LC_MESSAGES, else LANG.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string locale = Environment.GetEnvironmentVariable("LC_ALL");
                if (string.IsNullOrEmpty(locale)) locale = Environment.GetEnvironmentVariable("LC_MESSAGES");
                if (string.IsNullOrEmpty(locale)) locale = Environment.GetEnvironmentVariable("LANG") ?? string.Empty;
                if (locale.StartsWith("zh_TW") || locale.StartsWith("zh_HK")) return SystemLanguage.ChineseTraditional;
                if (locale.StartsWith("zh")) return SystemLanguage.ChineseSimplified;
                if (locale.StartsWith("fr")) return SystemLanguage.French;
                if (locale.StartsWith("de")) return SystemLanguage.German;
                if (locale.StartsWith("ja")) return SystemLanguage.Japanese;
                if (locale.StartsWith("ko")) return SystemLanguage.Korean;
                if (locale.StartsWith("ru")) return SystemLanguage.Russian;
                if (locale.StartsWith("en") || locale.StartsWith("C") || locale == "POSIX") return SystemLanguage.English;
                return SystemLanguage.Unknown;
            }
        }

        public static void Quit()
        {
            // Only writes a log line and the program keeps running, whereas Unity's
            // Application.Quit shuts the player down.
            Debug.Log("Application.Quit");
        }
    }

    public static class SystemInfo
    {
        /// <summary>From the setting UNITY_DEVICE_ID, with a default.</summary>
        public static string deviceUniqueIdentifier
        {
            get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "device-0001"; }
        }
    }

    public static class QualitySettings
    {
        private static int level = 5;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            // The applyExpensiveChanges argument is ignored, and the level is only held at 0 or
            // above, with no upper limit from a list of defined quality levels.
            level = Math.Max(0, index);
        }
    }

    /// <summary>Axis and button values are set by the host.</summary>
    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0f;
        }

        public static bool GetMouseButtonDown(int button)
        {
            // Always false in this stub, whereas Unity reports whether that mouse button was
            // pressed during the current frame.
            return false;
        }
    }

    /// <summary>Kept in the file that the setting UNITY_PLAYERPREFS names (default playerprefs.json), so a relaunch keeps them.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static string file
        {
            get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.json"; }
        }

        private static Dictionary<string, string> prefs
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void reload()
        {
            values = null;
        }

        public static bool HasKey(string key)
        {
            return prefs.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
            File.WriteAllText(file, JsonConvert.SerializeObject(prefs));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            // Writes to the console exactly as Log does, with no error level, unlike Unity, which
            // records this as an error entry.
            Console.WriteLine(message);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class AnimationState
    {
        public float normalizedTime;
        public float speed = 1f;
    }

    /// <summary>Clips are placeholders of length 0: a Play ends on the next frame.</summary>
    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        private int playingUntil = -1;

        public AnimationState this[string name]
        {
            get
            {
                if (!states.ContainsKey(name))
                {
                    states[name] = new AnimationState();
                }
                return states[name];
            }
        }

        public bool isPlaying
        {
            get { return Engine.frameCount < playingUntil; }
        }

        public bool Play(string animation)
        {
            playingUntil = Engine.frameCount + 1;
            return true;
        }

        public void Stop()
        {
            playingUntil = -1;
        }
    }

    public class ParticleSystem : Component
    {
        public float simulationSpeed = 1f;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public struct MainModule
        {
            private readonly ParticleSystem system;

            internal MainModule(ParticleSystem system)
            {
                this.system = system;
            }

            public float simulationSpeed
            {
                get { return system.simulationSpeed; }
                set { system.simulationSpeed = value; }
            }
        }
    }

    public class Renderer : Component
    {
        private Material _material;

        /// <summary>This renderer's own material copy.</summary>
        public Material material
        {
            // Gives a new blank Material, not a copy of a shared material as Unity makes.
            get { return _material ?? (_material = new Material()); }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        /// <summary>
        /// Empty body: nothing is played, whereas Unity plays the given clip once on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}

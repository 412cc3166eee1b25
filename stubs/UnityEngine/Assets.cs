// Stand-in for Unity's asset types: ScriptableObject, Texture2D (LoadImage reads a PNG/JPEG's size), Sprite, AudioClip,
// Material and Shader. Nothing is drawn or heard, so images and clips carry only their names and sizes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.Message("Awake");
            so.Message("OnEnable");
            return so;
        }

        /// <summary>Sends a message (Awake, OnEnable) declared by the asset's class, as Unity does on creation.</summary>
        internal void Message(string message)
        {
            for (Type t = GetType(); t != null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                    null, Type.EmptyTypes, null);
                if (m == null) continue;
                try
                {
                    m.Invoke(this, null);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
                return;
            }
        }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>Takes PNG or JPEG bytes: the texture gets the image's size. False (texture unchanged) for other data.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            if (!ReadSize(data, out w, out h)) return false;
            width = w;
            height = h;
            return true;
        }

        static bool ReadSize(byte[] d, out int width, out int height)
        {
            width = height = 0;
            if (d == null || d.Length < 24) return false;
            if (d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G' && d[12] == 'I' && d[13] == 'H' && d[14] == 'D' && d[15] == 'R')
            {
                width = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
                height = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
                return width > 0 && height > 0;
            }
            if (d[0] == 0xFF && d[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < d.Length && d[i] == 0xFF)
                {
                    byte marker = d[i + 1];
                    if (marker >= 0xC0 && marker <= 0xC3)
                    {
                        height = (d[i + 5] << 8) | d[i + 6];
                        width = (d[i + 7] << 8) | d[i + 8];
                        return width > 0 && height > 0;
                    }
                    i += 2 + ((d[i + 2] << 8) | d[i + 3]);
                }
            }
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        Texture2D _texture;
        Rect _rect;

        Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            return new Sprite { _texture = texture, _rect = rect };
        }

        /// <summary>A blank 1x1 sprite with this name (data assets name their sprites).</summary>
        internal static Sprite Placeholder(string name)
        {
            return new Sprite { name = name, _texture = new Texture2D(1, 1) { name = name }, _rect = new Rect(0f, 0f, 1f, 1f) };
        }

        public override string ToString() { return name + " (Sprite " + _texture.width + "x" + _texture.height + ", rect " + _rect + ")"; }
    }

    public sealed class AudioClip : Object
    {
        AudioClip() { }

        /// <summary>A silent clip with this name (data assets name their clips).</summary>
        internal static AudioClip Placeholder(string name) { return new AudioClip { name = name }; }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        Shader() { }

        public static Shader Find(string name)
        {
            Shader shader;
            // Any name gives a shader in this stub, created on first request and returned again
            // for the same name; Unity's Shader.Find returns null for a shader it cannot find.
            if (!_shaders.TryGetValue(name, out shader)) _shaders[name] = shader = new Shader { name = name };
            return shader;
        }

        /// <summary>A stable number for a property name.</summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!_ids.TryGetValue(name, out id)) _ids[name] = id = _ids.Count + 1;
            return id;
        }
    }

    /// <summary>A shader's named float properties.</summary>
    public class Material : Object
    {
        readonly Dictionary<int, float> _floats = new Dictionary<int, float>();

        public Material(Shader shader) { name = shader != null ? shader.name : string.Empty; }

        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }

        public float GetFloat(int nameID)
        {
            float v;
            return _floats.TryGetValue(nameID, out v) ? v : 0f;
        }
    }
}

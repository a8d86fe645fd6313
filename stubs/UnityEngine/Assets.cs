// Stand-in for the Unity engine (UnityEngine), written for this project: assets (Material, Shader, textures,
// TextAsset, AudioClip, Font), Resources.Load from the Assets/Resources folder, and file-backed PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();
        public static Shader Find(string name)
        {
            name = name ?? "";
            // Unlike Unity, which returns null for an unknown shader, this stub makes and caches a
            // shader for any name.
            if (!known.TryGetValue(name, out Shader s)) known[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

        public Material(Shader shader) { this.shader = shader; }

        public Shader shader { get; set; }
        public Color color { get => colors.TryGetValue("_Color", out Color c) ? c : Color.white; set => colors["_Color"] = value; }
        public Texture mainTexture { get => textures.TryGetValue("_MainTex", out Texture t) ? t : null; set => textures["_MainTex"] = value; }
        public Vector2 mainTextureOffset { get => offsets.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.zero; set => offsets["_MainTex"] = value; }
        public Vector2 mainTextureScale { get => scales.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.one; set => scales["_MainTex"] = value; }

        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
        public void SetColor(string propertyName, Color color) => colors[propertyName] = color;
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
        public void SetTextureScale(string propertyName, Vector2 scale) => scales[propertyName] = scale;

        internal override Object CloneAsset()
        {
            var m = (Material)MemberwiseClone();
            m.textures = new Dictionary<string, Texture>(textures);
            m.colors = new Dictionary<string, Color>(colors);
            m.offsets = new Dictionary<string, Vector2>(offsets);
            m.scales = new Dictionary<string, Vector2>(scales);
            return m;
        }
    }

    public class Texture : Object
    {
        internal int w, h;
        public virtual int width => w;
        public virtual int height => h;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { w = width; h = height; }

        /// <summary>
        /// This stub does nothing here, unlike Unity, which copies screen pixels into the texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }

        // A valid PNG of the texture's size, all pixels transparent black.
        public byte[] EncodeToPNG()
        {
            int pw = Math.Max(1, w), ph = Math.Max(1, h);
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + pw * 4];
                for (int y = 0; y < ph; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new byte[13];
            BigEndian(ihdr, 0, pw); BigEndian(ihdr, 4, ph);
            ihdr[8] = 8; ihdr[9] = 6;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            s.Write(tail, 0, 4);
        }
    }

    public class MovieTexture : Texture { }

    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";
    }

    public class AudioClip : Object { }

    public class Font : Object
    {
        public Material material { get; set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Unlike Unity, which loads from built assets, this stub reads files from disk by trying
        /// the listed extensions. It falls back to prefabs registered through Engine.
        /// </summary>
        public static Object Load(string path)
        {
            string folder = Engine.ResourcesFolder;
            if (folder != null && path != null)
            {
                string b = Path.Combine(folder, path);
                foreach (string ext in new[] { ".xml", ".txt", ".png", ".wav", ".ttf" })
                {
                    string file = Path.GetFullPath(b + ext);
                    if (!File.Exists(file)) continue;
                    if (loaded.TryGetValue(file, out Object o) && !o.destroyed) return o;
                    string name = Path.GetFileNameWithoutExtension(file);
                    // Only the width and height are read from the PNG header, and no pixel data is
                    // loaded.
                    if (ext == ".png") o = ReadPng(file, name);
                    else if (ext == ".wav") o = new AudioClip { name = name };
                    else if (ext == ".ttf") o = new Font { name = name, material = new Material(null) };
                    else o = new TextAsset { name = name, text = File.ReadAllText(file) };
                    return loaded[file] = o;
                }
            }
            return path != null && Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
        }

        static Texture2D ReadPng(string file, string name)
        {
            byte[] b = File.ReadAllBytes(file);
            int W(int at) => b.Length >= at + 4 ? (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3] : 0;
            return new Texture2D(W(16), W(20), TextureFormat.ARGB32, false) { name = name };
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        internal static void Drop() => prefs = null;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                string file = Engine.PlayerPrefsFile;
                if (File.Exists(file))
                {
                    try
                    {
                        foreach (XElement e in XDocument.Load(file, LoadOptions.PreserveWhitespace).Root.Elements("pref"))
                            prefs[(string)e.Attribute("key")] = e.Value;
                    }
                    catch (Exception ex) { Debug.LogWarning("PlayerPrefs: cannot read " + file + ": " + ex.Message); }
                }
                return prefs;
            }
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key) => Prefs.TryGetValue(key, out string v) ? v : "";

        /// <summary>
        /// Unlike Unity, which writes preferences on Save or on quit, this stub rewrites the whole
        /// file on every call.
        /// </summary>
        public static void SetString(string key, string value)
        {
            Prefs[key] = value ?? "";
            var root = new XElement("prefs");
            foreach (var kv in prefs) root.Add(new XElement("pref", new XAttribute("key", kv.Key), kv.Value));
            var settings = new System.Xml.XmlWriterSettings { Indent = true, NewLineHandling = System.Xml.NewLineHandling.Entitize };
            using (var w = System.Xml.XmlWriter.Create(Engine.PlayerPrefsFile, settings)) new XDocument(root).Save(w);
        }
    }
}

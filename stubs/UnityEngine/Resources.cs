// Stands in for UnityEngine.Resources and ResourceRequest: assets are files under AppContext.BaseDirectory/Resources/
// (.xml/.txt give a TextAsset, .png a Texture2D or Sprite); a missing file gives null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".xml", ".txt", ".png" };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            if (ext == ".png")
            {
                var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
                if (!tex.LoadImage(File.ReadAllBytes(file))) return null;
                if (type != typeof(Sprite)) return tex;
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                sprite.name = tex.name;
                return sprite;
            }
            string text = File.ReadAllText(file, Encoding.UTF8).TrimStart('\uFEFF');
            return new TextAsset(text) { name = Path.GetFileNameWithoutExtension(file) };
        }

        static Object Load(string path, Type type)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string basePath = Path.Combine(Root, path);
            foreach (string ext in extensions)
                if (File.Exists(basePath + ext))
                {
                    Object o = LoadFile(basePath + ext, type);
                    if (type.IsInstanceOfType(o)) return o;
                }
            return null;
        }

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            IEnumerable<string> files = Directory.Exists(dir) ? Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                : extensions.Select(e => dir + e).Where(File.Exists);
            return files.Where(f => extensions.Contains(Path.GetExtension(f).ToLowerInvariant())).Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
        }

        public static ResourceRequest LoadAsync(string path)
        {
            // The request is already done when returned, so a coroutine yielding it resumes on the
            // next frame. In Unity the asset loads in the background, and isDone can stay false
            // for several frames.
            return new ResourceRequest { asset = Load(path), done = true, prog = 1f };
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true, prog = 1f }; }
    }
}

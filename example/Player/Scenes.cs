// The build list and the small helpers that the scene builders share. Builders only create objects.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>Registers the build list, as Unity's build settings do.</summary>
        public static void Register()
        {
            EngineHost.ClearScenes();
            EngineHost.RegisterScene("Loading scene", LoadingScene.Build);
            EngineHost.RegisterScene("Main scene", MainScene.Build);
            EngineHost.RegisterScene("MainMenuSD", ShoeScene.Build);
        }

        /// <summary>A new object under parent (null: a root), with the given components.</summary>
        public static GameObject Obj(string name, GameObject parent, params Type[] components)
        {
            GameObject go = new GameObject(name, components);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>A UI object: it has a RectTransform.</summary>
        public static GameObject Ui(string name, GameObject parent, params Type[] components)
        {
            GameObject go = Obj(name, parent, typeof(RectTransform));
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static Text Label(string name, GameObject parent, string text)
        {
            Text t = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            t.text = text;
            return t;
        }

        /// <summary>A named material with a plain shader.</summary>
        public static Material Mat(string name)
        {
            Material m = new Material(Shader.Find("Standard"));
            m.name = name;
            return m;
        }
    }
}

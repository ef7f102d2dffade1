// The build list and the small helpers that the scene builders share. Builders only create objects.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    public static class Scenes
    {
        /// <summary>The language buttons of the settings panel, in LanguageManager's order.</summary>
        static readonly string[] Languages = { "Russian", "Turkey", "Serbia", "Germany", "China", "Spain", "Greece", "SaudiArabia",
            "UnitedKingdom", "Sweden", "Japan", "Poland", "France", "SouthKorea", "Portugal", "America", "Italy" };

        /// <summary>Registers the build list, as Unity's build settings do.</summary>
        public static void Register()
        {
            EngineHost.ClearScenes();
            // A new start makes the assets afresh.
            Array.Clear(MainScene.zones, 0, MainScene.zones.Length);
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

        /// <summary>A menu: Menu.IsOpen drives its Animator's "IsOpen".</summary>
        public static GameObject MenuUi(string name, GameObject parent) { return Ui(name, parent, typeof(Animator), typeof(Menu)); }

        public static Image Img(string name, GameObject parent) { return Ui(name, parent, typeof(Image)).GetComponent<Image>(); }

        public static Text Btn(string name, GameObject parent, string text) { return Label("Text", Ui(name, parent, typeof(Button)), text); }

        public static Sprite Spr(string name)
        {
            Sprite s = UnityEngine.Sprite.Create(new Texture2D(4, 4), new Rect(0f, 0f, 4f, 4f), Vector2.zero);
            s.name = name;
            return s;
        }

        /// <summary>The settings panel under the given menu, and the LanguageManager's fonts and the labels it translates.</summary>
        public static LanguageManager Language(LanguageManager language, GameObject menu, Text load, Text logIn1, Text loadTitle, Text share,
            Text restore, Text removeAds, Text ok, Text unlockAll)
        {
            GameObject settings = Ui("SettingPanel", menu);
            Text settingsTitle = Label("Title", settings, "SETTINGS");
            Text logIn = Btn("LogInBtn", settings, "LOG IN"), rateApp = Btn("RateApp", settings, "RATE APP");
            GameObject langs = Ui("Languanges", Ui("ScrollRect", Ui("Mask", Ui("LanguagePanel", settings)), typeof(ScrollRect)));
            foreach (string l in Languages) Img(l, langs).sprite = Spr(l);
            Img("Image", Ui("Language", Ui("LangBox", settings)));
            Img("Sound", Ui("SoundBtn", settings, typeof(Button)));
            Img("Sound", Ui("MusicBtn", settings, typeof(Button)));
            language.regularFont = new Font("Regular");
            language.fallBackFont = new Font("FallBack");
            language.koreanFont = new Font("Korean");
            language.loadObj = load;
            language.logInLogOutObj = logIn;
            language.logInLogOut1Obj = logIn1;
            language.loadDressDesignObj = loadTitle;
            language.shareObj = share;
            language.rateAppObj = rateApp;
            language.settingsObj = settingsTitle;
            language.restoreObj = restore;
            language.removeAdsObj = removeAds;
            language.okObj = ok;
            language.unlockAllObj = unlockAll;
            return language;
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

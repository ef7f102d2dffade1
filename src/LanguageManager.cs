/*
 * Localizes the main scene's menu texts and tracks the sound and music toggles, saving the choices
 * in PlayerPrefs. Awake builds the name-to-suffix maps and the English message lists. Start
 * restores the saved language name, or "UnitedKingdom", and passes it to ClickOnLanguage. That
 * method loads the matching XML resource and copies its xml elements by position into the label
 * and message fields. It then reshapes them for Arabic, rebuilds both message lists, writes the
 * texts and a per-language font into the UI, and refreshes the options and load menus. The UI is
 * found by fixed object paths under "Canvas", so those objects must exist when the refresh methods
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using ArabicSupport;

public class LanguageManager : MonoBehaviour
{
    /// <summary>
    /// Start overwrites this before ClickOnLanguage reads it, using a dicDugmeJezik key such as
    /// "UnitedKingdom".
    /// </summary>
    public string chosenLanguage = "_eng";

    //--- dugmici za igru
    public Sprite enabledSound;
    public Sprite disabledSound;
    public Sprite enabledMusic;
    public Sprite disabledMusic;

    public Font regularFont;
    public Font fallBackFont;
    public Font koreanFont;

    //--- LIsta poruka koje korisnika obavestavaju o nekoj akciji
    public List<string> listOfMessages;

    public Text messagePopupObj;

    public Text loadObj;
    public Text logInLogOutObj;
    public Text logInLogOut1Obj;
    public Text loadDressDesignObj;
    public Text shareObj;
    public Text rateAppObj;
    public Text settingsObj;
    public Text restoreObj;
    public Text removeAdsObj;
    public Text okObj;
    public Text unlockAllObj;

    /// <summary>
    /// Maps the language names used as keys and saved in PlayerPrefs to the suffix of the XML
    /// resource. For example "Japan" becomes "_jp", which loads
    /// "DressDesigner/XML/Language/Language_jp".
    /// </summary>
    public Dictionary<string, string> dicDugmeJezik;
    /// <summary>
    /// Reverse of dicDugmeJezik. Building it relies on every suffix being distinct, because
    /// Dictionary.Add throws on a duplicate key.
    /// </summary>
    public Dictionary<string, string> dicJezikDugme;

    /// <summary>
    /// GetFont tests codes against these strings with a substring search, so a code picks the
    /// fallback font if it appears anywhere inside, e.g. "_jp".
    /// </summary>
    string badLanguages = "_sau_rus_zh_szh_jp_gre_pol_tur_srb";
    string badLanguages2 = "_kor";

    /// <summary>
    /// English defaults, shown until an XML file loads; ClickOnLanguage overwrites them by element
    /// position.
    /// </summary>
    string load = "LOAD";
    public string logIn = "LOG IN";
    public string logOut = "LOG OUT";
    string loadDressDesign = "Load Dress Design";
    string share = "SHARE";
    string rateApp = "RATE APP";
    string settings = "SETTINGS";
    string restore = "RESTORE";
    string removeAds = "REMOVE ADS";
    string ok = "OK";
    string unlockAll = "UNLOCK ALL";

    /// <summary>
    /// These feed listOfMessages in a fixed order: 0 Facebook log-in, 1 success, 2 posted, 3 no
    /// space, 4 unlock all, 5 saved design. SetMessagesSD relies on those indexes.
    /// </summary>
    public string logInToFaceMess = "Log in to Facebook?";
    public string logInSuccessfulMess = "LOGIN SUCCESSFUL";
    public string imagePostedMess = "IMAGE POSTED";
    public string noSpaceAroundMess = "NO SPACE AROUND SELECTED ACCESSORY";
    public string unlockAllMess = "DO YOU WONT YO UNLCOK ALL?";
    public string savedDesignMess = "SAVED DESIGN";
    public string removeAllDecorationsMess = "REMOVE ALL DECORATIONS?";

    //--- The shoe designer's alerts by its own ids: 3 remove all decorations?, 5 no space to copy, 6 unlock all?
    public List<string> listOfMessagesSD;

    /// <summary>
    /// Runs before Start, so the maps and the six-entry message list exist before ClickOnLanguage
    /// and SetMessagesSD read them.
    /// </summary>
    void Awake ()
    {
        dicDugmeJezik = new Dictionary<string, string>();
        dicDugmeJezik.Add("Russian", "_rus");
        dicDugmeJezik.Add("Turkey", "_tur");
        dicDugmeJezik.Add("Serbia", "_srb");
        dicDugmeJezik.Add("Germany", "_ger");
        dicDugmeJezik.Add("China", "_zh");
		dicDugmeJezik.Add("Spain", "_spa");
		dicDugmeJezik.Add("Greece", "_gre");
		dicDugmeJezik.Add("SaudiArabia", "_sau");
        dicDugmeJezik.Add("UnitedKingdom", "_uk");
		dicDugmeJezik.Add("Sweden", "_swe");
		dicDugmeJezik.Add("Japan", "_jp");
		dicDugmeJezik.Add("Poland", "_pol");
		dicDugmeJezik.Add("France", "_fr");
		dicDugmeJezik.Add("SouthKorea", "_kor");
		dicDugmeJezik.Add("Portugal", "_por");
		dicDugmeJezik.Add("America", "_usa");
		dicDugmeJezik.Add("Italy", "_ita");

        dicJezikDugme = new Dictionary<string, string>();

        foreach (string s in dicDugmeJezik.Keys)
        {
            dicJezikDugme.Add(dicDugmeJezik[s], s);
        }

        listOfMessages = new List<string>();
                
        listOfMessages.Add(logInToFaceMess);
        listOfMessages.Add(logInSuccessfulMess);
        listOfMessages.Add(imagePostedMess);
        listOfMessages.Add(noSpaceAroundMess);
        listOfMessages.Add(unlockAllMess);
        listOfMessages.Add(savedDesignMess);
        SetMessagesSD();
    }


    // Use this for initialization
    void Start()
    {
        // The stored value is a language name key such as "Serbia". With no saved choice the UI
        // defaults to "UnitedKingdom".
        if (PlayerPrefs.HasKey("choosenLanguage"))
        {
            chosenLanguage = PlayerPrefs.GetString("choosenLanguage");
        }
        else
        {
            chosenLanguage = "UnitedKingdom";

        }
        

        ClickOnLanguage(chosenLanguage);
    }

    public void RefreshOptionsMenu()
    {
        // Gives an empty string when nothing is saved. The Find under "Languanges" looks up a
        // child by this name, so a saved name must match a flag object's name.
        string s = PlayerPrefs.GetString("choosenLanguage");

        Sprite slika = GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("LanguagePanel").Find("Mask").Find("ScrollRect").Find("Languanges").Find(s).GetComponent<Image>().sprite;
        GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("LangBox").Find("Language").Find("Image").GetComponent<Image>().sprite = slika;

        bool isSound = false;

        // A missing "sound" key leaves sound off and shows the disabled sprite. bool.Parse accepts
        // the "true"/"false" strings that EnableSound writes, in any letter case.
        if (PlayerPrefs.HasKey("sound"))
        {
            isSound = bool.Parse(PlayerPrefs.GetString("sound"));
        }

        GameObject soundImageObj = GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("SoundBtn").Find("Sound").gameObject;

        if (isSound)
        {
            soundImageObj.GetComponent<Image>().sprite = enabledSound;
        }
        else
        {
            soundImageObj.GetComponent<Image>().sprite = disabledSound;
        }

        bool isMusic = false;

        if (PlayerPrefs.HasKey("music"))
        {
            isMusic = bool.Parse(PlayerPrefs.GetString("music"));
        }

        // The music icon child is also named "Sound", but it sits under MusicBtn.
        GameObject musicImageObj = GameObject.Find("Canvas").transform.Find("GameSettings").Find("SettingPanel").Find("MusicBtn").Find("Sound").gameObject;

        if (isMusic)
        {
            musicImageObj.GetComponent<Image>().sprite = enabledMusic;
        }
        else
        {
            musicImageObj.GetComponent<Image>().sprite = disabledMusic;
        }
    }

    /// <summary>
    /// Flips the stored flag; a missing key counts as off, so the first call turns sound on. Then
    /// redraws the menu icons.
    /// </summary>
    public void EnableSound()
    {
        if (PlayerPrefs.HasKey("sound") && bool.Parse(PlayerPrefs.GetString("sound")))
        {
            PlayerPrefs.SetString("sound", "false");
        }
        else
        {
            PlayerPrefs.SetString("sound", "true");
        }

        RefreshOptionsMenu();
    }

    /// <summary>
    /// Same toggle as EnableSound, using the "music" key.
    /// </summary>
    public void EnableMusic()
    {
        if (PlayerPrefs.HasKey("music") && bool.Parse(PlayerPrefs.GetString("music")))
        {
            PlayerPrefs.SetString("music", "false");
        }
        else
        {
            PlayerPrefs.SetString("music", "true");
        }

        RefreshOptionsMenu();
    }


    /// <summary>
    /// lan must be a dicDugmeJezik key, or the indexer throws. The choice is saved before loading,
    /// so if the resource is missing it stays saved while every text stays unchanged.
    /// </summary>
    public void ClickOnLanguage(string lan)
    {  
        PlayerPrefs.SetString("choosenLanguage", lan);

        TextAsset asset = Resources.Load("DressDesigner/XML/Language/Language" + dicDugmeJezik[lan]) as TextAsset;

        if (asset == null)
            return;

        XElement root = XElement.Parse(asset.ToString());

        // Only direct children named xml count, read by index: 0 load, 1 rate app, 2 log in, 3 log
        // out, 4 share, 5 restore, 6 remove ads, 7–10 messages, 11 ok, 12 settings, 14–18 the
        // rest. Index 13 is the loading text that LanguageManagerLoad reads.
        IEnumerable<XElement> elements = root.Elements("xml");

        try
        {
            load = elements.ElementAt(0).Value;
            rateApp = elements.ElementAt(1).Value;
            logIn = elements.ElementAt(2).Value;
            logOut = elements.ElementAt(3).Value;
            share = elements.ElementAt(4).Value;
            
            restore = elements.ElementAt(5).Value;
            removeAds = elements.ElementAt(6).Value;

            logInSuccessfulMess = elements.ElementAt(7).Value;
            imagePostedMess = elements.ElementAt(8).Value;
            noSpaceAroundMess = elements.ElementAt(9).Value;
            unlockAllMess = elements.ElementAt(10).Value;
            ok = elements.ElementAt(11).Value;
            settings = elements.ElementAt(12).Value;

            loadDressDesign = elements.ElementAt(14).Value;

            logInToFaceMess = elements.ElementAt(15).Value;

            unlockAll = elements.ElementAt(16).Value;

            savedDesignMess = elements.ElementAt(17).Value;

            removeAllDecorationsMess = elements.ElementAt(18).Value;

            // Reached only when indexes up to 18 all exist. A shorter file makes ElementAt throw:
            // fields before the missing index keep their new values, later ones keep their old
            // values, and the list is not rebuilt.
            listOfMessages.Clear();

            listOfMessages.Add(logInToFaceMess);
            listOfMessages.Add(logInSuccessfulMess);
            listOfMessages.Add(imagePostedMess);
            listOfMessages.Add(noSpaceAroundMess);
            listOfMessages.Add(unlockAllMess);
            listOfMessages.Add(savedDesignMess);
        }
        catch
        {
            Debug.Log("Error XML parssing....");
        }

        // Message texts are reshaped only in their list copies, and their own fields keep the raw
        // text. The exception is removeAllDecorationsMess, which is not in the list and is fixed
        // directly.
        if (dicDugmeJezik[lan] == "_sau")
        {
            load = ArabicFixer.Fix(load, false, false);
            logIn = ArabicFixer.Fix(logIn, false, false);
            logOut = ArabicFixer.Fix(logOut, false, false);
            loadDressDesign = ArabicFixer.Fix(loadDressDesign, false, false);
            share = ArabicFixer.Fix(share, false, false);
            rateApp = ArabicFixer.Fix(rateApp, false, false);
            settings = ArabicFixer.Fix(settings, false, false);
            restore = ArabicFixer.Fix(restore, false, false);
            removeAds = ArabicFixer.Fix(removeAds, false, false);
            ok = ArabicFixer.Fix(ok, false, false);
            unlockAll = ArabicFixer.Fix(unlockAll, false, false);
            removeAllDecorationsMess = ArabicFixer.Fix(removeAllDecorationsMess, false, false);

            int brojac = 0;

            // Iterates over a copy so the list can be written by index during the loop.
            foreach (string s in listOfMessages.ToArray())
            {
                listOfMessages[brojac] = ArabicFixer.Fix(s, false, false);
                brojac++;
            }
        }
        // Rebuilt after the Arabic pass so the shoe designer list also gets the reshaped strings.
        SetMessagesSD();
        Font font = GetFont(dicDugmeJezik[lan]);
           
        
        SetStringToText(load, loadObj, font);
        // Both log-in buttons show log out or log in according to the Facebook login state at the
        // moment of this call.
        SetStringToText(DressDesigner.FacebookManager.logedIn ? logOut : logIn, logInLogOutObj, font);
        SetStringToText(DressDesigner.FacebookManager.logedIn ? logOut : logIn, logInLogOut1Obj, font);
        SetStringToText(loadDressDesign, loadDressDesignObj, font);
        SetStringToText(share, shareObj, font);
        SetStringToText(rateApp, rateAppObj, font);
        SetStringToText(settings, settingsObj, font);
        SetStringToText(restore, restoreObj, font);
        SetStringToText(removeAds, removeAdsObj, font);
        SetStringToText(ok, okObj, font);
        SetStringToText(unlockAll, unlockAllObj, font);		
        
        RefreshOptionsMenu();
        RefreshLoadMenu();
    }

    void SetMessagesSD()
    {
        // Takes the first three shared messages, puts removeAllDecorationsMess at 3, then adds
        // saved design, no space and unlock all. listOfMessages must already hold at least six
        // entries.
        listOfMessagesSD = new List<string> { listOfMessages[0], listOfMessages[1], listOfMessages[2], removeAllDecorationsMess, listOfMessages[5], listOfMessages[3], listOfMessages[4] };
    }

    /// <summary>
    /// Puts each character on its own line with no trailing newline, e.g. "ABC" becomes "A\nB\nC".
    /// An empty string returns empty.
    /// </summary>
    public string CreateVerticalText(string txt)
    {
        char[] charTxt = txt.ToCharArray();

        string verticalText = string.Empty;

        int brojac = 0;
        foreach (char c in charTxt)
        {
            verticalText += c;

            if (brojac < charTxt.Length - 1)
                verticalText += '\n';

            brojac++;
        }

        return verticalText;
    }

    /// <summary>
    /// Sets the Load button label of every entry under the load list's Content to the current load
    /// text. The font is left as it is.
    /// </summary>
    public void RefreshLoadMenu()
    {
        GameObject content = GameObject.Find("Canvas").transform.Find("Load").Find("Panel").Find("Holder").Find("ScrollRect").Find("Content").gameObject;

        foreach (Transform child in content.transform)
        {
            child.Find("Holder").Find("Buttons").Find("Load").Find("Text").GetComponent<Text>().text = load;
        }
    }

    public void SetStringToText(string s, Text txt, Font f)
    {
        txt.text = s;
        txt.font = f;
    }

    /// <summary>
    /// lan is a suffix code: "_rus" gets fallBackFont, "_kor" gets koreanFont, and others such as
    /// "_uk" get regularFont. The first string is checked first.
    /// </summary>
    public Font GetFont(string lan)
    {
        Font fnt = regularFont;

        if (badLanguages.Contains(lan))
        {
            fnt = fallBackFont;
        }
        else if (badLanguages2.Contains(lan))
        {
            fnt = koreanFont;
        }

        return fnt;
    }

}

/*
 * Localizes the single loading label of a loading screen, using the same language names, resource
 * files and font rules as LanguageManager. Start restores the saved language name or
 * "UnitedKingdom". ClickOnLanguage reads only xml element 13 from that file, reshapes it for
 * Arabic and applies it with the chosen font.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using ArabicSupport;

public class LanguageManagerLoad : MonoBehaviour
{
	public string chosenLanguage = "_eng";

	public Font regularFont;
	public Font fallBackFont;
	public Font koreanFont;

	public Text loadingObj;
	
	/// <summary>
	/// Same name-to-suffix table as LanguageManager, so a name saved in one scene resolves in the
	/// other.
	/// </summary>
	public Dictionary<string, string> dicDugmeJezik;
	public Dictionary<string, string> dicJezikDugme;

	string badLanguages = "_sau_rus_zh_szh_jp_gre_pol_tur_srb";
	string badLanguages2 = "_kor";

	string loading = "Loading";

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
	}
	
	
	// Use this for initialization
	void Start()
	{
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
	
	/// <summary>
	/// Saves lan as the chosen language. A name missing from the map makes the indexer throw, and a
	/// missing resource returns with the English text left in place.
	/// </summary>
	public void ClickOnLanguage(string lan)
	{  
		PlayerPrefs.SetString("choosenLanguage", lan);
		
		TextAsset asset = Resources.Load("DressDesigner/XML/Language/Language" + dicDugmeJezik[lan]) as TextAsset;
		
		if (asset == null)
			return;
		
		XElement root = XElement.Parse(asset.ToString());
		
		IEnumerable<XElement> elements = root.Elements("xml");
		
		try
		{				
			// A file with fewer than 14 xml elements throws here; the catch logs it and keeps the
			// previous text.
			loading = elements.ElementAt(13).Value;
		}
		catch
		{
			Debug.Log("Error XML parssing....");
		}
		
		if (dicDugmeJezik[lan] == "_sau")
		{				
			loading = ArabicFixer.Fix(loading, false, false);
		}
		Font font = GetFont(dicDugmeJezik[lan]);
		
		SetStringToText(loading, loadingObj, font);		
	}
	
	public void SetStringToText(string s, Text txt, Font f)
	{
		txt.text = s;
		txt.font = f;
	}
	
	/// <summary>
	/// Same substring matching as LanguageManager.GetFont, e.g. "_gre" yields fallBackFont.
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

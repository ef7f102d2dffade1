/*
 * Holds app-wide static state for the shoe designer: part catalogs, material and color tables,
 * saved designs, unlock flags, the current shoe, and the timing values and URLs used by GiftLogic.
 * The collections have no initialiser, so they stay null until assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ShoeDesigner{
public static class GlobalVariablesSD {
	
	public static bool disableGUI = false;
    public static Dictionary<string, List<BackShoe>> dicBackShoes;
    public static Dictionary<string, List<FrontShoe>> dicFrontShoes;
    public static List<FrontSole> listFrontSoles;
    public static List<BackSole> listBackSoles;
    public static List<FrontSole> listTypeOfPlatform;
    public static List<SaveItemSD> listSaveItemSD;
    public static int id;
    public static List<Accessories> listOfRibbons;
    public static List<Accessories> listOfRhinestones;

    public static List<SubstanceMaterial> listOfAllMaterials;
    /// <summary>
    /// Each dictionary paired with a list gives lookup by an int key alongside the ordered list.
    /// </summary>
    public static Dictionary<int, SubstanceMaterial> dicOfAllMaterials;
    public static int stepForNativeAds = 3;

    public static List<SubstanceMaterial> listOfMaterialsForOtherParts;
    public static List<SubstanceMaterial> listOfMaterialsForMetal;
    public static List<SubstanceMaterial> listOfMaterialsForSole;

    public static List<MaterialColorSD> listOfColorsForAceesories;
    public static Dictionary<int, MaterialColorSD> dicOfColorsForAceesories;
    public static List<MaterialColorSD> listOfColors;
    public static Dictionary<int, MaterialColorSD> dicOfColors;
    public static Dictionary<int, MaterialColorCombination> dicOfColorCombinations;
    public static List<MaterialColorCombination> listOfColorCombinations;

    //***************************************************
    //events
    //***************************************************
    public static int durationMultiPlicator = 86400;
	/// <summary>
	/// The sentinel "----" means no time has been read yet, and CheckGiftLogic does nothing while
	/// it holds this value. durationMultiPlicator above is the reward period in seconds; 86400 is
	/// 24 hours.
	/// </summary>
	public static string serverDateTime = "----";
    //***************************************************
    //url of all games
    //***************************************************
    public static int currentMessageID;	
	/// <summary>
	/// Each URL doubles as a PlayerPrefs key. DownloadInstall sets the one it opens,
	/// DisableDownloadInstall and CloseInAPP test only the last entry, and
	/// RemoveDownloadInstallFromPlayerPrefs deletes them all.
	/// </summary>
	public static string[] arrDownloadInstall = new string[]{
        "https://play.google.com/store/apps/details?id=com.Fashion.Teen.Girls.DressUp.Game",
        "https://play.google.com/store/apps/details?id=com.Nail.Manicure.Games.Girls",
        "https://play.google.com/store/apps/details?id=com.Cute.Girl.Collages.Photo.Booth",
        "https://play.google.com/store/apps/details?id=com.Write.Pictures.App",
        "https://play.google.com/store/apps/details?id=com.DressUpGameForGirls",
        "https://play.google.com/store/apps/details?id=com.Sweets.Mania.Space.Quest"
	};
    public static string serverTimePath = "https://servertime.example/servertime";
    //***************************************************
    public static string visitPageUrl = "https://www.facebook.com/SampleStudioPage";
	/// <summary>
	/// VisitPage(false) opens rateUrlANDROID and sets the ratedApp key.
	/// </summary>
	public static string rateUrlANDROID = "https://play.google.com/store/apps/details?id=com.Shoe.Maker.Games.Girls";
	public static string rateUrlIOS = "https://itunes.apple.com/us/app/shoe-maker-games-for-girls/id989134215?ls=1&mt=8";
    //***************************************************
    public static bool unlockAll;
    public static bool unlockAll4Ever;
    public static Shoe currentShoe;
}
}

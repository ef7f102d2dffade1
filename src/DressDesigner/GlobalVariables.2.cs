using UnityEngine;
using System.Collections.Generic;

namespace DressDesigner
{
    /// <summary>
    /// Global shared state for the dress and its catalogues; the "WithNative" lists are kept apart
    /// from the plain ones.
    /// </summary>
    public static class GlobalVariables
    {
        #region DEFINIEANJE PROMENLJIVIH
        //definisanje promenljivih
        public static int stepForFBNative = 3;

        //definisnaje major aplikacije
        public static DressDesigner.Dress dress;

        //definisanje id za aksesoar uporebljava se za kloniranje
        public static int id;

        // Promenljiva u kojoj se cuvaju informacije o trenutno kreiranom aksesoaru
        public static Accessories currentAccessories;

        // maximalna velicina garderobe koja moze da se postavi prilikom pinch to zoom
        public static float maxScale = 6f;


        public static bool clickedOnGUI = false;

        /// <summary>
        /// Promenljive KOJE PAMTE AKTUELNO STANJE PONUDE
        /// </summary>
        public static string typeOfDressPart;
        public static string typeOfAccessories;
        public static string partToRefresh;
        public static string partToRefreshLast;

        /// <summary>
        /// Promenljiva u kojoj se pamti stanje rotacije pod 
        /// </summary>
        public static bool stopedRotateing;

        public static bool unlockAll = false;
        public static int numOfFreeDressTops = 3;
        public static int numOfFreeDressBottoms = 3;
        public static int numOfFreeDressBelts = 3;
        public static int numOfFreeDressLeftSleeves = 3;
        public static int numOfFreeDressRightSleeves = 3;
        public static int numOfFreeDressMaterials = 4;
        public static int numOfFreeDressColors = 5;
        public static int numOfFreeRhinestoneColors = 5;
        public static int numOfFreeDressPatterns = 4;
        public static int numOfFreeDressRibbons = 3;
        public static int numOfFreeDressRhinestones = 3;

        public static List<DressDesigner.MaterialColor> listOfColors;
        public static Dictionary<string, DressDesigner.MaterialColor> dicOfColors;

        public static List<DressDesigner.MaterialColor> listOfColorsWithNative;

        public static List<DressDesigner.MaterialColor> listOfColorsForAccessories;
        public static Dictionary<string, DressDesigner.MaterialColor> dicOfColorsForAccessories;

        public static List<DressDesigner.MaterialColor> listOfColorsForAccessoriesWithNative;

        public static List<DressDesigner.Pattern> listOfPatterns;
        public static Dictionary<string, DressDesigner.Pattern> dicOfPatterns;

        public static List<DressDesigner.Pattern> listOfPatternsWithNative;


        /// <summary>
        /// Tiling factors that can be chosen for patterns.
        /// </summary>
        public static int[] valuesForTile = new[] { 1, 2, 3, 4, 5, 6 };


        public static List<DressDesigner.DressMaterial> listOfDetailMaps;
        public static Dictionary<string, DressDesigner.DressMaterial> dicOfDetailMaps;

        public static List<DressDesigner.DressMaterial> listOfDetailMapsWithNative;


        public static List<DressDesigner.DressTop> listOfDressTops;
        public static Dictionary<string, DressDesigner.DressTop> dicOfDressTops;
        /// <summary>
        /// Dict in which save name as key and id as value
        /// </summary>
        public static Dictionary<string, int> dicOfDressTopsNameToId;


        public static List<DressDesigner.Belt> listOfDressBelts;
        public static Dictionary<string, DressDesigner.Belt> dicOfDressBelts;

        public static List<DressDesigner.DressBottom> listOfDressBottoms;
        public static Dictionary<string, DressDesigner.DressBottom> dicOfDressBottoms;

        public static List<DressDesigner.Sleeve> listOfDressLeftSleeves;
        public static Dictionary<string, DressDesigner.Sleeve> dicOfDressLeftSleeves;

        public static List<DressDesigner.Sleeve> listOfDressRightSleeves;
        public static Dictionary<string, DressDesigner.Sleeve> dicOfDressRightSleeves;

        public static List<DressDesigner.DressTop> listOfDressTopsWithNative;

        public static List<DressDesigner.Belt> listOfDressBeltsWithNative;

        public static List<DressDesigner.DressBottom> listOfDressBottomsWithNative;

        public static List<DressDesigner.Sleeve> listOfDressLeftSleevesWithNative;

        public static List<DressDesigner.Sleeve> listOfDressRightSleevesWithNative;


        public static List<DressDesigner.Ribbon> listOfRibbons;
        public static Dictionary<string, DressDesigner.Ribbon> dicOfRibbons;

        public static List<DressDesigner.Rhinestone> listOfRhinestones;
        public static Dictionary<string, DressDesigner.Rhinestone> dicOfRhinestones;


        public static List<DressDesigner.Ribbon> listOfRibbonsWithNative;
        public static List<DressDesigner.Rhinestone> listOfRhinestonesWithNative;


        public static List<SaveItem> listSaveItem;

        public static Vector3 startPosition = new Vector3(0, -0.149f, -0.99f);
        public static Vector3 dressTopPosition = new Vector3(0, 0.07f, -0.6f);
        public static Vector3 dressBottomPosition = new Vector3(0, -0.27f, -0.65f);
        public static Vector3 dressBeltPosition = new Vector3(0, -0.08f, -0.4f);
        public static Vector3 dressSleevePosition = new Vector3(0, -0.04f, -0.5f);
        public static Vector3 dressCenterPosition = new Vector3(0, -0.184f, -0.887f);

        /// <summary>
        /// Camera targets keyed by menu or part name; both sleeves share one position and are told
        /// apart by angelsForRotation.
        /// </summary>
        public static Dictionary<string, Vector3> cameraPositions = new Dictionary<string, Vector3>()
        {
            {"StartPosition", startPosition},
            {"DressBottoms", dressBottomPosition},
            {"DressBelts", dressBeltPosition },
            {"DressTops", dressTopPosition},
            {"DressRightSleeves", dressSleevePosition},
            {"DressLeftSleeves", dressSleevePosition },
            {"Center", dressCenterPosition}
        };

        public static Dictionary<string, Material> materials;

        /// <summary>
        /// Rotation in degrees per view: sleeves are turned sideways, 90 for the right and 270 for
        /// the left, and the others face front at 180.
        /// </summary>
        public static Dictionary<string, int> angelsForRotation = new Dictionary<string, int>()
        {
            {"StartPosition", 180},
            {"DressBottoms", 180},
            {"DressBelts", 180},
            {"DressTops", 180},
            {"DressRightSleeves", 90},
            {"DressLeftSleeves", 270}
        };

        public static int currentMessageID;

        /// <summary>
        /// U ovim promenljivama se pamte sve podrazumevane vrednosti koje se postavljaju bilo gde u programu.
        /// </summary>
        public static int startColorId = 3;
        public static int startPatternId = 0;
        public static int startDetailMaterial = 0;
        public static int startColorOfRhinestones = 0;
        #endregion

        public static  string visitPageUrl = "https://www.facebook.com/example.studio.page";

        public static string rateUrlANDROID = "https://play.google.com/store/apps/details?id=com.example.dressgame";
        public static string rateUrlIOS = "https://itunes.apple.com/app/id0000000000";
        public static string rateUrlWINDOWS = "https://play.google.com/store/apps/details?id=com.example.othergame";
    }
}

/*
 * Holds the player's money, current user name and purchased item ids as static state, and mirrors
 * them to PlayerPrefs. SetPlayer has to run first: it finds the money label, initialises or loads
 * money and user, builds the four purchase lists and writes the money back. Purchases are stored
 * per user under keys made of the user name plus _acc, _mod, _mat or _col, each as ids joined by
 * underscores, such as 3_7_12. BuyItem spends money, appends an id to the stored string and
 * reloads the lists from PlayerPrefs, while SetArraysToPlayerPrefs writes the in-memory lists
 * back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace ShoeDesigner
{
    public static class SaveMenager
    {
        public static bool isInPhotoMode;

        public static int myMoney;
        static public string myUser;
        /// <summary>
        /// Read from the isFirstStartPlayer key. The value 0, which is also what PlayerPrefs
        /// returns for a missing key, marks a first start.
        /// </summary>
        public static int isFirstStart = 0;
        /// <summary>
        /// These lists hold item ids and stay null until GetPurchasedItems runs, so the methods
        /// that Clear them need that call done first.
        /// </summary>
        public static List<int> purchasedAccessories;
        public static List<int> purchasedModels;
        public static List<int> purchasedColors;
        public static List<int> purchasedMaterials;

        /// <summary>
        /// Raw stored strings, filled by ReturnFromPlayerPrefs; an empty string means no purchases
        /// of that kind.
        /// </summary>
        public static string purchasedAccessoriesStr;
        public static string purchasedModelsStr;
        public static string purchasedColorsStr;
        public static string purchasedMaterialsStr;

        public static string myDataUpdateAt;

        public static GameObject moneyText;

        /// <summary>
        /// Cleared at the start of BuyItem and set true only at the end of SetPlayer.
        /// </summary>
        public static bool updated;
        public static void SetPlayer()
        {
            // The label sits on a fixed path in the main menu canvas. It first shows whatever
            // myMoney held before loading, and SetMyMoney below refreshes it.
            moneyText = GameObject.Find("UiCanvasMainMenu").transform.Find("Panel").Find("Panel1").Find("HolderMoneyAndroid").Find("Image").Find("Text").gameObject;
            moneyText.GetComponent<Text>().text = SaveMenager.myMoney.ToString();

            isFirstStart = PlayerPrefs.GetInt("isFirstStartPlayer");

            // On a first start the player gets 1000 and the guest user, and any stored guest
            // purchases are deleted so that they start empty.
            if (isFirstStart == 0)
            {
                myMoney = 1000;
                myUser = "guest";

                PlayerPrefs.SetInt("isFirstStartPlayer", 1);
                PlayerPrefs.SetString("user", "guest");
                PlayerPrefs.SetInt("dailyRewadsLevel", 1);

                PlayerPrefs.DeleteKey("guest_acc");
                PlayerPrefs.DeleteKey("guest_mat");
                PlayerPrefs.DeleteKey("guest_mod");
                PlayerPrefs.DeleteKey("guest_col");

                PlayerPrefs.Save();
            }
            else
            {
                // GetInt and GetString give 0 and an empty string when a key is missing.
                myMoney = PlayerPrefs.GetInt("myMoney");
                myUser = PlayerPrefs.GetString("user");
            }

            GetPurchasedItems();

            // Writes the loaded money back and refreshes the label; this needs the moneyText found
            // above.
            SetMyMoney();

            updated = true;
        }



        public static void GetPurchasedItems()
        {
            // Each call makes new lists, so anything still holding the previous list objects keeps
            // the old contents.
            purchasedAccessories = new List<int>();
            purchasedModels = new List<int>();
            purchasedMaterials = new List<int>();
            purchasedColors = new List<int>();

            if (PlayerPrefs.HasKey(myUser+"_acc"))
            {

                string accstring = PlayerPrefs.GetString(myUser+"_acc");


                // An empty stored string means nothing was bought. Otherwise every piece must
                // parse as an int, so an empty piece, as in 3__7, makes int.Parse throw.
                if (accstring != String.Empty)
                {
                    string[] arrOfAccStr = accstring.Split('_');
                    foreach (string tmp in arrOfAccStr)
                    {
                        purchasedAccessories.Add(int.Parse(tmp));
                    }
                }
            }
            
            if (PlayerPrefs.HasKey(myUser+"_mod"))
            {
                string modstring = PlayerPrefs.GetString(myUser+"_mod");
                
                if (modstring != String.Empty)
                {
                    string[] arrOfModStr = modstring.Split('_');
                    foreach (string tmp in arrOfModStr)
                    {
                        purchasedModels.Add(int.Parse(tmp));
                    }
                }
            }

            if (PlayerPrefs.HasKey(myUser+"_mat"))
            {
                string matstring = PlayerPrefs.GetString(myUser+"_mat");
                if (matstring != String.Empty)
                {
                    string[] arrOfMatStr = matstring.Split('_');
                    foreach (string tmp in arrOfMatStr)
                    {
                        purchasedMaterials.Add(int.Parse(tmp));
                    }
                }
            }

            if (PlayerPrefs.HasKey(myUser+"_col"))
            {
                string colstring = PlayerPrefs.GetString(myUser+"_col");
                
                if (colstring != String.Empty)
                {
                    string[] arrOfColStr = colstring.Split('_');
                    foreach (string tmp in arrOfColStr)
                    {
                        purchasedColors.Add(int.Parse(tmp));
                    }
                }
            }
        }

        public static void DeletePurchedItems()
        {
            // DeleteAll removes every key, including isFirstStartPlayer and myMoney, so the next
            // SetPlayer treats the player as new. The myMoney value in memory is not changed here.
            PlayerPrefs.DeleteAll();
            purchasedColors.Clear();
            purchasedMaterials.Clear();
            purchasedAccessories.Clear();
            purchasedModels.Clear();
        }

        public static void SetMyMoney()
        {
            // PlayerPrefs.Save writes to disk at once. The label update needs the moneyText set by
            // SetPlayer.
            PlayerPrefs.SetInt("myMoney", myMoney);
            PlayerPrefs.Save();
            moneyText.GetComponent<Text>().text = SaveMenager.myMoney.ToString();
        }

        public static void AddMoney(int pare)
        {
            myMoney += pare;
            SetMyMoney();
        }

        public static void SpentMoney(int pare)
        {
            // There is no balance check here; BuyItem calls isEnoughMoney before this.
            myMoney -= pare;
            SetMyMoney();
        }

        public static bool isEnoughMoney(int pare)
        {
            // Spending down to exactly zero is allowed: with 1000, a price of 1000 gives true and
            // a price of 1001 gives false.
            if (myMoney - pare < 0)
            {
                return false;
            }
            return true;
        }

        public static void ReturnFromPlayerPrefs()
        {
            // GetString yields an empty string for a missing key, which leads to the empty-list
            // branches below.
            purchasedAccessoriesStr = PlayerPrefs.GetString(myUser+"_acc");
            purchasedModelsStr = PlayerPrefs.GetString(myUser+"_mod");
            purchasedColorsStr = PlayerPrefs.GetString(myUser+"_col");
            purchasedMaterialsStr = PlayerPrefs.GetString(myUser+"_mat");
            Debug.Log("ACC____: " + SaveMenager.purchasedAccessoriesStr);
            Debug.Log("MOD____: " + SaveMenager.purchasedModelsStr);
            Debug.Log("COL____: " + SaveMenager.purchasedColorsStr);
            Debug.Log("MAT____: " + SaveMenager.purchasedMaterialsStr);

            // A non-empty string refills the existing list in place, while an empty one replaces
            // the list with a new object. Clear needs the list to exist already.
            if (purchasedAccessoriesStr != String.Empty)
            {
                SaveMenager.purchasedAccessories.Clear();
                string[] arrOfStr = purchasedAccessoriesStr.Split('_');
                foreach (string tmp in arrOfStr)
                {
                    SaveMenager.purchasedAccessories.Add(Int32.Parse(tmp));
                }
            }
            else
            {
                SaveMenager.purchasedAccessories = new List<int>();
            }

            if (purchasedModelsStr != String.Empty)
            {
                SaveMenager.purchasedModels.Clear();
                string[] arrOfStr = purchasedModelsStr.Split('_');
                foreach (string tmp in arrOfStr)
                {
                    SaveMenager.purchasedModels.Add(Int32.Parse(tmp));
                }
            }
            else
            {
                SaveMenager.purchasedModels = new List<int>();
            }

            if (purchasedColorsStr != String.Empty)
            {
                SaveMenager.purchasedColors.Clear();
                string[] arrOfStr = purchasedColorsStr.Split('_');
                foreach (string tmp in arrOfStr)
                {
                    SaveMenager.purchasedColors.Add(Int32.Parse(tmp));
                }
            }
            else
            {
                SaveMenager.purchasedColors = new List<int>();
            }

            if (purchasedMaterialsStr != String.Empty)
            {
                SaveMenager.purchasedMaterials.Clear();
                string[] arrOfStr = purchasedMaterialsStr.Split('_');
                foreach (string tmp in arrOfStr)
                {
                    SaveMenager.purchasedMaterials.Add(Int32.Parse(tmp));
                }
            }
            else
            {
                SaveMenager.purchasedMaterials = new List<int>();
            }


        }

        public static void SetArraysToPlayerPrefs()
        {
            // Each list is joined with underscores in the format GetPurchasedItems parses. For [3,
            // 7, 12] the first id goes in bare, and the counter makes every later id get a leading
            // underscore, giving 3_7_12. An empty list stores an empty string.
            string strToSave = string.Empty;
            int counter = 0;
            foreach (int valueBuff in SaveMenager.purchasedAccessories)
            {

                if (counter == 0)
                {
                    strToSave += valueBuff;
                    counter++;
                }
                else
                {
                    strToSave += "_" + valueBuff;
                }

            }
            PlayerPrefs.SetString(myUser+"_acc", strToSave);

            counter = 0;
            strToSave = String.Empty;
            foreach (int valueBuff in SaveMenager.purchasedColors)
            {
                if (counter == 0)
                {
                    strToSave += valueBuff;
                    counter++;
                }
                else
                {
                    strToSave += "_" + valueBuff;
                }

            }
            PlayerPrefs.SetString(myUser+"_col", strToSave);

            counter = 0;
            strToSave = String.Empty;
            foreach (int valueBuff in SaveMenager.purchasedMaterials)
            {
                if (counter == 0)
                {
                    strToSave += valueBuff;
                    counter++;
                }
                else
                {
                    strToSave += "_" + valueBuff;
                }

            }
            PlayerPrefs.SetString(myUser+"_mat", strToSave);

            counter = 0;
            strToSave = String.Empty;
            foreach (int valueBuff in SaveMenager.purchasedModels)
            {
                if (counter == 0)
                {
                    strToSave += valueBuff;
                    counter++;
                }
                else
                {
                    strToSave += "_" + valueBuff;
                }

            }
            // PlayerPrefs.Save is not called here, unlike in BuyItem and SetMyMoney.
            PlayerPrefs.SetString(myUser+"_mod", strToSave);
        }

        public static void PrintArraysOfPurchedItems()
        {
            // Debug output only: each id is followed by an underscore, as in col_3_7_, which
            // differs from the stored form.
            string str = "col_";
            foreach (int tmp in purchasedColors)
            {
                str += tmp + "_";
            }
            Debug.Log(str);

            str = "mod_";
            foreach (int tmp in purchasedModels)
            {
                str += tmp + "_";
            }
            Debug.Log(str);

            str = "mat_";
            foreach (int tmp in purchasedMaterials)
            {
                str += tmp + "_";
            }
            Debug.Log(str);

            str = "acc_";
            foreach (int tmp in purchasedAccessories)
            {
                str += tmp + "_";
            }
            Debug.Log(str);
        }

        /// <summary>
        /// typeOfItem is the key suffix, and it must be acc, mod, mat or col for the loaders to
        /// read it back. Returns true when the purchase went through.
        /// </summary>
        public static bool BuyItem(int idOfItem, int priceOfItem, string typeOfItem)
        {


            updated = false;
            if (SaveMenager.isEnoughMoney(priceOfItem))
            {

                // Money is spent and saved before the item string is written.
                SaveMenager.SpentMoney(priceOfItem);
                // Appends to the stored string: for 3_7 and id 12 the result is 3_7_12, and an
                // empty or missing string gives just 12. An id that is already present is appended
                // again.
                if (PlayerPrefs.HasKey(myUser + "_" + typeOfItem))
                {

                    string itemsStr = PlayerPrefs.GetString(myUser + "_" + typeOfItem);


                    if (itemsStr != String.Empty)
                    {
                        itemsStr = itemsStr + "_" + (idOfItem).ToString();
                    }
                    else
                    {
                        itemsStr = itemsStr + (idOfItem).ToString();
                    }


                    PlayerPrefs.SetString(myUser + "_" + typeOfItem, itemsStr);
                    Debug.Log(myUser + "_" + typeOfItem + ":   " + itemsStr);
                }
                else
                {
                    PlayerPrefs.SetString(myUser + "_" + typeOfItem, (idOfItem).ToString());
                }

                PlayerPrefs.Save();
                // Reloads the four lists from the updated strings so that memory matches what was
                // saved.
                SaveMenager.ReturnFromPlayerPrefs();
                return true;
            }
            else
            {
                // Not enough money: the Android in-app panel under UiCanvasMainMenu is shown
                // through MenuManager and nothing is saved.
                MenuManager menuManager = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
                GameObject panelAndroid = GameObject.Find("UiCanvasMainMenu").transform.Find("InAppAndroid").gameObject;
                GameObject panelIOS = GameObject.Find("UiCanvasMainMenu").transform.Find("InAppIOS").gameObject;

                menuManager.ShowMenu(panelAndroid.GetComponent<Menu>());

                return false;
            }



        }

    }


}

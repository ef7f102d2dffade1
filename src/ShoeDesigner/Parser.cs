/*
 * Loads the shoe designer's catalogue from XML text assets under Resources into the static
 * collections of GlobalVariablesSD. The catalogue covers models, soles, colors, color
 * combinations, accessory colors, materials and decorations. Saved designs and their index file
 * are read from and written to a SAVED_DESIGNS_NEW folder under the persistent data path. Parsing
 * has a required order. Accessory colors must be loaded before decorations, and materials must be
 * loaded before any saved design, because the later steps look into what the earlier ones filled.
 * Each Save method writes the element and attribute names that its matching Parse method reads
 * back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using System.Xml.Linq;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ShoeDesigner;


namespace ShoeDesigner
{
    /// <summary>
    /// Keeps no state of its own: every parse writes into GlobalVariablesSD, and every save reads
    /// from it or from the current scene objects.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// метод определяет нет ли в Префс ключей, которые соотв юрл где находится приложение
        /// </summary>
        /// <returns>юрл для дальнейшего выкачивания</returns>
        public static string GetUrlDownloadInstall()
        {
            // Walks arrDownloadInstall in array order and stops at the first entry that is not yet
            // a PlayerPrefs key. For example, with entries a, b, c where only a is stored, the
            // result is b.
            foreach (string arr in GlobalVariablesSD.arrDownloadInstall)
            {
                if (!PlayerPrefs.HasKey(arr))
                {
                    return arr;
                }
            }
            // When every entry is already a key, or the array is empty, the result is the literal
            // text "null" and not a null reference, so callers must compare against that string.
            return "null";
        }

        /// <summary>
        /// Парсинг всех файлов модели и т.д.
        /// </summary>
        public static void ParseXMLS()
        {
            // The order matters. Models are parsed while SaveMenager.purchasedModels holds
            // whatever it holds at this moment, so purchase-based zero prices reflect that state.
            // ParseAccesoriesColors must come before ParseAccesoriesXML, because rhinestones take
            // the first accessory color. ParseMaterialXML fills dicOfAllMaterials, which
            // GetCurrentDesign needs later.
            ParseModelXML("Shoes");
            ParseSaveItems();
            ParseColors("SavedColors");
            ParseAccesoriesColors();
            ParseMaterialXML("SavedMaterials");
            ParseAccesoriesXML("Decorations");
        }

        /// <summary>
        /// Парсинг xml файла с аксесуарами
        /// </summary>
        public static void ParseAccesoriesXML(string nameOfFile)
        {
            // очищаем списки
            GlobalVariablesSD.listOfRhinestones = new List<Accessories>();
            // Both lists are replaced rather than cleared, so any code still holding the previous
            // list objects keeps the old contents.
            GlobalVariablesSD.listOfRibbons = new List<Accessories>();
            // The file comes from Resources; if the asset is absent, Resources.Load yields null
            // and the ToString call inside GetRootXElementFromFile throws.
            XElement xmlRoot = GetRootXElementFromFile(nameOfFile); // получаем всё что лежит в корне файла
            // The ribbons and rhinestones elements must both exist. Element returns null for a
            // missing name, and the following Elements call would then throw.
            XElement rib = xmlRoot.Element("ribbons"); // получаем всё что лежит в <ribbons>
            IEnumerable<XElement> ribbonElements = rib.Elements("decoration");

            foreach (XElement d in ribbonElements)
            {
                // Each decoration needs name, id and price attributes. A missing attribute gives a
                // null XAttribute, and reading its Value throws.
                Accessories rb = new Accessories(d.Attribute("name").Value);

                // int.Parse uses the current culture, so ids and prices must be plain whole
                // numbers without separators.
                rb.id = int.Parse(d.Attribute("id").Value);
                rb.price = int.Parse(d.Attribute("price").Value);

                GlobalVariablesSD.listOfRibbons.Add(rb);
            }

            XElement rh = xmlRoot.Element("rhinestones"); // получаем всё что лежит в <rhinestones>
            IEnumerable<XElement> rhinestones = rh.Elements("decoration");
            foreach (XElement rhs in rhinestones)
            {
                Accessories rhinestone = new Accessories(rhs.Attribute("name").Value);

                rhinestone.id = int.Parse(rhs.Attribute("id").Value);
                // Every rhinestone starts with the id of the first entry in
                // listOfColorsForAceesories. That list must already be filled and non-empty,
                // otherwise this indexer throws. Ribbons get no color id here.
                rhinestone.idOfColor = GlobalVariablesSD.listOfColorsForAceesories[0].id;
                rhinestone.price = int.Parse(rhs.Attribute("price").Value);

                GlobalVariablesSD.listOfRhinestones.Add(rhinestone);
            }
        }

        /// <summary>
        /// Сохранить цвета из GlobalVariables, в Файл.xml
        /// </summary>
        /// <param name="nameOfFile">Имя файла (куда сохранить)</param>
        public static void SaveColorsXML(string nameOfFile)
        {
            // Writes the file that ParseColors reads through Resources.Load.
            string filepath = Path.Combine(Application.dataPath,
                "Resources/ShoeDesigner/XML/" + nameOfFile + ".xml");

            // ParseColors only looks for the colors and combinations children, so the root element
            // name is not checked on reading.
            XElement root = new XElement("MaterialColors");
            XElement xColors = new XElement("colors");

            foreach (var col in GlobalVariablesSD.listOfColors)
            {
                // Colors with a negative id are left out of the file, so they are gone after the
                // next ParseColors.
                if (col.id >= 0)
                {
                    XElement xColor = new XElement("color");

                    xColor.SetAttributeValue("id", col.id);
                    // Unity color channels lie in 0..1 and are scaled to 0..255 to match the
                    // division by 255f in ParseColors. For example, 0.5 is written as 127.5.
                    // SetAttributeValue formats floats the XML way, with a dot decimal point,
                    // which is what the InvariantCulture parse expects.
                    xColor.SetAttributeValue("r", col.color.r * 255);
                    xColor.SetAttributeValue("g", col.color.g * 255);
                    xColor.SetAttributeValue("b", col.color.b * 255);
                    xColor.SetAttributeValue("a", col.color.a * 255);

                    xColors.Add(xColor);
                }
            }
            root.Add(xColors);

            XElement xCombinations = new XElement("combinations");

            foreach (var comb in GlobalVariablesSD.listOfColorCombinations)
            {
                // Combinations with a negative id are skipped in the same way as colors.
                if (comb.id >= 0)
                {
                    XElement xCombination = new XElement("combination");

                    xCombination.SetAttributeValue("id", comb.id);
                    xCombination.SetAttributeValue("price", comb.price);

                    // Each color id of the combination becomes its own id child element, in list
                    // order. ParseColors reads them back into colorCobinationIds in that same
                    // order.
                    foreach (var colId in comb.colorCobinationIds)
                    {
                        XElement xIds = new XElement("id", colId);
                        xCombination.Add(xIds);
                    }
                    xCombinations.Add(xCombination);
                }
            }
            root.Add(xCombinations);
            // Creates the XML folder if it is absent and does nothing if it exists. Save then
            // overwrites any existing file of that name.
            Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            root.Save(filepath);
        }

        public static void SaveMaterialXML(string nameOfFile)
        {
            // Targets the same Resources folder and naming that ParseMaterialXML reads through
            // GetRootXElementFromFile.
            string filepath = Path.Combine(Application.dataPath,
                "Resources/ShoeDesigner/XML/" + nameOfFile + ".xml");

            XElement xmlRoot = new XElement("materials");

            XElement xmlOtherParts = new XElement("OtherParts");
            XElement xmlMetal = new XElement("Metal");
            XElement xmlSole = new XElement("Sole");

            // Materials are sorted by groupName. A material whose group is not exactly OtherParts,
            // Metal or Sole is not written. ParseMaterialXML assigns exactly these three names, so
            // a parsed catalogue saves back complete.
            foreach (ShoeDesigner.SubstanceMaterial mat in GlobalVariablesSD.listOfAllMaterials)
            {
                switch (mat.groupName)
                {
                    case "OtherParts":
                        // Passing false writes the catalogue form of the material: id, price,
                        // texture ids, oneColor, shininess and tiling.
                        xmlOtherParts.Add(SaveMaterial(mat, false));
                        break;
                    case "Metal":
                        xmlMetal.Add(SaveMaterial(mat, false));
                        break;
                    case "Sole":
                        xmlSole.Add(SaveMaterial(mat, false));
                        break;
                }
            }

            // All three group elements are written even when empty, because ParseMaterialXML calls
            // Elements on each of them and would throw if one were missing.
            xmlRoot.Add(xmlOtherParts);
            xmlRoot.Add(xmlMetal);
            xmlRoot.Add(xmlSole);

            Directory.CreateDirectory(Path.GetDirectoryName(filepath));
            xmlRoot.Save(filepath);
        }

        /// <summary>
        /// Reads a decoration as SaveCurrentDesign writes it: the SaveOneAccessories output plus a
        /// meshName attribute, which this constructor requires.
        /// </summary>
        public static Accessories ParseSavedAccessories(XElement decoration)
        {
            Accessories acc = new Accessories(decoration.Attribute("name").Value, decoration.Attribute("meshName").Value);
            acc.id = int.Parse(decoration.Attribute("id").Value);
            // colorId is required here, unlike in the catalogue decorations of ParseAccesoriesXML.
            acc.idOfColor = int.Parse(decoration.Attribute("colorId").Value);

            // position
            XElement pos = decoration.Element("position");
            // The position, rotation and scale child elements must all be present. Their floats
            // are parsed with InvariantCulture, which matches the culture-free format
            // SaveOneAccessories writes.
            float posX = float.Parse(pos.Attribute("x").Value, CultureInfo.InvariantCulture);
            float posY = float.Parse(pos.Attribute("y").Value, CultureInfo.InvariantCulture);
            float posZ = float.Parse(pos.Attribute("z").Value, CultureInfo.InvariantCulture);
            acc.position = new Vector3(posX, posY, posZ);

            // rotation
            XElement rot = decoration.Element("rotation");
            float rotX = float.Parse(rot.Attribute("x").Value, CultureInfo.InvariantCulture);
            float rotY = float.Parse(rot.Attribute("y").Value, CultureInfo.InvariantCulture);
            float rotZ = float.Parse(rot.Attribute("z").Value, CultureInfo.InvariantCulture);
            // Rotation is kept as a plain Vector3 of three angles, in the same form
            // SaveOneAccessories writes from aces.rotation.
            acc.rotation = new Vector3(rotX, rotY, rotZ);

            // scale
            XElement scl = decoration.Element("scale");
            float sclX = float.Parse(scl.Attribute("x").Value, CultureInfo.InvariantCulture);
            float sclY = float.Parse(scl.Attribute("y").Value, CultureInfo.InvariantCulture);
            float sclZ = float.Parse(scl.Attribute("z").Value, CultureInfo.InvariantCulture);
            acc.scale = new Vector3(sclX, sclY, sclZ);

            return acc;
        }

        static List<FrontShoe> ParseFrontShoes(XElement root)
        {
            // Collects frontShoe elements across every frontShoes container under root. The result
            // is an empty list when there are none. A null root throws, so the category element
            // must exist.
            IEnumerable<XElement> shoesRoot = root.Elements("frontShoes");
            IEnumerable<XElement> shoes = shoesRoot.Elements("frontShoe");

            List<FrontShoe> shoesToReturn = new List<FrontShoe>();
            foreach (XElement shoe in shoes)
                shoesToReturn.Add(ParseFrontShoe(shoe));

            return shoesToReturn;
        }

        static FrontShoe ParseFrontShoe(XElement root)
        {
            // A null element yields null. This happens in GetCurrentDesign when a saved design has
            // no frontShoe element.
            if (root != null)
            {
                string groupName = root.Attribute("groupName").Value;
                string objectName = root.Attribute("objectName").Value;
                // Boolean.Parse accepts True or False in any letter case, which covers both the
                // ToString output and XML-formatted booleans.
                bool pointy = Boolean.Parse(root.Attribute("pointy").Value);
                int id = int.Parse(root.Attribute("id").Value);
                bool large = false;
                // The large attribute is read only for the group named exactly Boots. Every other
                // group gets false, even though SaveFrontShoe always writes the attribute.
                if (groupName == "Boots")
                    large = Boolean.Parse(root.Attribute("large").Value);

                int price = 0;

                // A model whose id is in purchasedModels costs 0 whatever the XML says. For
                // example, id 12 bought with price="150" gives 0. The same list is checked for
                // shoes and soles alike, so equal ids in different categories share the purchase
                // state.
                if (SaveMenager.purchasedModels != null && SaveMenager.purchasedModels.Count > 0 && SaveMenager.purchasedModels.Contains(id))
                { //Если данная моедль была куплена то цена будет 0
                    price = 0;
                }
                else
                {
                    // When the model is not bought, the price attribute is optional and the price
                    // stays 0 without it. Saved designs never write a price, so parts restored
                    // from a design come back at 0.
                    if (root.Attribute("price") != null) //если же нет, то проверяем есть ли вообще цена в очершном xml эелемене 
                        price = int.Parse(root.Attribute("price").Value);
                }

                // middleName is required for every front shoe, including those read back from a
                // saved design.
                string middleName = root.Attribute("middleName").Value;
                FrontShoe shoe = new FrontShoe(id, groupName, objectName, pointy, price, middleName, large);
                // Part names are read in document order. Parts and middle parts go into separate
                // lists.
                IEnumerable<XElement> parts = root.Elements("part");
                foreach (XElement part in parts)
                {
                    shoe.listPart.Add(part.Attribute("name").Value);
                }
                IEnumerable<XElement> partsMiddle = root.Elements("partMiddle");
                foreach (XElement partMiddle in partsMiddle)
                {
                    shoe.listPartMiddle.Add(partMiddle.Attribute("name").Value);
                }
                return shoe;
            }
            return null;
        }


        /// <summary>
        /// Returns null when the file does not exist. Otherwise it decodes the whole file into a
        /// new texture.
        /// </summary>
        public static Texture2D GetTextureFormPath(string filePath)
        {
            Texture2D texture;
            if (File.Exists(filePath))
            {
                // The stream is opened read-only and disposed when the block ends.
                using (FileStream rawImageFileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    byte[] rawImageFileBytes = new byte[rawImageFileStream.Length];
                    int toRead = (int)rawImageFileStream.Length;
                    int offset = 0;
                    // Read may deliver fewer bytes than asked, so the loop keeps reading until the
                    // whole length is in the buffer. A zero return, meaning the end of the stream
                    // was reached early, stops it with the rest of the buffer left as zeros.
                    while (toRead > 0)
                    {
                        int r = rawImageFileStream.Read(rawImageFileBytes, offset, toRead);
                        if (r == 0)
                            break;
                        offset += r;
                        toRead -= r;
                    }
                    // The 512 by 512 size is only the starting allocation. LoadImage resizes the
                    // texture to the dimensions of the decoded image.
                    int size = 512;
                    texture = new Texture2D(size, size, TextureFormat.RGBA32, false);
                    texture.LoadImage(rawImageFileBytes);
                }
            }
            else
            {
                texture = null;
            }
            return texture;
        }

        static List<BackShoe> ParseBackShoes(XElement root)
        {
            // Gathers backShoe elements under every backShoes container, in the same way
            // ParseFrontShoes does.
            IEnumerable<XElement> shoesRoot = root.Elements("backShoes");
            IEnumerable<XElement> shoes = shoesRoot.Elements("backShoe");

            List<BackShoe> shoesToReturn = new List<BackShoe>();
            foreach (XElement shoe in shoes)
                shoesToReturn.Add(ParseBackShoe(shoe));

            return shoesToReturn;
        }

        /// <summary>
        /// Returns null for a null element, so a design saved without a back shoe passes null on to
        /// ResetSelection.
        /// </summary>
        static BackShoe ParseBackShoe(XElement root)
        {
            if (root != null)
            {
                string groupName = root.Attribute("groupName").Value;
                string objectName = root.Attribute("objectName").Value;
                int id = int.Parse(root.Attribute("id").Value);
                int price = 0;
                // Purchased ids cost 0. Otherwise the optional price attribute applies, with 0
                // when it is absent.
                if (SaveMenager.purchasedModels != null && SaveMenager.purchasedModels.Count > 0 && SaveMenager.purchasedModels.Contains(id))
                { //Если данная моделть была куплена то цена будет 0
                    price = 0;
                }
                else
                {
                    if (root.Attribute("price") != null) //если же нет, то проверяем есть ли вообще цена в очершном xml эелемене 
                        price = int.Parse(root.Attribute("price").Value);
                }
                // Both middle flags are required. SaveBackShoe writes them as XML booleans, which
                // Boolean.Parse accepts.
                bool middleLeft = Boolean.Parse(root.Attribute("middleLeft").Value);
                bool middleRight = Boolean.Parse(root.Attribute("middleRight").Value);
                BackShoe shoe = new BackShoe(id, groupName, objectName, price, middleLeft, middleRight);
                IEnumerable<XElement> parts = root.Elements("part");
                foreach (XElement part in parts)
                {
                    // Each part child contributes its name attribute in document order.
                    shoe.listPart.Add(part.Attribute("name").Value);
                }
                return shoe;
            }
            return null;
        }

        static List<FrontSole> ParseFrontSoles(XElement root)
        {
            // Gathers frontSole elements under every frontSoles container of the given soles
            // element.
            IEnumerable<XElement> solesRoot = root.Elements("frontSoles");
            IEnumerable<XElement> soles = solesRoot.Elements("frontSole");

            List<FrontSole> solesToReturn = new List<FrontSole>();
            foreach (XElement sole in soles)
                solesToReturn.Add(ParseFrontSole(sole));

            return solesToReturn;
        }


        /// <summary>
        /// Returns null for a null element. GetCurrentDesign then falls back to one of the
        /// listTypeOfPlatform entries.
        /// </summary>
        static FrontSole ParseFrontSole(XElement root)
        {
            if (root != null)
            {
                string groupName = root.Attribute("groupName").Value;
                string objectName = root.Attribute("objectName").Value;
                int id = int.Parse(root.Attribute("id").Value);

                int price = 0;
                // The price rule is the same as for shoes: 0 if purchased, else the optional price
                // attribute, else 0.
                if (SaveMenager.purchasedModels != null && SaveMenager.purchasedModels.Count > 0 && SaveMenager.purchasedModels.Contains(id))
                { //Если данная моделть была куплена то цена будет 0
                    price = 0;
                }
                else
                {
                    if (root.Attribute("price") != null) //если же нет, то проверяем есть ли вообще цена в очершном xml эелемене 
                        price = int.Parse(root.Attribute("price").Value);
                }


                // Every sole parsed here gets true as the fifth constructor argument.
                // ParseModelXML adds its placeholder soles with explicit values instead.
                FrontSole sole = new FrontSole(id, groupName, objectName, price, true);
                IEnumerable<XElement> parts = root.Elements("part");
                foreach (XElement part in parts)
                {
                    sole.listPart.Add(part.Attribute("name").Value);
                }

                return sole;
            }

            return null;
        }

        static List<BackSole> ParseBackSoles(XElement root)
        {
            // Gathers backSole elements under every backSoles container.
            IEnumerable<XElement> solesRoot = root.Elements("backSoles");
            IEnumerable<XElement> soles = solesRoot.Elements("backSole");

            List<BackSole> solesToReturn = new List<BackSole>();
            foreach (XElement sole in soles)
                solesToReturn.Add(ParseBackSole(sole));

            return solesToReturn;
        }

        /// <summary>
        /// Returns null for a null element. ResetSelection then receives a null back sole.
        /// </summary>
        static BackSole ParseBackSole(XElement root)
        {
            if (root != null)
            {
                string groupName = root.Attribute("groupName").Value;
                string objectName = root.Attribute("objectName").Value;

                int id = int.Parse(root.Attribute("id").Value);

                int price = 0;
                // Purchased ids cost 0; otherwise the optional price attribute applies.
                if (SaveMenager.purchasedModels != null && SaveMenager.purchasedModels.Count > 0 && SaveMenager.purchasedModels.Contains(id))
                { //Если данная моделть была куплена то цена будет 0
                    price = 0;
                }
                else
                {
                    if (root.Attribute("price") != null) //если же нет, то проверяем есть ли вообще цена в очершном xml эелемене 
                        price = int.Parse(root.Attribute("price").Value);
                }

                BackSole sole = new BackSole(id, groupName, objectName, price);
                IEnumerable<XElement> parts = root.Elements("part");
                foreach (XElement part in parts)
                {
                    sole.listPart.Add(part.Attribute("name").Value);
                }

                return sole;
            }

            return null;
        }


        public static string GetDataPath()
        {
            // Every saved design and the StartSaveSD.xml index live under this per-user writable
            // folder.
            return Application.persistentDataPath;
        }

        public static void ParseSaveItems()
        {
            // An existing list is cleared in place, so other holders of that list see the reload.
            if (GlobalVariablesSD.listSaveItemSD != null)
            {
                GlobalVariablesSD.listSaveItemSD.Clear();
            }
            else
            {
                GlobalVariablesSD.listSaveItemSD = new List<SaveItemSD>();
            }

            string filepath = Path.Combine(GetDataPath(), "SAVED_DESIGNS_NEW");
            // Ensures the SAVED_DESIGNS_NEW folder exists before anything else looks in it.
            if (!Directory.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }
            filepath = Path.Combine(filepath, "StartSaveSD.xml");

            // With no index file yet, the list simply stays empty.
            if (File.Exists(filepath))
            {
                string data;
                using (StreamReader filestream = new StreamReader(filepath))
                {
                    data = filestream.ReadToEnd();
                }

                // A zero-length file is skipped, because XElement.Parse throws on text with no
                // root element.
                if (data != string.Empty)
                {
                    XElement xmlRoot = XElement.Parse(data);
                    ParseSaveItem(xmlRoot);
                }
            }
        }
        public static void ParseSaveItem(XElement xmlRoot)
        {
            IEnumerable<XElement> saveItems = xmlRoot.Elements("saveItem");

            foreach (XElement saveItem in saveItems)
            {
                // Each saveItem needs indexName, userName and date. A malformed entry throws and
                // stops the rest of the file from loading.
                int indexName = int.Parse(saveItem.Attribute("indexName").Value);
                string userName = saveItem.Attribute("userName").Value;

                string date = saveItem.Attribute("date").Value;
                // The date must match dd.MM.yyyy HH:mm:ss exactly, the pattern SaveItem writes,
                // for example 05.03.2021 14:07:09.
                DateTime d = DateTime.ParseExact(date, "dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);

                SaveItemSD s = new SaveItemSD(indexName, userName, d);
                // An entry is left out when a PlayerPrefs key of the form userName_indexName
                // exists, for example SD_3. SaveSaveItems writes only what is in this list, so
                // such entries drop out of the index at the next save.
                if (!PlayerPrefs.HasKey(s.userName + "_" + s.indexName.ToString()))
                {
                    GlobalVariablesSD.listSaveItemSD.Add(s);
                }
            }
        }

        public static void ParseModelXML(string nameOfFIle)
        {
            // Every model collection is replaced with a fresh one, so repeated calls do not pile
            // up entries.
            GlobalVariablesSD.dicBackShoes = new Dictionary<string, List<BackShoe>>();
            GlobalVariablesSD.dicFrontShoes = new Dictionary<string, List<FrontShoe>>();

            GlobalVariablesSD.listFrontSoles = new List<FrontSole>();
            GlobalVariablesSD.listBackSoles = new List<BackSole>();

            GlobalVariablesSD.listTypeOfPlatform = new List<FrontSole>();

            XElement xmlRoot = GetRootXElementFromFile(nameOfFIle); // получаем всё что лежит в корне файла 

            // The soles element feeds both the front and back sole lists. It must exist, or the
            // parsers throw.
            XElement xmlsoles = xmlRoot.Element("soles"); // получаем подошвы 

            GlobalVariablesSD.listFrontSoles = ParseFrontSoles(xmlsoles); // получаем листы

            // After the parsed soles, a placeholder front sole with id -1, object ShoeBottom and
            // price 0 is appended, with false as its last argument.
            GlobalVariablesSD.listFrontSoles.Add(new FrontSole(-1, "Soles", "ShoeBottom", 0, false));

            // listTypeOfPlatform has exactly two entries. Index 0 has id -2 and true; index 1 has
            // id -3 and false. GetCurrentDesign picks index 0 for a platform design without a
            // front sole and index 1 otherwise.
            GlobalVariablesSD.listTypeOfPlatform.Add(new FrontSole(-2, "Soles", "ShoeBottom", 0, true));
            GlobalVariablesSD.listTypeOfPlatform.Add(new FrontSole(-3, "Soles", "ShoeBottom", 0, false));
            GlobalVariablesSD.listBackSoles = ParseBackSoles(xmlsoles);

            // The boots, regular and sandals elements must all exist. Their lists are stored under
            // the lowercase keys boots, regular and sandals, which later lookups such as
            // PrintModelXml rely on.
            XElement boot = xmlRoot.Element("boots"); // получаем <boots> elements
            GlobalVariablesSD.dicFrontShoes.Add("boots", ParseFrontShoes(boot));
            GlobalVariablesSD.dicBackShoes.Add("boots", ParseBackShoes(boot));

            XElement reg = xmlRoot.Element("regular"); // <regular>....
            GlobalVariablesSD.dicFrontShoes.Add("regular", ParseFrontShoes(reg));
            GlobalVariablesSD.dicBackShoes.Add("regular", ParseBackShoes(reg));

            XElement sand = xmlRoot.Element("sandals"); // <sandals>..
            GlobalVariablesSD.dicFrontShoes.Add("sandals", ParseFrontShoes(sand));
            GlobalVariablesSD.dicBackShoes.Add("sandals", ParseBackShoes(sand));
        }

        public static void PrintModelXml()
        {
            // Only logs. The regular key must already be present, so ParseModelXML has to have run
            // first, or the indexer throws.
            if (GlobalVariablesSD.dicBackShoes["regular"] != null)
            {
                foreach (BackShoe back in GlobalVariablesSD.dicBackShoes["regular"])
                {
                    Debug.Log("BackShoe id = " + back.id.ToString());
                    Debug.Log("BackShoe objName = " + back.objectName);
                    Debug.Log("BackShoe grName = " + back.groupName);
                    Debug.Log("BackShoe middleLeft = " + back.middleLeft.ToString());
                    Debug.Log("BackShoe middleRight = " + back.middleRight.ToString());
                    Debug.Log("BackShoe price = " + back.price.ToString());

                    foreach (string part in back.listPart)
                    {
                        string s = "Part name = ";
                        s += part;

                        Debug.Log(s);
                    }
                }
            }

            if (GlobalVariablesSD.dicFrontShoes["regular"] != null)
            {
                foreach (FrontShoe front in GlobalVariablesSD.dicFrontShoes["regular"])
                {
                    Debug.Log("FrontShoe id = " + front.id.ToString());
                    Debug.Log("FrontShoe objName = " + front.objectName);
                    Debug.Log("FrontShoe grName = " + front.groupName);
                    Debug.Log("FrontShoe pointy = " + front.pointy.ToString());
                    Debug.Log("FrontShoe price = " + front.price.ToString());
                    Debug.Log("FrontShoe middleName = " + front.middleName);

                    foreach (string part in front.listPart)
                    {
                        string s = "Part name = ";
                        s += part;

                        Debug.Log(s);
                    }

                    foreach (string part in front.listPartMiddle)
                    {
                        string s = "PartMiddle name = ";
                        s += part;

                        Debug.Log(s);
                    }
                }
            }

            // Sole lists are guarded against null, unlike the dictionary lookups above.
            if (GlobalVariablesSD.listBackSoles != null)
            {
                foreach (BackSole back in GlobalVariablesSD.listBackSoles)
                {
                    Debug.Log("BackSole id = " + back.id.ToString());
                    Debug.Log("BackSole objName = " + back.objectName);
                    Debug.Log("BackSole grName = " + back.groupName);
                    Debug.Log("BackSole price = " + back.price.ToString());

                    foreach (string part in back.listPart)
                    {
                        string s = "Part name = ";
                        s += part;

                        Debug.Log(s);
                    }
                }
            }

            if (GlobalVariablesSD.listFrontSoles != null)
            {
                foreach (FrontSole front in GlobalVariablesSD.listFrontSoles)
                {
                    Debug.Log("FrontSole id = " + front.id);
                    Debug.Log("FrontSole objName = " + front.objectName);
                    Debug.Log("FrontSole grName = " + front.groupName);
                    Debug.Log("FrontSole price = " + front.price.ToString());

                    foreach (string part in front.listPart)
                    {
                        string s = "Part name = ";
                        s += part;

                        Debug.Log(s);
                    }
                }
            }
        }

        /// <summary>
        /// Writes id, colorId, name and the three transform vectors, but not meshName.
        /// SaveCurrentDesign adds meshName because ParseSavedAccessories requires it.
        /// </summary>
        public static XElement SaveOneAccessories(Accessories aces)
        {
            XElement decoration = new XElement("decoration");

            decoration.SetAttributeValue("id", aces.id);
            decoration.SetAttributeValue("colorId", aces.idOfColor);
            decoration.SetAttributeValue("name", aces.name);

            // position
            XElement pos = new XElement("position");
            // Floats set as attribute values are written in XML format with a dot decimal point,
            // which matches the InvariantCulture parse on reading.
            pos.SetAttributeValue("x", aces.position.x);
            pos.SetAttributeValue("y", aces.position.y);
            pos.SetAttributeValue("z", aces.position.z);

            // rotation
            XElement rot = new XElement("rotation");
            rot.SetAttributeValue("x", aces.rotation.x);
            rot.SetAttributeValue("y", aces.rotation.y);
            rot.SetAttributeValue("z", aces.rotation.z);

            // scale
            XElement scl = new XElement("scale");
            scl.SetAttributeValue("x", aces.scale.x);
            scl.SetAttributeValue("y", aces.scale.y);
            scl.SetAttributeValue("z", aces.scale.z);

            // The child order is position, rotation, scale. The reader looks them up by name, so
            // the order is not required.
            decoration.Add(pos);
            decoration.Add(rot);
            decoration.Add(scl);

            return decoration;
        }

        /// <summary>
        /// With forSaveDesign true, the shoe's own id is kept so purchase checks still match on
        /// reload.
        /// </summary>
        static XElement SaveFrontShoe(FrontShoe frontShoe, bool forSaveDesign)
        {
            XElement shoe = new XElement("frontShoe");

            if (forSaveDesign)
            {
                shoe.SetAttributeValue("id", frontShoe.id);
            }
            else
            {
                // Otherwise the shared GlobalVariablesSD.id counter is written and then
                // incremented. For example, with the counter at 5, this shoe gets 5 and the next
                // one written gets 6.
                shoe.SetAttributeValue("id", GlobalVariablesSD.id++);
            }
            shoe.SetAttributeValue("groupName", frontShoe.groupName);
            shoe.SetAttributeValue("objectName", frontShoe.objectName);
            // Prices are never written. ParseFrontShoe then defaults a reloaded shoe's price to 0.
            shoe.SetAttributeValue("pointy", frontShoe.pointy.ToString());
            shoe.SetAttributeValue("middleName", frontShoe.middleName);
            // large is written for every group, but ParseFrontShoe reads it back only for Boots.
            shoe.SetAttributeValue("large", frontShoe.large.ToString());

            foreach (string part in frontShoe.listPart)
            {
                XElement xePart = new XElement("part");
                xePart.SetAttributeValue("name", part);

                shoe.Add(xePart);
            }

            // Middle parts go after the regular parts under their own element name, partMiddle.
            foreach (string part in frontShoe.listPartMiddle)
            {
                XElement xePart = new XElement("partMiddle");
                xePart.SetAttributeValue("name", part);

                shoe.Add(xePart);
            }


            return shoe;
        }

        /// <summary>
        /// Wraps the shoes in a frontShoes element, the container name ParseFrontShoes searches
        /// for.
        /// </summary>
        static XElement SaveFrontShoes(List<FrontShoe> frontShoes, bool forSaveDesign)
        {
            XElement eleToReturn = new XElement("frontShoes");

            foreach (FrontShoe front in frontShoes)
            {
                eleToReturn.Add(SaveFrontShoe(front, forSaveDesign));
            }

            return eleToReturn;
        }

        /// <summary>
        /// The id choice works as in SaveFrontShoe: keep the id for design saves, take the next
        /// value of the shared counter otherwise.
        /// </summary>
        static XElement SaveBackShoe(BackShoe backShoe, bool forSaveDesign)
        {
            XElement shoe = new XElement("backShoe");

            if (forSaveDesign)
            {
                shoe.SetAttributeValue("id", backShoe.id);
            }
            else
            {
                shoe.SetAttributeValue("id", GlobalVariablesSD.id++);
            }
            shoe.SetAttributeValue("groupName", backShoe.groupName);
            shoe.SetAttributeValue("objectName", backShoe.objectName);
            // The booleans are stored as XML true or false, which ParseBackShoe reads with
            // Boolean.Parse.
            shoe.SetAttributeValue("middleLeft", backShoe.middleLeft);
            shoe.SetAttributeValue("middleRight", backShoe.middleRight);

            foreach (string part in backShoe.listPart)
            {
                XElement xePart = new XElement("part");
                xePart.SetAttributeValue("name", part);

                shoe.Add(xePart);
            }

            return shoe;
        }

        /// <summary>
        /// Wraps the shoes in a backShoes element, the container ParseBackShoes reads.
        /// </summary>
        static XElement SaveBackShoes(List<BackShoe> backShoes, bool forSaveDesign)
        {
            XElement eleToReturn = new XElement("backShoes");

            foreach (BackShoe back in backShoes)
            {
                eleToReturn.Add(SaveBackShoe(back, forSaveDesign));
            }

            return eleToReturn;
        }

        /// <summary>
        /// No platform flag is written here. SaveCurrentDesign stores isPlatform on the root
        /// element, and GetCurrentDesign applies it after parsing.
        /// </summary>
        static XElement SaveFrontSole(FrontSole frontSole, bool forSaveDesign)
        {
            XElement sole = new XElement("frontSole");

            if (forSaveDesign)
            {
                sole.SetAttributeValue("id", frontSole.id);
            }
            else
            {
                sole.SetAttributeValue("id", GlobalVariablesSD.id++);
            }
            sole.SetAttributeValue("groupName", frontSole.groupName);
            sole.SetAttributeValue("objectName", frontSole.objectName);

            foreach (string part in frontSole.listPart)
            {
                XElement xePart = new XElement("part");
                xePart.SetAttributeValue("name", part);

                sole.Add(xePart);
            }

            return sole;
        }

        /// <summary>
        /// Wraps the soles in a frontSoles element, the container ParseFrontSoles reads.
        /// </summary>
        static XElement SaveFrontSoles(List<FrontSole> frontSoles, bool forSaveDesign)
        {
            XElement eleToReturn = new XElement("frontSoles");

            foreach (FrontSole front in frontSoles)
            {
                eleToReturn.Add(SaveFrontSole(front, forSaveDesign));
            }

            return eleToReturn;
        }

        /// <summary>
        /// The id choice works as for shoes: keep the id for design saves, take the next counter
        /// value otherwise.
        /// </summary>
        static XElement SaveBackSole(BackSole backSole, bool forSaveDesign)
        {
            XElement sole = new XElement("backSole");
            if (forSaveDesign)
            {
                sole.SetAttributeValue("id", backSole.id);
            }
            else
            {
                sole.SetAttributeValue("id", GlobalVariablesSD.id++);
            }
            sole.SetAttributeValue("groupName", backSole.groupName);
            sole.SetAttributeValue("objectName", backSole.objectName);

            foreach (string part in backSole.listPart)
            {
                XElement xePart = new XElement("part");
                xePart.SetAttributeValue("name", part);

                sole.Add(xePart);
            }

            return sole;
        }

        /// <summary>
        /// Wraps the soles in a backSoles element, the container ParseBackSoles reads.
        /// </summary>
        static XElement SaveBackSoles(List<BackSole> backSoles, bool forSaveDesign)
        {
            XElement eleToReturn = new XElement("backSoles");

            foreach (BackSole back in backSoles)
            {
                eleToReturn.Add(SaveBackSole(back, forSaveDesign));
            }

            return eleToReturn;
        }

        /// <summary>
        /// Rebuilds a design into the scene. The root attributes go to the model manager, the four
        /// parts go through ResetSelection, materials go to currentShoe, and decorations end up in
        /// currentShoe.listOfAccessories.
        /// </summary>
        public static void GetCurrentDesign(SaveItemSD sItem)
        {
            string filepath;
            XElement root;

            // A positive index loads a user file from persistent data. Zero or a negative index
            // loads a design asset packaged under Resources.
            if (sItem.indexName > 0)
            {
                // The model holder is found by a different object path depending on whether the
                // active scene is named Main scene. It is cleared only on the user-file path.
                if (SceneManager.GetActiveScene().name == "Main scene")
                {
                    GameObject.Find("3dScene/Shoes/RotationHolder").GetComponent<ModelMenagerSD>().ClearModel();
                }
                else
                {
                    GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<ModelMenagerSD>().ClearModel();
                }

                filepath = Path.Combine(GetDataPath(), "SAVED_DESIGNS_NEW");
                if (!File.Exists(filepath))
                {
                    Directory.CreateDirectory(filepath);
                }
                // The file name is userName_indexName.xml, for example SD_4.xml, which matches
                // what SaveCurrentDesign writes. If that file does not exist, StreamReader throws.
                filepath = Path.Combine(filepath, sItem.userName + "_" + sItem.indexName + ".xml");
                Debug.Log("LOAD " + filepath);
                string data;
                using (StreamReader filestream = new StreamReader(filepath))
                {
                    data = filestream.ReadToEnd();
                }

                root = XElement.Parse(data);
            }
            else
            {
                // The Resources path is given without the .xml extension, as Resources.Load
                // requires. A missing asset yields null, and the following ToString throws.
                TextAsset xmlM = (TextAsset)Resources.Load("ShoeDesigner/XML/SAVED_DESIGNS_NEW/" + sItem.userName + "_" + sItem.indexName.ToString());
                root = XElement.Parse(xmlM.ToString());
            }
            // typeOfShoes, heightOfShoes and isPlatform must all be on the root element.
            string typeOfShoes = root.Attribute("typeOfShoes").Value;
            string heightOfShoes = root.Attribute("heightOfShoes").Value;
            bool isPlatform = Boolean.Parse(root.Attribute("isPlatform").Value);

            ModelMenagerSD modelMenager = null;

            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                modelMenager = GameObject.Find("3dScene/Shoes").transform.Find("RotationHolder").GetComponent<ModelMenagerSD>();
            }
            else
            {
                modelMenager = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<ModelMenagerSD>();
            }

            // Shoe type and heel height are applied before the parts are selected.
            modelMenager.SetTypeOfShoes(typeOfShoes);

            modelMenager.SetHeightOfHeels(heightOfShoes);

            // Each part is parsed only if its element exists, so any of the four can be null.
            FrontSole fSole = ParseFrontSole(root.Element("frontSole"));
            BackSole bSole = ParseBackSole(root.Element("backSole"));
            FrontShoe fShoe = ParseFrontShoe(root.Element("frontShoe"));
            BackShoe bShoe = ParseBackShoe(root.Element("backShoe"));
            // A stored front sole takes the platform flag from the root attribute. Without one,
            // because SaveCurrentDesign writes a front sole only for HighHeels, a
            // listTypeOfPlatform placeholder stands in.
            if (fSole != null)
            {
                fSole.isPlatform = isPlatform;
            }
            else
            {
                if (isPlatform)
                {
                    fSole = GlobalVariablesSD.listTypeOfPlatform[0];
                }
                else
                {
                    fSole = GlobalVariablesSD.listTypeOfPlatform[1];
                }
            }
            modelMenager.ResetSelection(bShoe, bSole, fSole, fShoe);

            XElement materials = root.Element("materials");
            List<SubstanceMaterial> mats = new List<SubstanceMaterial>();

            // The materials element must exist, or Elements throws here.
            IEnumerable<XElement> savedMaterials = materials.Elements("material");

            MaterialMenager materialMenager = null;
            if (SceneManager.GetActiveScene().name == "Main scene")
            {
                materialMenager = GameObject.Find("3dScene/Shoes").transform.Find("RotationHolder").GetComponent<MaterialMenager>();
            }
            else
            {
                materialMenager = GameObject.Find("ShoeStandScene").transform.Find("HolderCamera").Find("SceneCamera").GetComponent<MaterialMenager>();
            }

            foreach (XElement savedMaterial in savedMaterials)
            {
                // ParseMaterial in saved mode fetches the catalogue material by id from
                // dicOfAllMaterials and overwrites its combination, name and reverse flag in
                // place. ParseMaterialXML must have run, and an unknown id throws
                // KeyNotFoundException.
                GlobalVariablesSD.currentShoe.SetMaterial(ParseMaterial(savedMaterial, true));
            }

            // The material manager refreshes only after every saved material has been handed to
            // SetMaterial.
            materialMenager.UpdateMaterialsWinAndroid(string.Empty);

            // The decorations element is required. Decoration data only replaces
            // currentShoe.listOfAccessories; no scene objects are created here.
            XElement xeDecorations = root.Element("decorations");
            IEnumerable<XElement> xeDecs = xeDecorations.Elements("decoration");

            List<Accessories> listDec = new List<Accessories>();

            foreach (XElement dec in xeDecs)
            {
                listDec.Add(ParseSavedAccessories(dec));
            }

            GlobalVariablesSD.currentShoe.listOfAccessories = listDec;
        }

        /// <summary>
        /// Writes the current shoe as SD_id.xml under persistent data and then rewrites the index
        /// through SaveSaveItems. An existing file for the same id is overwritten.
        /// </summary>
        public static void SaveCurrentDesign(int id)
        {
            Debug.Log("SaveCurrentDesign(" + id + ")");
            // Every save uses the fixed user name SD, so file names and PlayerPrefs keys take the
            // form SD_id.
            string userName = "SD";

            string filepath = Path.Combine(GetDataPath(), "SAVED_DESIGNS_NEW");
            if (!File.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }

            filepath = Path.Combine(filepath, userName + "_" + id.ToString() + ".xml");
            Debug.Log("SAVE " + filepath);

            #region Save shoes
            XElement root = new XElement("shoes");

            // A shoe with no front sole is recorded as not a platform.
            bool isPlatform;
            if (GlobalVariablesSD.currentShoe.frontSole != null)
            {
                isPlatform = GlobalVariablesSD.currentShoe.frontSole.isPlatform;
            }
            else
            {
                isPlatform = false;
            }

            // These three attributes are the ones GetCurrentDesign requires on the root element.
            root.SetAttributeValue("typeOfShoes", GlobalVariablesSD.currentShoe.typeOfShoes);
            root.SetAttributeValue("heightOfShoes", GlobalVariablesSD.currentShoe.heightOfHeels);
            root.SetAttributeValue("isPlatform", isPlatform.ToString());

            // save frontShoes
            if (GlobalVariablesSD.currentShoe.frontShoe != null)
            {
                // Each part is written only if present, with its own id kept through the true
                // flag.
                root.Add(SaveFrontShoe(GlobalVariablesSD.currentShoe.frontShoe, true));
            }

            // save backShoes
            if (GlobalVariablesSD.currentShoe.backShoe != null)
            {
                root.Add(SaveBackShoe(GlobalVariablesSD.currentShoe.backShoe, true));
            }

            // save frontSoles
            if (GlobalVariablesSD.currentShoe.frontSole != null && (GlobalVariablesSD.currentShoe.heightOfHeels == "HighHeels"))
            {
                root.Add(SaveFrontSole(GlobalVariablesSD.currentShoe.frontSole, true));
            }

            // save backSoles
            if (GlobalVariablesSD.currentShoe.backSole != null)
            {
                root.Add(SaveBackSole(GlobalVariablesSD.currentShoe.backSole, true));
            }
            #endregion

            #region Save materials
            // save materials
            XElement xeMaterials = new XElement("materials");
            // Each of the seven material slots of currentShoe becomes one material element.
            // GetCurrentDesign hands each one back to SetMaterial.
            xeMaterials.Add(SaveMaterial(GlobalVariablesSD.currentShoe.soleValues, true));
            xeMaterials.Add(SaveMaterial(GlobalVariablesSD.currentShoe.accessoryValues, true));
            xeMaterials.Add(SaveMaterial(GlobalVariablesSD.currentShoe.heelValues, true));
            xeMaterials.Add(SaveMaterial(GlobalVariablesSD.currentShoe.insideValues, true));
            xeMaterials.Add(SaveMaterial(GlobalVariablesSD.currentShoe.inSoleValues, true));
            xeMaterials.Add(SaveMaterial(GlobalVariablesSD.currentShoe.metalValues, true));
            xeMaterials.Add(SaveMaterial(GlobalVariablesSD.currentShoe.outsideValues, true));

            root.Add(xeMaterials);

            #endregion

            #region SaveDecor
            XElement xeDecorations = new XElement("decorations");

            // Decorations are read from the live scene at this fixed path. GameObject.Find returns
            // null when the path is absent, so saving needs the Main scene hierarchy loaded.
            Transform createdTransfrom = GameObject.Find("3dScene/Shoes/RotationHolder/Decorations/Created").transform;
            foreach (Transform child in createdTransfrom)
            {
                GameObject acc = child.gameObject;
                // The accessory name is the child object's name up to its first underscore, for
                // example Bow_3 gives Bow.
                Accessories ace = new Accessories(child.name.Split('_')[0]);
                ace.SetTransoform(child.transform);

                // Each decoration object must carry an AccessoriesDescription component, which
                // supplies the accessory id and its color id.
                ace.id = child.GetComponent<AccessoriesDescription>().idOfAccessoires;
                ace.idOfColor = child.GetComponent<AccessoriesDescription>().idOfRhinestoneColor;

                XElement xeAce = SaveOneAccessories(ace);
                // meshName is the shoe part the decoration rests on, as kept in the accessories map.
                xeAce.SetAttributeValue("meshName", GlobalVariablesSD.currentShoe.accessories[acc]);

                xeDecorations.Add(xeAce);
            }

            root.Add(xeDecorations); // добавляе decorations в Root
            #endregion

            FileStream fs = null;
            // The design file is written before the index, so an index entry only appears after
            // its design exists on disk.
            root.Save(filepath);
            Debug.Log("filePath " + filepath);
            // The index entry takes the current local time, which SaveItem later formats with the
            // fixed date pattern.
            SaveItemSD newSaveItem = new SaveItemSD(id, userName, System.DateTime.Now);


            // The index is rewritten from listSaveItemSD plus this new entry.
            SaveSaveItems(newSaveItem);
        }

        public static void SaveSaveItems(SaveItemSD lastSaveItem)
        {
            string filepath = Path.Combine(GetDataPath(), "SAVED_DESIGNS_NEW");
            if (!File.Exists(filepath))
            {
                Directory.CreateDirectory(filepath);
            }

            filepath = Path.Combine(filepath, "StartSaveSD.xml");

            XElement root = new XElement("saves");

            // Entries with a negative indexName are kept in memory but left out of the file.
            foreach (SaveItemSD s in GlobalVariablesSD.listSaveItemSD)
            {
                if (s.indexName >= 0)
                {
                    root.Add(SaveItem(s));
                }
            }

            // The new entry is appended to both the file and the list without checking for an
            // existing one. Two saves to slot 2 therefore give two saveItem elements for SD_2.
            if (lastSaveItem != null)
            {
                root.Add(SaveItem(lastSaveItem));
                GlobalVariablesSD.listSaveItemSD.Add(lastSaveItem);
            }
            Debug.Log(root.ToString());
            // The whole index is rewritten on every save, replacing the previous StartSaveSD.xml.
            root.Save(filepath);
            Debug.Log("filePath " + filepath);

        }

        static XElement SaveItem(SaveItemSD sItem)
        {
            XElement item = new XElement("saveItem");

            // indexName and userName are the two parts that GetCurrentDesign and ParseSaveItem
            // combine into SD_2-style names.
            item.SetAttributeValue("indexName", sItem.indexName.ToString());
            item.SetAttributeValue("userName", sItem.userName);
            // This format and culture must stay the same as the ones ParseSaveItem reads.
            item.SetAttributeValue("date", sItem.date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture));

            return item;
        }

        /// <summary>
        /// Парсит файл и возвращает корневой элемент из файла ("корневой" объект типа XElenent in "System.Xml.Linq")
        /// </summary>
        public static XElement GetRootXElementFromFile(string nameOfFIle)
        {
            // The name is a Resources path under ShoeDesigner/XML without an extension. An asset
            // that is not found leaves xmlM null, so the ToString call throws.
            TextAsset xmlM = (TextAsset)Resources.Load("ShoeDesigner/XML/" + nameOfFIle);
            return XElement.Parse(xmlM.ToString());
        }

        public static string GetPathForFile(string nameOfFIle)
        {
            string filepath;

            // The READ_FROM_PROJECT_XML flag on MenuManager picks the base folder. True selects
            // persistent data and false selects the application data folder. The UiCanvasMainMenu
            // object must exist in the scene.
            if (GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>().READ_FROM_PROJECT_XML)
            {
                filepath = Path.Combine(GetDataPath(), "savedXML/" + nameOfFIle + ".xml");
            }
            else
            {
                filepath = Path.Combine(Application.dataPath,
                   "savedXML/" + nameOfFIle + ".xml");
            }

            return filepath;
        }

        public static void ParseAccesoriesColors()
        {
            // This list is read from the DressDesigner XML folder, not from ShoeDesigner. Its
            // color elements sit directly under the root.
            TextAsset xmlM = (TextAsset)Resources.Load("DressDesigner/XML/ColorsForAccesories");
            XElement root = XElement.Parse(xmlM.ToString()); // получаем <color> элементы
            IEnumerable<XElement> colors = root.Elements("color");

            GlobalVariablesSD.listOfColorsForAceesories = new List<MaterialColorSD>();
            GlobalVariablesSD.dicOfColorsForAceesories = new Dictionary<int, MaterialColorSD>();

            foreach (XElement color in colors)
            {
                float r = float.Parse(color.Attribute("r").Value, CultureInfo.InvariantCulture);
                float g = float.Parse(color.Attribute("g").Value, CultureInfo.InvariantCulture);
                float b = float.Parse(color.Attribute("b").Value, CultureInfo.InvariantCulture);
                float a = float.Parse(color.Attribute("a").Value, CultureInfo.InvariantCulture);
                // Channels are stored as 0..255 and divided by 255f. For example, 255, 128, 0, 255
                // becomes about 1, 0.502, 0, 1.
                Color c = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
                MaterialColorSD cCol = new MaterialColorSD(c);

                cCol.id = int.Parse(color.Attribute("id").Value);

                GlobalVariablesSD.listOfColorsForAceesories.Add(cCol);
                // Dictionary.Add throws on a repeated id, so accessory color ids must be unique in
                // the file.
                GlobalVariablesSD.dicOfColorsForAceesories.Add(cCol.id, cCol);
            }
        }

        public static void ParseColors(string nameOfFIle)
        {
            // Existing collections are cleared in place so other holders see them empty. A missing
            // collection is created.
            if (GlobalVariablesSD.listOfColors != null)
            {
                GlobalVariablesSD.listOfColors.Clear();
            }
            else
            {
                GlobalVariablesSD.listOfColors = new List<MaterialColorSD>();
            }

            if (GlobalVariablesSD.dicOfColors != null)
            {
                GlobalVariablesSD.dicOfColors.Clear();
            }
            else
            {
                GlobalVariablesSD.dicOfColors = new Dictionary<int, MaterialColorSD>();
            }

            if (GlobalVariablesSD.listOfColorCombinations != null)
            {
                GlobalVariablesSD.listOfColorCombinations.Clear();
            }
            else
            {
                GlobalVariablesSD.listOfColorCombinations = new List<MaterialColorCombination>();
            }

            if (GlobalVariablesSD.dicOfColorCombinations != null)
            {
                GlobalVariablesSD.dicOfColorCombinations.Clear();
            }
            else
            {
                GlobalVariablesSD.dicOfColorCombinations = new Dictionary<int, MaterialColorCombination>();
            }

            XElement xmlRoot = GetRootXElementFromFile(nameOfFIle);
            XElement colorsXE = xmlRoot.Element("colors");
            // The colors and combinations elements must both exist under the root, or Elements
            // throws.
            IEnumerable<XElement> colors = colorsXE.Elements("color");
            GlobalVariablesSD.listOfColors = new List<MaterialColorSD>();
            foreach (XElement color in colors)
            {
                float r = float.Parse(color.Attribute("r").Value, CultureInfo.InvariantCulture);
                float g = float.Parse(color.Attribute("g").Value, CultureInfo.InvariantCulture);
                float b = float.Parse(color.Attribute("b").Value, CultureInfo.InvariantCulture);
                float a = float.Parse(color.Attribute("a").Value, CultureInfo.InvariantCulture);
                Color c = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
                MaterialColorSD cCol = new MaterialColorSD(c);

                cCol.id = int.Parse(color.Attribute("id").Value);

                GlobalVariablesSD.listOfColors.Add(cCol);
                // Each color goes into the list in file order and into dicOfColors by id. A
                // repeated id throws at Add.
                GlobalVariablesSD.dicOfColors.Add(cCol.id, cCol);
            }


            GlobalVariablesSD.listOfColorCombinations = new List<MaterialColorCombination>();
            XElement combinationsXE = xmlRoot.Element("combinations");
            IEnumerable<XElement> combs = combinationsXE.Elements("combination");
            foreach (XElement cm in combs)
            {
                MaterialColorCombination com = new MaterialColorCombination();

                int id = int.Parse(cm.Attribute("id").Value);
                // Every combination needs integer id and price attributes.
                int price = int.Parse(cm.Attribute("price").Value);
                com.id = id;
                com.price = price;

                IEnumerable<XElement> idsXE = cm.Elements("id");
                // Its id children are parsed as integers, in document order, into
                // colorCobinationIds.
                foreach (XElement i in idsXE)
                {
                    com.colorCobinationIds.Add(int.Parse(i.Value));
                }

                GlobalVariablesSD.listOfColorCombinations.Add(com);
                // A repeated combination id throws at Add.
                GlobalVariablesSD.dicOfColorCombinations.Add(com.id, com);


            }
        }

        /// <summary>
        /// Печать из список цветов
        /// </summary>
        public static void PrintColorsXML()
        {
            // Only logs. This needs listOfColors to be set, as ParseColors does.
            foreach (MaterialColorSD cCol in GlobalVariablesSD.listOfColors)
            {
                Debug.Log(cCol.color.ToString());
            }
        }

        public static void ParseMaterialXML(string nameOfFile)
        {
            XElement xmlRoot = GetRootXElementFromFile(nameOfFile);


            // All four lists and the id dictionary are recreated, so the catalogue is rebuilt from
            // scratch.
            GlobalVariablesSD.listOfAllMaterials = new List<SubstanceMaterial>();
            GlobalVariablesSD.listOfMaterialsForOtherParts = new List<SubstanceMaterial>();
            GlobalVariablesSD.listOfMaterialsForMetal = new List<SubstanceMaterial>();
            GlobalVariablesSD.listOfMaterialsForSole = new List<SubstanceMaterial>();
            GlobalVariablesSD.dicOfAllMaterials = new Dictionary<int, SubstanceMaterial>();

            // The initial instance is replaced inside the loops and never stored.
            SubstanceMaterial mat = new SubstanceMaterial();

            // parse OtherParts
            XElement otherPartsXE = xmlRoot.Element("OtherParts");
            IEnumerable<XElement> otherPartMats = otherPartsXE.Elements("material");
            foreach (XElement material in otherPartMats)
            {

                mat = ParseMaterial(material, false);

                // The group name is assigned here rather than read from the file. SaveMaterialXML
                // relies on it to put each material back into its group.
                mat.groupName = "OtherParts";

                GlobalVariablesSD.listOfAllMaterials.Add(mat);
                GlobalVariablesSD.listOfMaterialsForOtherParts.Add(mat);
                // All three groups share dicOfAllMaterials, so material ids must be unique across
                // groups. A repeat throws at Add.
                GlobalVariablesSD.dicOfAllMaterials.Add(mat.id, mat);
            }

            // parse Metal
            XElement metalXE = xmlRoot.Element("Metal");
            IEnumerable<XElement> metalMats = metalXE.Elements("material");
            foreach (XElement material in metalMats)
            {
                mat = ParseMaterial(material, false);
                mat.groupName = "Metal";

                GlobalVariablesSD.listOfAllMaterials.Add(mat);
                GlobalVariablesSD.listOfMaterialsForMetal.Add(mat);
                GlobalVariablesSD.dicOfAllMaterials.Add(mat.id, mat);
            }

            // parse Sole
            XElement soleXE = xmlRoot.Element("Sole");
            IEnumerable<XElement> soleMats = soleXE.Elements("material");
            foreach (XElement material in soleMats)
            {
                mat = ParseMaterial(material, false);
                mat.groupName = "Sole";

                GlobalVariablesSD.listOfAllMaterials.Add(mat);
                GlobalVariablesSD.listOfMaterialsForSole.Add(mat);
                GlobalVariablesSD.dicOfAllMaterials.Add(mat.id, mat);
            }
        }

        static SubstanceMaterial ParseMaterial(XElement root, bool fromSavedDesign)
        {
            SubstanceMaterial mat = null;

            // A null element returns null.
            if (root != null)
            {
                int id = int.Parse(root.Attribute("id").Value);


                int idOfColComb = -1;
                string nameOfMat = string.Empty;
                bool revComb = false;
                if (fromSavedDesign)
                {
                    // In saved-design mode no new object is made. The catalogue material with this
                    // id is fetched and its combination id, material name and reverse flag are
                    // overwritten, so the change shows through every reference to that entry.
                    mat = GlobalVariablesSD.dicOfAllMaterials[id];
                    // The ColorCombinationId and ReverseColorsCombination child elements and the
                    // materialName attribute are required in this mode.
                    idOfColComb = int.Parse(root.Element("ColorCombinationId").Value);
                    nameOfMat = root.Attribute("materialName").Value;
                    revComb = Boolean.Parse(root.Element("ReverseColorsCombination").Value);

                    mat.idOfCombination = idOfColComb;
                    mat.materialName = nameOfMat;
                    mat.reverseColorsComb = revComb;
                }
                else
                {
                    // The catalogue mode requires price, both texture ids, oneColor, _Shininess
                    // and both tiling values.
                    int price = int.Parse(root.Attribute("price").Value);
                    int idOfDifT = int.Parse(root.Attribute("idOfDiffuseTexture").Value);
                    int idOfNorT = int.Parse(root.Attribute("idOfNormalTexture").Value);

                    mat = new SubstanceMaterial(id, price, idOfDifT, idOfNorT);

                    mat.oneColor = Boolean.Parse(root.Attribute("oneColor").Value);

                    float shin = float.Parse(root.Element("_Shininess").Value, CultureInfo.InvariantCulture);
                    // The stored value is inverted. A file value of 0.3 gives a shininess of 0.7,
                    // and SaveMaterial writes 1 - shininess back, giving 0.3 again.
                    mat.shininess = 1 - shin;
                    // Tiling values are parsed with InvariantCulture, so they must use a dot as
                    // the decimal point.
                    mat.diffuseTextureTileX = float.Parse(root.Element("diffuseTextureTileX").Value, CultureInfo.InvariantCulture);
                    mat.diffuseTextureTileY = float.Parse(root.Element("diffuseTextureTileY").Value, CultureInfo.InvariantCulture);
                }
            }

            return mat;
        }

        /// <summary>
        /// Design saves write the material name, id, combination id and reverse flag. With forSave
        /// false, the catalogue entry is written as ParseMaterial reads it.
        /// </summary>
        static XElement SaveMaterial(SubstanceMaterial mat, bool forSave)
        {
            XElement eleToReturn = new XElement("material");

            if (forSave) // save in saveFile
            {
                eleToReturn.SetAttributeValue("materialName", mat.materialName);
                eleToReturn.SetAttributeValue("id", mat.id);
                eleToReturn.Add(new XElement("ColorCombinationId", mat.idOfCombination));
                // The flag is written as XML true or false, which ParseMaterial reads with
                // Boolean.Parse.
                eleToReturn.Add(new XElement("ReverseColorsCombination", mat.reverseColorsComb));
            }
            else
            {
                eleToReturn.SetAttributeValue("id", mat.id);
                eleToReturn.SetAttributeValue("price", mat.price);
                eleToReturn.SetAttributeValue("idOfDiffuseTexture", mat.idOfDiffuseTexture);
                eleToReturn.SetAttributeValue("idOfNormalTexture", mat.idOfNormalTexture);
                eleToReturn.SetAttributeValue("oneColor", mat.oneColor);
                // Applies the same inversion as ParseMaterial, so the file keeps its original
                // meaning across a load and save.
                eleToReturn.Add(new XElement("_Shininess", 1 - mat.shininess));
                eleToReturn.Add(new XElement("diffuseTextureTileX", mat.diffuseTextureTileX));
                eleToReturn.Add(new XElement("diffuseTextureTileY", mat.diffuseTextureTileY));
            }

            return eleToReturn;
        }

    }
}

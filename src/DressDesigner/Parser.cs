/*
 * Turns the XML catalogue loaded from Resources into lists and id-keyed dictionaries on
 * GlobalVariables, then writes and reads a user's dress as XML under the persistent-data folder
 * SAVED_DESIGNS_NEW. ParseXMLS must run before any save is loaded, because GetCurrentDesign,
 * LoadPart and ParsePattern resolve every saved id through those dictionaries. Within ParseXMLS
 * each step looks up entries built by earlier ones, so the order of colours, detail maps,
 * patterns, sleeves and tops matters. Dictionary keys are ids written as decimal strings, the same
 * text SavePattern and SavePart write, so a saved "7" finds the entry whose id is 7. StartSave.xml
 * indexes the saves and is rewritten whole from memory after each save.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace DressDesigner
{
    /// <summary>
    /// Reads the dress catalogue into GlobalVariables, writes and reads saved designs, and holds
    /// small conversions shared by the dress scripts.
    /// </summary>
    public static class Parser
    {
        /// <summary>
        /// Writing and reading dates use this same format with the invariant culture, so ParseExact
        /// reads back exactly what UpadateSavedItems wrote; HH is the 24-hour clock and every field
        /// has a fixed width.
        /// </summary>
        const string dateFormat = "dd.MM.yyyy HH:mm:ss";

        /// <summary>
        /// Fills every catalogue from Resources "DressDesigner/XML/Catalogue" and the list of
        /// saves. Needs GlobalVariables.materials, since every part builds a Pattern.
        /// </summary>
        public static void ParseXMLS()
        {
            // The cast gives null when the asset is missing or not a TextAsset, and ToString then
            // throws; on a TextAsset ToString returns its text.
            XElement root = XElement.Parse((Resources.Load("DressDesigner/XML/Catalogue") as TextAsset).ToString());

            // Colours come first: patterns and the parts' start patterns point at them.
            GlobalVariables.dicOfColors = new Dictionary<string, MaterialColor>();
            // Fresh dictionaries mean a second call replaces the catalogue rather than merging
            // into it, and a repeated id inside one colour set makes Dictionary.Add throw.
            GlobalVariables.listOfColors = ParseColors(root.Element("colors"), GlobalVariables.dicOfColors);
            GlobalVariables.dicOfColorsForAccessories = new Dictionary<string, MaterialColor>();
            // The accessory colours asset is parsed and its root handed straight to ParseColors,
            // so there the color elements sit directly under the root rather than under a colors
            // element.
            GlobalVariables.listOfColorsForAccessories = ParseColors(XElement.Parse((Resources.Load("DressDesigner/XML/ColorsForAccesories") as TextAsset).ToString()), GlobalVariables.dicOfColorsForAccessories);

            GlobalVariables.listOfDetailMaps = new List<DressMaterial>();
            GlobalVariables.dicOfDetailMaps = new Dictionary<string, DressMaterial>();
            foreach (XElement e in root.Element("detailMaps").Elements("detailMap"))
            {
                DressMaterial m = new DressMaterial();
                m.id = int.Parse(e.Attribute("id").Value);
                m.name = e.Attribute("name").Value;
                m.nameOfDetalNormalMap = e.Attribute("normalMap").Value;
                m.detailNormalMapTile = GetFloat(e, "tile");
                m.intensity = GetFloat(e, "intensity");
                m.smoothness = GetFloat(e, "smoothness");
                // Three floats become r, g and b; the three-argument Color constructor leaves
                // alpha at 1.
                Vector3 spec = GetVector(e, "specular");
                m.specularColor = new Color(spec.x, spec.y, spec.z);
                m.LoadTextures();
                GlobalVariables.listOfDetailMaps.Add(m);
                // Keyed by id text, the value SavePattern writes as "detail" and ParsePattern
                // looks up.
                GlobalVariables.dicOfDetailMaps.Add(m.id.ToString(), m);
            }

            GlobalVariables.listOfPatterns = new List<Pattern>();
            GlobalVariables.dicOfPatterns = new Dictionary<string, Pattern>();
            foreach (XElement e in root.Element("patterns").Elements("pattern"))
            {
                Pattern p = new Pattern();
                p.id = int.Parse(e.Attribute("id").Value);
                p.name = e.Attribute("name").Value;
                p.nameOfChannelMap = e.Attribute("channelMap").Value;
                p.numOfColors = int.Parse(e.Attribute("numOfColors").Value);
                p.startTile = GetFloat(e, "startTile");
                p.aoIntensity = GetFloat(e, "aoIntensity");
                // Each colour id must already be in dicOfColors, otherwise the indexer throws
                // KeyNotFoundException; patterns never draw on the accessory colours.
                p.color1 = GlobalVariables.dicOfColors[e.Attribute("color1").Value];
                p.color2 = GlobalVariables.dicOfColors[e.Attribute("color2").Value];
                p.color3 = GlobalVariables.dicOfColors[e.Attribute("color3").Value];
                GlobalVariables.listOfPatterns.Add(p);
                // The "pattern" attribute of a save resolves through this key.
                GlobalVariables.dicOfPatterns.Add(p.id.ToString(), p);
            }

            // Sleeves before tops, which list them.
            GlobalVariables.listOfDressLeftSleeves = ParseParts(root, "DressLeftSleeves", GlobalVariables.dicOfDressLeftSleeves = new Dictionary<string, Sleeve>());
            GlobalVariables.listOfDressRightSleeves = ParseParts(root, "DressRightSleeves", GlobalVariables.dicOfDressRightSleeves = new Dictionary<string, Sleeve>());
            // Each dictionary is assigned to GlobalVariables inside the argument, before
            // ParseParts runs, so ParseParts fills the same instance that later lookups read.
            GlobalVariables.listOfDressTops = ParseParts(root, "DressTops", GlobalVariables.dicOfDressTops = new Dictionary<string, DressTop>());
            GlobalVariables.listOfDressBottoms = ParseParts(root, "DressBottoms", GlobalVariables.dicOfDressBottoms = new Dictionary<string, DressBottom>());
            GlobalVariables.listOfDressBelts = ParseParts(root, "DressBelts", GlobalVariables.dicOfDressBelts = new Dictionary<string, Belt>());
            GlobalVariables.listOfRibbons = ParseParts(root, "Ribbons", GlobalVariables.dicOfRibbons = new Dictionary<string, Ribbon>());
            // ParseParts marks accessories as rhinestones only when the section name is exactly
            // "Rhinestones".
            GlobalVariables.listOfRhinestones = ParseParts(root, "Rhinestones", GlobalVariables.dicOfRhinestones = new Dictionary<string, Rhinestone>());

            GlobalVariables.listSaveItem = new List<SaveItem>();
            // GetSavesFolder creates the folder if needed, so only the file itself can be absent.
            string savesPath = Path.Combine(GetSavesFolder(), "StartSave.xml");
            // With no index file yet the list of saves simply stays empty.
            if (File.Exists(savesPath))
            {
                foreach (XElement e in XElement.Load(savesPath).Elements("saveItem"))
                {
                    // ParseExact throws on any date not written in dateFormat.
                    DateTime date = DateTime.ParseExact(e.Attribute("date").Value, dateFormat, CultureInfo.InvariantCulture);
                    // indexName together with userName names the design file that GetCurrentDesign
                    // opens.
                    GlobalVariables.listSaveItem.Add(new SaveItem(int.Parse(e.Attribute("indexName").Value), e.Attribute("userName").Value, date, e.Attribute("nameOfShoeDesign").Value));
                }
            }
        }

        /// <summary>
        /// Reads the &lt;color id r g b a/&gt; children of parent, components on the 0..255 scale.
        /// </summary>
        static List<MaterialColor> ParseColors(XElement parent, Dictionary<string, MaterialColor> dic)
        {
            List<MaterialColor> list = new List<MaterialColor>();
            foreach (XElement e in parent.Elements("color"))
            {
                // Components are divided by 255, so r="255" gives 1 and a="255" is fully opaque;
                // attributes are parsed as floats, so "127.5" is accepted too.
                MaterialColor c = new MaterialColor(int.Parse(e.Attribute("id").Value), new Color(GetFloat(e, "r") / 255f, GetFloat(e, "g") / 255f, GetFloat(e, "b") / 255f, GetFloat(e, "a") / 255f));
                list.Add(c);
                dic.Add(c.id.ToString(), c);
            }
            return list;
        }

        /// <summary>
        /// Reads the &lt;item&gt; children of the element named type. model and thumb are scene
        /// paths: the first name is found with GameObject.Find, the rest below it, inactive or not.
        /// </summary>
        static List<T> ParseParts<T>(XElement root, string type, Dictionary<string, T> dic) where T : DressParts, new()
        {
            List<T> list = new List<T>();
            // A missing section makes Element return null and the loop throw.
            foreach (XElement e in root.Element(type).Elements("item"))
            {
                // The new() constraint lets one method build whichever part type the section
                // holds.
                T part = new T();
                part.id = int.Parse(e.Attribute("id").Value);
                part.name = e.Attribute("name").Value;
                part.refToModel = FindObject(e.Attribute("model").Value);
                part.refToThumbModel = FindObject(e.Attribute("thumb").Value);
                // The explicit string cast yields null when the attribute is absent, unlike
                // .Value, so these two maps are optional while every other attribute here is
                // required.
                part.nameOfNormalMap = (string)e.Attribute("normalMap");
                part.nameOfAmbientOcclusionMap = (string)e.Attribute("aoMap");

                // Parts that are not Accessories need an aoIntensity attribute and a
                // SkinnedMeshRenderer on the model itself.
                Accessories acc = part as Accessories;
                if (acc == null)
                {
                    // Each part edits its own material instance.
                    part.aoIntensity = GetFloat(e, "aoIntensity");
                    part.refToMaterial = part.refToModel.GetComponent<SkinnedMeshRenderer>().material;
                    part.ResetMaterial();
                }
                else
                {
                    // sharedMaterial is the material asset rather than a per-renderer copy; the
                    // mesh must sit on a child named Model, the same child SaveCurrentDesign reads
                    // rotation and scale from.
                    acc.refToMaterial = acc.refToModel.transform.Find("Model").GetComponent<MeshRenderer>().sharedMaterial;
                    acc.isRhinestone = type == "Rhinestones";
                    // Placed ribbons use the preloaded maps.
                    if (!acc.isRhinestone)
                    {
                        acc.LoadTextures_AO_N();
                    }
                    Pattern p = new Pattern();
                    p.typeOfDress = type;
                    p.ResetMaterial();
                    acc.refToDressMat.SetValues(p);
                }

                DressTop top = part as DressTop;
                if (top != null)
                {
                    // Ids are separated by spaces and RemoveEmptyEntries drops blanks, so "1  3"
                    // yields "1" and "3" and an empty attribute yields no sleeves; each id must
                    // already exist in the sleeve dictionary.
                    foreach (string id in e.Attribute("leftSleeves").Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        top.listLeftSleeves.Add(GlobalVariables.dicOfDressLeftSleeves[id]);
                    }
                    foreach (string id in e.Attribute("rightSleeves").Value.Split(' ', StringSplitOptions.RemoveEmptyEntries))
                    {
                        top.listRightSleeves.Add(GlobalVariables.dicOfDressRightSleeves[id]);
                    }
                }
                list.Add(part);
                // A repeated id within a section makes Add throw after the part was already added
                // to the list.
                dic.Add(part.id.ToString(), part);
            }
            return list;
        }

        static GameObject FindObject(string path)
        {
            // A count of 2 splits only at the first slash, so "A/B/C" becomes "A" and "B/C";
            // Transform.Find then follows the remaining path. GameObject.Find returns active
            // objects only, so the first name must be active.
            string[] names = path.Split('/', 2);
            GameObject root = GameObject.Find(names[0]);
            // A missing root or child ends in a NullReferenceException.
            return names.Length == 1 ? root : root.transform.Find(names[1]).gameObject;
        }

        static float GetFloat(XElement e, string name)
        {
            // The invariant culture makes "0.5" parse on machines whose locale uses a decimal
            // comma; a missing attribute throws.
            return float.Parse(e.Attribute(name).Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads an attribute written as "x y z".
        /// </summary>
        static Vector3 GetVector(XElement e, string name)
        {
            // Values must be separated by single spaces; fewer than three throws and extras are
            // ignored.
            string[] v = e.Attribute(name).Value.Split(' ');
            return new Vector3(float.Parse(v[0], CultureInfo.InvariantCulture), float.Parse(v[1], CultureInfo.InvariantCulture), float.Parse(v[2], CultureInfo.InvariantCulture));
        }

        static string VectorToString(Vector3 v)
        {
            // Writes the form GetVector reads back, with the invariant culture so the decimal
            // point stays a dot.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", v.x, v.y, v.z);
        }

        /// <summary>
        /// Every caller passes false: saved designs and thumbnails live in persistent storage.
        /// </summary>
        public static string GetDataPath(bool fromProject)
        {
            return Application.persistentDataPath;
        }

        static string GetSavesFolder()
        {
            string folder = Path.Combine(GetDataPath(false), "SAVED_DESIGNS_NEW");
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Writes the dress as SAVED_DESIGNS_NEW/&lt;user&gt;_&lt;id&gt;.xml and adds it to the list of
        /// saves, linked to the shoe save shoeDesign ("SD_&lt;n&gt;").
        /// </summary>
        public static void SaveCurrentDesign(int id, string shoeDesign)
        {
            // Without a stored user the file is named "_<id>.xml".
            string userName = PlayerPrefs.HasKey("user") ? PlayerPrefs.GetString("user") : string.Empty;
            Dress dress = GlobalVariables.dress;
            XElement root = new XElement("dress");

            // Written in the order GetCurrentDesign puts them on: sleeves before the top, so the
            // top keeps them.
            SavePart(root, "DressLeftSleeves", dress.sleeveLeft);
            SavePart(root, "DressRightSleeves", dress.sleeveRight);
            SavePart(root, "DressBelts", dress.belt);
            SavePart(root, "DressBottoms", dress.dressBottom);
            SavePart(root, "DressTops", dress.dressTop);

            foreach (Accessories acc in dress.lisOfAccessories)
            {
                Transform model = acc.refToModel.transform;
                // SavePattern writes the pattern attributes first and the accessory attributes are
                // added to that same element.
                XElement e = SavePattern(new XElement("accessory"), acc.refToDressMat);
                e.SetAttributeValue("id", acc.id);
                e.SetAttributeValue("isRhinestone", acc.isRhinestone);
                e.SetAttributeValue("part", acc.placedOnDressPart);
                // Position and angles use the space-separated form that GetVector reads on load.
                e.SetAttributeValue("position", VectorToString(model.localPosition));
                e.SetAttributeValue("localEulerAngles", VectorToString(model.localEulerAngles));
                e.SetAttributeValue("rotationZ", model.Find("Model").localEulerAngles.z);
                // Only the x component of the Model child's scale is stored.
                e.SetAttributeValue("scale", model.Find("Model").localScale.x);
                root.Add(e);
            }
            // Save replaces any existing file with the same user and id.
            root.Save(Path.Combine(GetSavesFolder(), userName + "_" + id + ".xml"));

            // The index entry is added only after the file is written, so a failed write throws
            // before the list changes.
            GlobalVariables.listSaveItem.Add(new SaveItem(id, userName, DateTime.Now, shoeDesign));
            UpadateSavedItems();
        }

        static void SavePart(XElement root, string type, DressParts part)
        {
            // A null part writes no element, and GetCurrentDesign then leaves that slot unset.
            if (part != null)
            {
                XElement e = SavePattern(new XElement(type), part.refToDressMat);
                e.SetAttributeValue("id", part.id);
                root.Add(e);
            }
        }

        static XElement SavePattern(XElement e, Pattern p)
        {
            // Every value written is an id matching a dictionary key, plus the current tile.
            e.SetAttributeValue("pattern", p.id);
            e.SetAttributeValue("detail", p.detailMap.id);
            e.SetAttributeValue("color1", p.color1.id);
            e.SetAttributeValue("color2", p.color2.id);
            e.SetAttributeValue("color3", p.color3.id);
            e.SetAttributeValue("tile", p.currentTile);
            return e;
        }

        /// <summary>
        /// Builds a pattern from the catalogue entries named in e. A rhinestone's first colour is
        /// one of the accessory colours.
        /// </summary>
        static Pattern ParsePattern(XElement e, bool isRhinestone)
        {
            Pattern p = new Pattern();
            p.SetValues(GlobalVariables.dicOfPatterns[e.Attribute("pattern").Value]);
            p.detailMap.SetValues(GlobalVariables.dicOfDetailMaps[e.Attribute("detail").Value]);
            // color2 and color3 always come from the main colours, so a saved id must exist in
            // whichever set its slot uses or the lookup throws.
            p.color1 = (isRhinestone ? GlobalVariables.dicOfColorsForAccessories : GlobalVariables.dicOfColors)[e.Attribute("color1").Value];
            p.color2 = GlobalVariables.dicOfColors[e.Attribute("color2").Value];
            p.color3 = GlobalVariables.dicOfColors[e.Attribute("color3").Value];
            // The tile is read with int.Parse, so the value written as "tile" has to be an
            // integer.
            p.currentTile = int.Parse(e.Attribute("tile").Value);
            return p;
        }

        /// <summary>
        /// Reads a saved dress and puts it on the model: parts by id with their saved pattern,
        /// then each accessory, as MenuMenager.Start does when it restores the last design.
        /// </summary>
        public static void GetCurrentDesign(SaveItem saveItem)
        {
            // The name is built the same way SaveCurrentDesign builds it; a missing file makes
            // Load throw.
            XElement root = XElement.Load(Path.Combine(GetSavesFolder(), saveItem.userName + "_" + saveItem.indexName + ".xml"));
            // A new Dress replaces whatever design was in memory before any part is set.
            GlobalVariables.dress = new Dress();
            Dress dress = GlobalVariables.dress;

            XElement e = root.Element("DressLeftSleeves");
            if (e != null) dress.SetLeftSleeve(LoadPart(GlobalVariables.dicOfDressLeftSleeves, e));
            e = root.Element("DressRightSleeves");
            if (e != null) dress.SetRightSleeve(LoadPart(GlobalVariables.dicOfDressRightSleeves, e));
            e = root.Element("DressBelts");
            if (e != null) dress.SetBelt(LoadPart(GlobalVariables.dicOfDressBelts, e));
            e = root.Element("DressBottoms");
            if (e != null) dress.SetDressBottom(LoadPart(GlobalVariables.dicOfDressBottoms, e));
            e = root.Element("DressTops");
            if (e != null) dress.SetDressTop(LoadPart(GlobalVariables.dicOfDressTops, e));

            foreach (XElement accElement in root.Elements("accessory"))
            {
                // bool.Parse ignores case, so "true" and "True" are both read.
                bool isRhinestone = bool.Parse(accElement.Attribute("isRhinestone").Value);
                Accessories acc = new Accessories();
                // The flag decides which catalogue the id is looked up in, because ribbons and
                // rhinestones keep separate dictionaries.
                if (isRhinestone)
                {
                    acc.SetValues(GlobalVariables.dicOfRhinestones[accElement.Attribute("id").Value]);
                }
                else
                {
                    acc.SetValues(GlobalVariables.dicOfRibbons[accElement.Attribute("id").Value]);
                }
                // The saved pattern is assigned after SetValues, so it is the one the accessory
                // keeps.
                acc.refToDressMat = ParsePattern(accElement, isRhinestone);
                acc.rotationZ = GetFloat(accElement, "rotationZ");
                acc.scale = GetFloat(accElement, "scale");
                acc.placedOnDressPart = accElement.Attribute("part").Value;
                acc.localEulerAngles = GetVector(accElement, "localEulerAngles");
                acc.position = GetVector(accElement, "position");

                dress.currentAccesoriesForPlaceing = acc;
                GlobalVariables.typeOfDressPart = acc.placedOnDressPart;
                // currentAccessories is cleared before the call and must be set by it, because the
                // next lines use its model.
                GlobalVariables.currentAccessories = null;
                GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>().InstantiateCurrentAccessoriesForPlaceing(true, false);
                // The saved position and angles are applied after instantiation, so they override
                // wherever placement put the model.
                GlobalVariables.currentAccessories.refToModel.transform.localPosition = acc.position;
                GlobalVariables.currentAccessories.refToModel.transform.localEulerAngles = acc.localEulerAngles;
            }
            // Placement state is reset after the loop so later edits start on the "Center" part
            // with no accessory in hand.
            GlobalVariables.currentAccessories = null;
            dress.currentAccesoriesForPlaceing = null;
            GlobalVariables.typeOfDressPart = "Center";
            GlobalVariables.partToRefresh = GlobalVariables.partToRefreshLast = string.Empty;
            GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>().HideAddAccessoriesEditMaterial(true);
        }

        static T LoadPart<T>(Dictionary<string, T> dic, XElement e) where T : DressParts
        {
            // The catalogue object itself is returned and its refToDressMat changed, so loading a
            // save alters that catalogue entry; an unknown id throws.
            T part = dic[e.Attribute("id").Value];
            part.refToDressMat.SetValues(ParsePattern(e, false));
            return part;
        }

        /// <summary>
        /// Rewrites SAVED_DESIGNS_NEW/StartSave.xml from GlobalVariables.listSaveItem.
        /// </summary>
        public static void UpadateSavedItems()
        {
            // The file is rebuilt from the in-memory list, so entries dropped from the list vanish
            // from disk.
            XElement root = new XElement("saves");
            foreach (SaveItem s in GlobalVariables.listSaveItem)
            {
                XElement e = new XElement("saveItem");
                e.SetAttributeValue("indexName", s.indexName);
                e.SetAttributeValue("userName", s.userName);
                e.SetAttributeValue("date", s.date.ToString(dateFormat, CultureInfo.InvariantCulture));
                e.SetAttributeValue("nameOfShoeDesign", s.nameOfShoeDesign);
                root.Add(e);
            }
            root.Save(Path.Combine(GetSavesFolder(), "StartSave.xml"));
        }

        public static Vector4 ColorToVec4(Color c)
        {
            return new Vector4(c.r, c.g, c.b, c.a);
        }

        public static Color Vec4ToColor(Vector4 v)
        {
            return new Color(v.x, v.y, v.z, v.w);
        }

        public static Vector4 QuaternionToVector4(Quaternion q)
        {
            // Components keep the order x, y, z, w.
            return new Vector4(q.x, q.y, q.z, q.w);
        }

        /// <summary>
        /// The object hit under a screen point within 500 units on the given layers, or null.
        /// </summary>
        public static GameObject RaycastFunction(Vector3 screenPos, int layerMask, Camera camera)
        {
            RaycastHit hit;
            // Only the first collider hit within 500 units on layerMask is returned.
            if (Physics.Raycast(camera.ScreenPointToRay(screenPos), out hit, 500, layerMask))
            {
                return hit.collider.gameObject;
            }
            return null;
        }

        /// <summary>
        /// The angle from one vector to another around axis, 0..360.
        /// </summary>
        public static float Angle360(Vector3 from, Vector3 to, Vector3 axis)
        {
            float angle = Vector3.Angle(from, to);
            // Vector3.Angle is unsigned, from 0 to 180, so the sign of the cross product along
            // axis picks the side: from (1,0,0) to (0,0,1) about (0,1,0) gives 90, the cross is
            // (0,-1,0), the dot is -1 and the result is 270. Parallel vectors have a zero cross
            // product and return 0 or 180.
            return Vector3.Dot(Vector3.Cross(from, to), axis) < 0 ? 360f - angle : angle;
        }
    }
}

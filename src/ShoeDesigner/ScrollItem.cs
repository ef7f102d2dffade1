using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ShoeDesigner
{
    /// <summary>
    /// One button of a shoe designer list: a shoe part, material, colour pair, decoration,
    /// decoration colour or saved design, set by one of the Set methods on a fresh copy of a
    /// template. A click applies it; a priced item that is not owned is bought first.
    /// </summary>
    public class ScrollItem : MonoBehaviour
    {
        public BackShoe currentBackShoe;
        public BackSole currentBackSole;
        public FrontShoe currentFrontShoe;
        public FrontSole currentFrontSole;
        public MaterialColorCombination currentColorCobination;
        public bool isRotatedColors;
        public Accessories currentAccessories;

        PartOfShoe currentPart;
        SubstanceMaterial currentMaterial;
        MaterialColorSD currentAccColor;
        SaveItemSD saveItem;

        public void SetBackShoe(BackShoe bShoe)
        {
            currentBackShoe = bShoe;
            SetPart(bShoe, false);
        }

        public void SetBackSole(BackSole bSole)
        {
            currentBackSole = bSole;
            SetPart(bSole, true);
        }

        public void SetFrontShoe(FrontShoe fShoe)
        {
            currentFrontShoe = fShoe;
            SetPart(fShoe, false);
        }

        public void SetFrontSole(FrontSole fSole)
        {
            currentFrontSole = fSole;
            SetPart(fSole, true);
        }

        /// <summary>
        /// The thumbnail path follows ModelMenagerSD.RefreshThumbnails: soles by height (high heels
        /// split into BACK and FRONT), uppers by shoe type and height, named by the part id.
        /// </summary>
        void SetPart(PartOfShoe part, bool sole)
        {
            currentPart = part;
            string height = GlobalVariablesSD.currentShoe.heightOfHeels;
            string path = GlobalVariablesSD.currentShoe.typeOfShoes.ToUpperInvariant() + "/" + height + "/";
            if (sole)
            {
                path = "SOLES/" + height + "/";
                if (height == "HighHeels")
                {
                    path += part is BackSole ? "BACK/" : "FRONT/";
                }
            }
            SetImage(Resources.Load<Texture2D>("ShoeDesigner/Screens/" + path + part.id));
            ShowPrice(part, SaveMenager.purchasedModels);
        }

        public void SetMaterial(SubstanceMaterial mat)
        {
            currentMaterial = mat;
            SetImage(Resources.Load<Texture2D>("ShoeDesigner/Textures/thumb_diffuse_" + mat.idOfDiffuseTexture));
            Shoe shoe = GlobalVariablesSD.currentShoe;
            transform.Find("Selected").GetComponent<Image>().enabled = mat.id == shoe.ReturnMaterial(shoe.currentMaterialName).id;
            ShowPrice(mat, SaveMenager.purchasedMaterials);
        }

        public void SetColor(MaterialColorCombination comb)
        {
            currentColorCobination = comb;
            isRotatedColors = false;
            transform.Find("Color_1").GetComponent<Image>().color = GlobalVariablesSD.dicOfColors[comb.colorCobinationIds[0]].color;
            transform.Find("Color_2").GetComponent<Image>().color = GlobalVariablesSD.dicOfColors[comb.colorCobinationIds[1]].color;
            ShowPrice(comb, SaveMenager.purchasedColors);
        }

        /// <summary>
        /// Swaps the two swatches only; the zone's reverseColorsComb is set by the click.
        /// </summary>
        public void RotateColors()
        {
            isRotatedColors = !isRotatedColors;
            Image color1 = transform.Find("Color_1").GetComponent<Image>();
            Image color2 = transform.Find("Color_2").GetComponent<Image>();
            Color first = color1.color;
            color1.color = color2.color;
            color2.color = first;
        }

        public void SetAccessories(Accessories acc)
        {
            currentAccessories = acc;
            ShowPrice(acc, SaveMenager.purchasedAccessories);
        }

        public void SetAccColor(MaterialColorSD col)
        {
            currentAccColor = col;
            transform.Find("Access").GetComponent<Image>().color = col.color;
            transform.Find("Price").gameObject.SetActive(false);
        }

        public void SetSaveItem(SaveItemSD item)
        {
            saveItem = item;
        }

        void SetImage(Texture2D tex)
        {
            // A missing texture leaves the template's image, as in RefreshThumbnails.
            if (tex != null)
            {
                transform.Find("Image").GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0, 0));
            }
        }

        bool IsLocked(ItemForBuying item, List<int> purchased)
        {
            return item.price > 0 && !purchased.Contains(item.id) && !GlobalVariablesSD.unlockAll;
        }

        void ShowPrice(ItemForBuying item, List<int> purchased)
        {
            Transform price = transform.Find("Price");
            price.GetComponent<Text>().text = item.price.ToString();
            price.gameObject.SetActive(IsLocked(item, purchased));
        }

        /// <summary>
        /// Free and owned items pass. Otherwise SaveMenager.BuyItem takes the coins, or opens the
        /// shop and refuses when they are short.
        /// </summary>
        bool Buy(ItemForBuying item, List<int> purchased, string typeOfItem)
        {
            if (IsLocked(item, purchased) && !SaveMenager.BuyItem(item.id, item.price, typeOfItem))
            {
                return false;
            }
            transform.Find("Price").gameObject.SetActive(false);
            return true;
        }

        public void OnScrollItemClick()
        {
            GameObject sceneCamera = GameObject.Find("SceneCamera");
            ModelMenagerSD modelMenager = sceneCamera.GetComponent<ModelMenagerSD>();
            MaterialMenager materialMenager = sceneCamera.GetComponent<MaterialMenager>();
            AccessoriesMenager accessoriesMenager = sceneCamera.GetComponent<AccessoriesMenager>();
            Shoe shoe = GlobalVariablesSD.currentShoe;

            if (saveItem != null)
            {
                modelMenager.LoadDesign(saveItem);
                modelMenager.LoadFromLastSave();
                // LoadFromLastSave also builds the showcase pair; this hides it again until
                // BuildMode4.
                accessoriesMenager.ResetTint();
            }
            else if (currentAccColor != null)
            {
                accessoriesMenager.SetColorOnCurrentAcc(currentAccColor);
            }
            else if (currentAccessories != null)
            {
                if (Buy(currentAccessories, SaveMenager.purchasedAccessories, "acc"))
                {
                    accessoriesMenager.idOfAccessories = currentAccessories.id;
                    accessoriesMenager.RefreshSelect();
                }
            }
            else if (currentMaterial != null)
            {
                if (Buy(currentMaterial, SaveMenager.purchasedMaterials, "mat"))
                {
                    materialMenager.SetMaterial(currentMaterial, false);
                    foreach (Transform child in transform.parent)
                    {
                        child.Find("Selected").GetComponent<Image>().enabled = child == transform;
                    }
                }
            }
            else if (currentColorCobination != null)
            {
                if (Buy(currentColorCobination, SaveMenager.purchasedColors, "col"))
                {
                    // The pair goes on in the order shown; picking the zone's own pair again
                    // swaps its two colours.
                    SubstanceMaterial zone = shoe.ReturnMaterial(shoe.currentMaterialName);
                    if (zone.idOfCombination == currentColorCobination.id)
                    {
                        RotateColors();
                    }
                    zone.reverseColorsComb = isRotatedColors;
                    materialMenager.ChangeColor(currentColorCobination);
                }
            }
            else if (Buy(currentPart, SaveMenager.purchasedModels, "mod"))
            {
                if (currentFrontShoe != null && shoe.typeOfShoes == "boots")
                {
                    modelMenager.SetFrontShoeBootOnModel(currentFrontShoe);
                }
                else if (currentFrontShoe != null)
                {
                    modelMenager.SetFrontShoeOnModel(currentFrontShoe, false);
                }
                else if (currentBackShoe != null)
                {
                    modelMenager.SetBackShoeOnModel(currentBackShoe);
                }
                else if (currentFrontSole != null)
                {
                    modelMenager.SetFrontSoleOnModel(currentFrontSole, shoe.frontShoe.pointy, false);
                }
                else
                {
                    modelMenager.SetBackSoleOnModel(currentBackSole, shoe.frontShoe.pointy, false);
                }
                modelMenager.RefreshSelectionOfModel();
            }
        }
    }
}

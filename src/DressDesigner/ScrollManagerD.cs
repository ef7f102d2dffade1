/*
 * Runs the dress designer's scrolling picker and the buttons for editing a material. RefreshScroll
 * takes a part name and stores it in GlobalVariables. It then updates the sleeve-matching control,
 * the selected material button, the camera, accessory and tile-holder state. Finally it opens the
 * scroll and calls Refresh, which rebuilds the item buttons from the list that matches
 * GlobalVariables.partToRefresh. RefreshPictursOnThumbs fills the color, pattern and detail
 * buttons from the pattern of the current accessory or dress part. State passes through static
 * GlobalVariables fields and the manager components cached in Start, so Start has to run before
 * the other methods.
 */
namespace DressDesigner{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

	public class ScrollManagerD : MonoBehaviour
    {
        /// <summary>
        /// Set by SetSelectedItem; ClearSelectedItem restores the item's look but leaves this
        /// reference in place.
        /// </summary>
        public GameObject currentSelectedScrollItem;

        CameraMenager cameraMenagerScript;
        AccessoriesMenager accessoriesMenagerScript;
    	MenuMenager menuMenagerScript;
        MaterialMenager materialMenagerScript;

        /// <summary>
        /// When true, RefreshScroll opens the tile holder with the pattern's currentTile. When
        /// false, the tile holder is always closed, and RefreshPictursOnThumbs writes currentTile
        /// into the repeat values of the pattern preview material.
        /// </summary>
        public bool HAS_TILLING;
    	/// <summary>
    	/// Button under ButtonsHolder that now shows its Select image, or null; SelectDeselect and
    	/// DeselectCurrentSelected keep it in step with the images.
    	/// </summary>
    	GameObject selectedMaterialPart;

		/// <summary>
		/// Within this class only backgroundMat1 and backgroundMatSel1 are read, and only for their
		/// shaders, in SetBackgroundMaterial.
		/// </summary>
		public Material backgroundMat1;
        public Material backgroundMat2;
        public Material backgroundMat3;
        public Material backgroundMat4;
        public Material backgroundMat5;
        public Material backgroundMatSel1;
        public Material backgroundMatSel2;
        public Material backgroundMatSel3;
        public Material backgroundMatSel4;
        public Material backgroundMatSel5;

        /// <summary>
        /// Template button; Refresh clones it under its parent, and it survives Refresh's clear
        /// loop as long as it stays inactive, because that loop destroys only active children.
        /// </summary>
        public GameObject scrollItem;
        public GameObject fbNative;
        /// <summary>
        /// Mirrors the last value passed to OpenScroll.
        /// </summary>
        public bool        scrollOpen;


        private static Dictionary<string, int> bp;

        private void Start() {

            // All managers come from the object named "ScriptsHolder"; if it is missing,
            // GameObject.Find returns null and these lookups throw.
            menuMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
            materialMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MaterialMenager>();
            menuMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<MenuMenager>();
            cameraMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<CameraMenager>();
			accessoriesMenagerScript = GameObject.Find("ScriptsHolder").GetComponent<AccessoriesMenager>();
            // An empty accessory type lets ChangeSelectionOnMap highlight dress parts from the
            // start.
            GlobalVariables.typeOfAccessories = string.Empty;
        }

        public void ChangeSelectionOnChoseAccessoriesMap(){
                // Makes the menu's button highlight match the stored accessory type.
                menuMenagerScript.ChangeSelectionOnButtons(GlobalVariables.typeOfAccessories);
        }

        public void RefreshScrollForAccessories(){
                Debug.Log("typeOfAccessories " + GlobalVariables.typeOfAccessories);
                // If partToRefresh already equals the stored type, RefreshScroll skips its main
                // block and only reopens the scroll and rebuilds the items.
                RefreshScroll(GlobalVariables.typeOfAccessories);
        }


        void Update()
        {

        }


        public void DisableMetchSleeves(string typeOfDress){
            // Sleeve parts show the sleeve-matching control. The five material-channel names leave
            // its state unchanged, so a sleeve's control stays visible while its colors, pattern
            // or detail are edited. Every other name hides it, including the empty string that
            // OpenScroll(false) passes.
            if (typeOfDress == "DressRightSleeves" || typeOfDress == "DressLeftSleeves"){
                menuMenagerScript.HideMetchSleeves(false);
            }
            else if (typeOfDress != "RedColor" && typeOfDress != "BlueColor" && typeOfDress != "GreenColor" && typeOfDress != "Pattern" && typeOfDress != "Detail"){
                menuMenagerScript.HideMetchSleeves(true);
            }
        }

        //--------------------------------------Scroll---------------------------------------
        public void ResetColorsAndTextures(){
            // Every child of this object is reset: material slot 0 takes the "Deselected"
            // properties, and slot 1 loses its main texture and bump map. Because these are shared
            // materials, the change reaches every renderer that uses the same material assets.
            foreach (Transform child in this.transform) {
                child.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[0].CopyPropertiesFromMaterial(GlobalVariables.materials["Deselected"]);
                child.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1].mainTexture = null;
                child.Find("Background").GetComponent<MeshRenderer>().sharedMaterials[1].SetTexture("_BumpMap", null);
            }		
        }

        public void SetSelectedItem(GameObject selectedItem){
            // Writes into the shared material, so other renderers that share slot 0 also take the
            // "Selected" look.
            selectedItem.GetComponent<MeshRenderer>().sharedMaterials[0].CopyPropertiesFromMaterial(GlobalVariables.materials["Selected"]);  
            currentSelectedScrollItem = selectedItem;
        }

        public void ClearSelectedItem(GameObject selectedItem){
            selectedItem.GetComponent<MeshRenderer>().sharedMaterials[0].CopyPropertiesFromMaterial(GlobalVariables.materials["Deselected"]);
        }

        /// <summary>
        /// Builds a new Pattern and copies into it, through SetValues, the refToDressMat of the
        /// current accessory. With no accessory it copies from the dress part named by
        /// typeOfDressPart. The matching EditMaterialAccessories or EditMaterialDress button holder
        /// then gets its colors, previews and ID labels from that pattern.
        /// </summary>
        public void RefreshPictursOnThumbs(){

            Pattern shownPattern = new Pattern();
                Transform holderColor = null;

            if (GlobalVariables.currentAccessories != null){
                shownPattern.SetValues(GlobalVariables.currentAccessories.refToDressMat);
                GlobalVariables.currentAccessories.LoadTextures_AO_N();
                holderColor = GameObject.Find("Canvas").transform.Find("EditMaterialAccessories").Find("Holder").Find("ButtonsHolder");
            }
            else{
                shownPattern.SetValues(GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat);  
                GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).LoadTextures_AO_N();
                holderColor = GameObject.Find("Canvas").transform.Find("EditMaterialDress").Find("Holder").Find("ButtonsHolder");
            }

            shownPattern.LoadTextures();
            shownPattern.detailMap.LoadTextures();

            GameObject patternButton = holderColor.Find("Pattern").gameObject;
            GameObject NormalDetail = holderColor.Find("NormalDetail").gameObject;
            GameObject Color1 = holderColor.Find("Color1").gameObject;
            GameObject Color2 = holderColor.Find("Color2").gameObject;
            GameObject Color3 = holderColor.Find("Color3").gameObject;

            // Color1 is always shown. For numOfColors 1, Color2 and Color3 are hidden; for 2,
            // Color2 is shown and colored and Color3 hidden; for 3, both are shown and colored. A
            // value above 3 takes only the ">= 2" branch, so Color3 stays as it was.
            Color1.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = shownPattern.color1.color;


            if (shownPattern.numOfColors==1){
                Color2.SetActive(false);
                Color3.SetActive(false);
            }
            if (shownPattern.numOfColors>=2){
                Color2.SetActive(true);
                Color2.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = shownPattern.color2.color;
                if (shownPattern.numOfColors==2){
                    Color3.SetActive(false);
                }
            }
            if (shownPattern.numOfColors==3){
                Color2.SetActive(true);
                Color3.SetActive(true);
                Color2.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = shownPattern.color2.color;
                Color3.transform.Find("ImageMask").Find("Image").GetComponent<Image>().color = shownPattern.color3.color;
            }               

            // A shared material from GlobalVariables, so the repeat values set here apply to every
            // Image that uses it.
            Material m = GlobalVariables.materials["SriteTilePattern"];
            if (!HAS_TILLING){
                m.SetFloat("RepeatX", shownPattern.currentTile);
                m.SetFloat("RepeatY", shownPattern.currentTile);                   
            }

                // The rect is a square with the texture's height as its side, starting at the
                // bottom-left corner, with a bottom-left pivot. A 512x256 preview therefore shows
                // only its left 256x256 square.
                Sprite patternSprite = Sprite.Create(shownPattern.channelMapPreview, new Rect(0,0, shownPattern.channelMapPreview.height, shownPattern.channelMapPreview.height), new Vector2(0, 0));
                patternButton.transform.Find("ImageMask").Find("Image").GetComponent<Image>().sprite = patternSprite;

                // The detail preview always repeats once on each axis, whatever the HAS_TILLING
                // setting is.
                Material mN = GlobalVariables.materials["SriteTileDetail"];
                mN.SetFloat("RepeatX", 1f);
                mN.SetFloat("RepeatY", 1f); 

                Texture2D tN = shownPattern.detailMap.detailNormalMapPreview;
                Sprite detailSprite = Sprite.Create(tN, new Rect(0,0, tN.height, tN.height), new Vector2(0, 0));
                NormalDetail.transform.Find("ImageMask").Find("Image").GetComponent<Image>().material = mN;                 
                NormalDetail.transform.Find("ImageMask").Find("Image").GetComponent<Image>().sprite = detailSprite;

                // The ID labels for Color2 and Color3 are written only when those buttons are
                // shown, so hidden buttons keep their old text.
                holderColor.Find("NormalDetail").Find("ImageMask").Find("ID").GetComponent<Text>().text = (shownPattern.detailMap.id).ToString();
                holderColor.Find("Pattern").Find("ImageMask").Find("ID").GetComponent<Text>().text = (shownPattern.id).ToString();

                if (shownPattern.numOfColors==3){holderColor.Find("Color3").Find("ImageMask").Find("ID").GetComponent<Text>().text = (shownPattern.color3.id).ToString();}
                if (shownPattern.numOfColors>=2){holderColor.Find("Color2").Find("ImageMask").Find("ID").GetComponent<Text>().text = (shownPattern.color2.id).ToString();}                
                holderColor.Find("Color1").Find("ImageMask").Find("ID").GetComponent<Text>().text = (shownPattern.color1.id).ToString();  
        }



        //--------------------------------------SelectDeselect-------------------------------

            public void SelectMaterialPartToChange(){
                // Maps partToRefresh to a button: Pattern to Pattern, Detail to NormalDetail,
                // RedColor to Color1, GreenColor to Color2, BlueColor to Color3. With no default
                // case, any other name leaves the current button selection untouched.
                GameObject buttonsHolder = null;
                if (GlobalVariables.currentAccessories != null){
                    buttonsHolder = GameObject.Find("Canvas").transform.Find("EditMaterialAccessories").Find("Holder").Find("ButtonsHolder").gameObject;
                }
                else{
                    buttonsHolder = GameObject.Find("Canvas").transform.Find("EditMaterialDress").Find("Holder").Find("ButtonsHolder").gameObject;
                }

                switch (GlobalVariables.partToRefresh) {
                    case "Pattern" :
                        SelectDeselect(buttonsHolder.transform.Find("Pattern").gameObject);                          
                        break;
                    case "Detail" :
                        SelectDeselect(buttonsHolder.transform.Find("NormalDetail").gameObject);                        
                        break;
                    case "RedColor" :
                        SelectDeselect(buttonsHolder.transform.Find("Color1").gameObject);                        
                        break;
                    case "GreenColor" :
                        SelectDeselect(buttonsHolder.transform.Find("Color2").gameObject);
                        break;
                    case "BlueColor" :
                        SelectDeselect(buttonsHolder.transform.Find("Color3").gameObject);                        
                        break;
                }
            }


            public void SelectDeselect(GameObject parent){
                // Deselecting first keeps at most one button showing its Select image; passing the
                // button that is already selected still leaves it selected.
                DeselectCurrentSelected();
                    parent.transform.Find("Deselect").GetComponent<Image>().enabled = false;
                    parent.transform.Find("Select").GetComponent<Image>().enabled = true;
                    selectedMaterialPart = parent;
            }
            public void DeselectCurrentSelected(){
                // Does nothing when no button is selected.
                if (selectedMaterialPart != null){
                    selectedMaterialPart.transform.Find("Deselect").GetComponent<Image>().enabled = true;
                    selectedMaterialPart.transform.Find("Select").GetComponent<Image>().enabled = false;
                    selectedMaterialPart = null;
                }                
            }


        //-----------------------------------Load----------------------------

            public void RefreshLoad() {

                // Rebuilds the Load panel from GlobalVariables.listSaveItem and reuses the child
                // named "LoadButtonEmpty" as the template.
                GameObject content = GameObject.Find("Canvas").transform.Find("Load").Find("Panel").Find("Holder").Find("ScrollRect").Find("Content").gameObject;
                GameObject loadButtonEmpty = content.transform.Find("LoadButtonEmpty").gameObject;

                foreach (Transform child in content.transform) {
                    // DeleteTexture runs on every child, the template included, but only the other
                    // children are destroyed. Unity's Destroy takes effect at the end of the
                    // frame, so the loop over the transform is not disturbed.
                    child.GetComponent<LazyLoadMenuLoad>().DeleteTexture();
                    if (child.name != "LoadButtonEmpty"){
                        Destroy(child.gameObject);
                    }
                }

                foreach (SaveItem saveItem in GlobalVariables.listSaveItem) {
                    GameObject saveButton = Instantiate(loadButtonEmpty);
                        // SetParent keeps the world transform, which is why the local scale is
                        // reset to 1 right after.
                        saveButton.transform.SetParent(content.transform);
                        saveButton.SetActive(true);
                        saveButton.name = "Button_"+ saveItem.indexName;
                        saveButton.transform.localScale = new Vector3(1f,1f,1f);
                    
                    // Each button's ScrollItemD gets its save entry; the name "Button_" plus
                    // indexName is the only other trace of which save it belongs to.
                    saveButton.GetComponent<ScrollItemD>().SetSaveItem(saveItem);                    
                }
            }

            /// <summary>
            /// Called with a part name, or an empty string that updates only the open state. It
            /// swaps the part-specific state only when the part changes and no material animation
            /// is running. Afterwards it always opens the scroll and rebuilds the items.
            /// </summary>
            public void RefreshScroll(string typeOfDressPart) {

            // An empty name never overwrites partToRefreshLast, so OpenScroll(true) brings back
            // the last non-empty part.
            if (typeOfDressPart!=string.Empty){
                GlobalVariables.partToRefreshLast = typeOfDressPart;
            }

            // Asking again for the same part, or asking while a material animates, skips this
            // block; the scroll is then just reopened and refilled. OpenScroll(false) clears
            // partToRefresh, so after closing, the same part passes this check again.
            if (!materialMenagerScript.animateMaterial && GlobalVariables.partToRefresh != typeOfDressPart) {

            DisableMetchSleeves(typeOfDressPart);
            ResetColorsAndTextures();
            // This has to be set before SelectMaterialPartToChange, which reads it to pick the
            // button to highlight.
            GlobalVariables.partToRefresh = typeOfDressPart;
            SelectMaterialPartToChange();

            Material mat = null;
				
            // Accessory parts zoom the camera and record the accessory type. If the accessories
            // manager's changeMesh is false, the accessory being placed is cleared. Otherwise it
            // is filled from the current accessory.
            if (typeOfDressPart == "Rhinestones" || typeOfDressPart == "Ribbons") {

                menuMenagerScript.ChangeSelectionOnButtons(typeOfDressPart);               
                cameraMenagerScript.zoomIn = true;
                GlobalVariables.typeOfAccessories = typeOfDressPart;  
                                
                if (!accessoriesMenagerScript.changeMesh){
                    GlobalVariables.dress.currentAccesoriesForPlaceing = null;
                }
                else{
                    GlobalVariables.dress.currentAccesoriesForPlaceing.SetValuesForInstantiate(GlobalVariables.currentAccessories);
                }                
            } 
            else {
                    // Material channels clear the menu highlight. With HAS_TILLING, the tile
                    // holder opens only for a pattern with more than one color, at the pattern's
                    // currentTile. For example, a three-color pattern with currentTile 4 opens it
                    // at 4, while any channel other than Pattern keeps it closed.
                    menuMenagerScript.ChangeSelectionOnButtons(string.Empty);                 
                    if (typeOfDressPart == "RedColor" || typeOfDressPart == "BlueColor" || typeOfDressPart == "GreenColor" || typeOfDressPart == "Pattern" || typeOfDressPart == "Detail"){
                    
                        if (HAS_TILLING){
                                                    
                        Pattern p = null;

                        if (GlobalVariables.currentAccessories != null){
                            p = GlobalVariables.currentAccessories.refToDressMat;
                        }
                        else{
                            p = GlobalVariables.dress.GetPartOfDress(GlobalVariables.typeOfDressPart).refToDressMat;  
                        }
                                    
                        if (typeOfDressPart == "Pattern"){
                            if (p.numOfColors == 1){
                                menuMenagerScript.OpenTileHolder(false,0);
                            }
                            else{
                              menuMenagerScript.OpenTileHolder(true,p.currentTile);  
                            }                            
                        }
                        else{
                           menuMenagerScript.OpenTileHolder(false,p.currentTile);
                        }                    
                        }
                        if (!HAS_TILLING){
                            menuMenagerScript.OpenTileHolder(false,0);
                        }
                    }
				else{
                    // Any other name counts as a dress part. The accessory state is cleared, the
                    // part becomes typeOfDressPart, and the camera moves in. The material manager
                    // is told only when the dress has that part, since GetPartOfDress can return
                    // null.
                    GlobalVariables.typeOfAccessories = string.Empty;
						GlobalVariables.typeOfDressPart = typeOfDressPart;
					cameraMenagerScript.MoveCameraIn();
					cameraMenagerScript.zoomIn = false;
					GlobalVariables.currentAccessories = null;

	                    menuMenagerScript.HideAddAccessoriesEditMaterial(false);
	                    DressParts d = GlobalVariables.dress.GetPartOfDress(typeOfDressPart);
	                    if (d != null){
		                    materialMenagerScript.ClickedOfMaterial(d.refToMaterial, false, typeOfDressPart);			                					
	                    }					
				}

				// Runs for all three branches; after the accessory branch, typeOfAccessories is
				// not empty, so every highlight on the dress map is turned off.
				ChangeSelectionOnMap();
            }

            OpenScroll(true);
            // Refresh builds from partToRefresh, which OpenScroll(true) has just set to
            // partToRefreshLast.
            Refresh();
          }
        }


        /// <summary>
        /// Clears the old buttons, then clones the template once per entry of the list chosen by
        /// partToRefresh and hands that entry to the clone's LazyLoadManager. Sleeves come from the
        /// current dress top. RedColor uses the accessory color list when the current accessory is
        /// a rhinestone. An unknown name creates no buttons.
        /// </summary>
        public void Refresh() {

            foreach (Transform child in scrollItem.transform.parent) {
                // Skipping inactive children keeps the template, which is also a child of this
                // parent.
                if(child.gameObject.activeSelf)
                Destroy(child.gameObject);
            }

                int i = 0;

                switch (GlobalVariables.partToRefresh) {
                    case "DressBelts" :

                        foreach (Belt s in GlobalVariables.listOfDressBelts) {
                            // Passing true keeps the template's world position, placing each clone
                            // where the template sits.
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().belt = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);      
                        }

                        break;

                    case "DressBottoms" :

                        foreach (DressBottom s in GlobalVariables.listOfDressBottoms) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().dressBottom = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);      
                        }                        

                        break;

                    case "DressTops" :

                        foreach (DressTop s in GlobalVariables.listOfDressTops) {
                            GameObject btn = Instantiate(scrollItem,scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().dressTop = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);                          
                        }

                        break;

                    case "DressRightSleeves" :

					foreach (Sleeve s in GlobalVariables.dress.dressTop.listRightSleeves) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
						btn.GetComponent<LazyLoadManager>().rightSleeve = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }

                        break;

                    case "DressLeftSleeves":

					foreach (Sleeve s in GlobalVariables.dress.dressTop.listLeftSleeves) {
                            GameObject btn = Instantiate(scrollItem,scrollItem.transform.parent, true);
                            btn.SetActive(true);
						btn.GetComponent<LazyLoadManager>().leftSleeve = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }

                        break;

                    case "Ribbons":

                        foreach (Ribbon s in GlobalVariables.listOfRibbons) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().ribbon = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }
						Debug.Log("Ribbons");
                        break;

                    case "Rhinestones":

                        foreach (Rhinestone s in GlobalVariables.listOfRhinestones) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().rhinestone = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }

                        break;

                    case "RedColor" :

                        if (GlobalVariables.currentAccessories != null && GlobalVariables.currentAccessories.isRhinestone){
						    foreach (MaterialColor s in GlobalVariables.listOfColorsForAccessories) {
                                GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                                btn.SetActive(true);
                                btn.GetComponent<LazyLoadManager>().redColor = s;
                                SetBackgroundMaterial(btn, i);
                                i ++;
                                SetNative(i);
                            }
                        }
                        else{
                            foreach (MaterialColor s in GlobalVariables.listOfColors) {
                                GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                                btn.SetActive(true);
                                btn.GetComponent<LazyLoadManager>().redColor = s;
                                SetBackgroundMaterial(btn, i);
                                i ++;
                                SetNative(i);
                            }
                        }

                        break;

                    case "GreenColor" :

                        foreach (MaterialColor s in GlobalVariables.listOfColors) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().greenColor = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }

                        break;

                    case "BlueColor" :

                        foreach (MaterialColor s in GlobalVariables.listOfColors) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().blueColor = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }

                        break;

                    case "Pattern" :

                        foreach (Pattern s in GlobalVariables.listOfPatterns) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().pattern = s;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }

                        break;

                    case "Detail" :

                        foreach (DressMaterial m in GlobalVariables.listOfDetailMaps) {
                            GameObject btn = Instantiate(scrollItem, scrollItem.transform.parent, true);
                            btn.SetActive(true);
                            btn.GetComponent<LazyLoadManager>().dressMaterial = m;
                            SetBackgroundMaterial(btn, i);
                            i ++ ;
                            SetNative(i);
                        }

                        break;
                }

                // Sets the content's x back to 0 so the new list shows from its start.
                Vector3 temp = scrollItem.transform.parent.localPosition;
                temp.x = 0f;
                scrollItem.transform.parent.localPosition = temp;
            }

            void SetNative(int i){
            }

            void SetBackgroundMaterial(GameObject btn, int i) {
                    // Unity's materials property hands back per-renderer copies, so the shader
                    // swap touches only this button. Only the shaders change; the other properties
                    // of both slots stay as they were. The array has to be assigned back for the
                    // change to reach the renderer.
                    Material[] m = btn.transform.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().materials;
                    m[0].shader = backgroundMat1.shader;
                    m[1].shader = backgroundMatSel1.shader;
                    btn.transform.GetChild(1).GetChild(0).GetComponent<MeshRenderer>().materials = m;                                      
            }

//----------------------

        public void OpenScroll(bool open){
            // Closing clears partToRefresh and hides the sleeve-matching control. Opening restores
            // partToRefreshLast, so a later Refresh builds the last non-empty part.
            if (!open){
                GlobalVariables.partToRefresh = string.Empty;
                DisableMetchSleeves(string.Empty);
            }
            else{
                GlobalVariables.partToRefresh = GlobalVariables.partToRefreshLast;
            }

            GameObject scrollMenu = GameObject.Find("Canvas").transform.Find("ScrollMenu").gameObject;
            scrollMenu.SetActive(open);
            // The GameObject's active state, the Menu's IsOpen and scrollOpen are set together so
            // that all three agree.
            scrollMenu.GetComponent<Menu>().IsOpen = open;
            scrollOpen = open; 
        }    
        public void ChangeSelectionOnMap() {
            // Every child of DressMap's Holder except "Background" and "Image" is treated as a
            // part marker. Its first child's Image is turned on only when the child's name equals
            // typeOfDressPart and no accessory type is set. For example, with "DressTops" and no
            // accessory, only the DressTops marker is lit.
            Transform holder = GameObject.Find("Canvas").transform.Find("SelectModels").Find("DressMap").Find("Holder");
            foreach (Transform child in holder.transform) {
                if (child.name != "Background" && child.name != "Image" ){
                    if (GlobalVariables.typeOfDressPart != string.Empty && child.name == GlobalVariables.typeOfDressPart && GlobalVariables.typeOfAccessories == string.Empty){
                        child.GetChild(0).GetComponent<Image>().enabled = true;
                    } 
                    else {
                        child.GetChild(0).GetComponent<Image>().enabled = false;
                    }
                }
            }
        }
    }
 }

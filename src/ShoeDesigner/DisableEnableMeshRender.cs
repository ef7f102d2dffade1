/*
 * Prepares the shoe model and the main menu on Awake. It first walks every descendant of
 * rootOfShoe, cleaning names and setting up renderers and colliders. If no GUI root is assigned,
 * it falls back to the object named UiCanvasMainMenu. It then walks every descendant of that root,
 * attaching ScrollBarDisableRotOfModel to interactive controls and choosing which price element is
 * shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LazyLoadMenuLoad = DressDesigner.LazyLoadMenuLoad;

namespace ShoeDesigner{
public class DisableEnableMeshRender : MonoBehaviour
{
    /// <summary>
    /// Value written to every MeshRenderer.enabled found under rootOfShoe; false hides the model's
    /// meshes.
    /// </summary>
    public bool setOnOf;
    public GameObject rootOfShoe;
    public GameObject rootOfGUI;

    void Awake()
    {
        DisableMeshRenderer(rootOfShoe);
        if(rootOfGUI == null){
            rootOfGUI = GameObject.Find("UiCanvasMainMenu").gameObject;
        } 
        AddScirptToGuiELements(rootOfGUI);
    }

    public void Start(){
        
    }

    public void AddScirptToGuiELements(GameObject root){
        foreach(Transform child in root.transform){
            GameObject go = child.gameObject;
            // Compares by reference against the menu's Background child, which is looked up again
            // for every child. Only that object itself is skipped; the recursive call below still
            // visits its children.
            if(go != GameObject.Find("UiCanvasMainMenu").transform.Find("Background").gameObject){
                if(go.transform.GetComponent<Button>()!=null || go.transform.GetComponent<Slider>()!=null || go.transform.GetComponent<ScrollRect>() != null || go.transform.GetComponent<Scrollbar>() != null){
                    // Controls that carry LazyLoadMenuLoad are left without the extra component.
                    if(go.transform.GetComponent<LazyLoadMenuLoad>() == null){
                        go.AddComponent<ScrollBarDisableRotOfModel>();
                    }
                    
                }
            }
            if(go.name == "Price"){
                go.SetActive(true);
            }
            if(go.name == "PriceIOS"){
                go.SetActive(false);
            }
            
             AddScirptToGuiELements(go); 
        }
      
    }

    public void DisableMeshRenderer(GameObject parent){
        if(parent!=null){
                    
                   foreach(Transform child in parent.transform){
                        GameObject go = child.gameObject;
                         string name = go.name;
                        // Strips trailing whitespace, then each trailing parenthesised suffix and
                        // the spaces before it, repeating for stacked suffixes, so "Heel (1) (2) "
                        // becomes "Heel". Names must be non-empty, and every trailing ')' needs an
                        // earlier '('.
                        while(char.IsWhiteSpace(name[name.Length-1])){
                            name = name.Remove(name.Length-1);
                        }
                        while (name[name.Length-1] == ')'){
                            while (name[name.Length-1] != '('){
                                name = name.Remove(name.Length-1);
                            }
                            name = name.Remove(name.Length-1);
                            while(char.IsWhiteSpace(name[name.Length-1])){
                                name = name.Remove(name.Length-1);
                            }
                        }
                        go.name = name;
                        MeshRenderer meshRenderer = go.GetComponent<MeshRenderer>();
                        if(meshRenderer!=null){
                            meshRenderer.enabled = setOnOf;
                            // GetComponent<Collider> below returns the first collider on the
                            // object, and that collider is switched off.
                            go.AddComponent<MeshCollider>();
                            go.AddComponent<ScrollBarDisableRotOfModel>();
                            go.GetComponent<Collider>().enabled = false;

                        }
                        DisableMeshRenderer(go);
                   }
       }
   
    }
}

}

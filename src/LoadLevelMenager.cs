/*
 * Shows a progress bar while scene index 1 loads asynchronously. Awake first creates a holder
 * object with its component and a copy of the materials prefab, but only when no holder exists
 * yet.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadLevelMenager : MonoBehaviour {

    bool complitedLoading;
    public Image progressBar;
    private AsyncOperation async;
    public GameObject materials;
    
	// Use this for initialization
	void Start () {
        StartCoroutine(LoadALevel(1));
	}
	
    void Awake()
    {
        if (GameObject.Find("ZenvirixCMS") == null)
        {
            var cmsHolder = new GameObject("ZenvirixCMS");
            cmsHolder.AddComponent<ZenvirixCMS>();
            GameObject materialsGameObject = GameObject.Instantiate<GameObject>(materials);
            materialsGameObject.name = "Materials";
            materialsGameObject.transform.SetParent(cmsHolder.transform);

        }
    }

    private void LateUpdate()
    {
        if (async != null && progressBar != null)
        {
            // The bar moves in 0.01 steps toward the load progress inside one frame; once the gap
            // is 0.01 or less it takes the exact progress value.
            while(async.progress - progressBar.fillAmount != 0)
            {
                if (async.progress - progressBar.fillAmount > 0.01f) progressBar.fillAmount += 0.01f;
                else progressBar.fillAmount = async.progress;
            }
        }
    }

    IEnumerator LoadALevel(string levelName)
    {
        // Waits one frame before starting the load, so the scene can draw its first frame before
        // loading begins.
        yield return null;
        async = Application.LoadLevelAsync(levelName);
    }

    IEnumerator LoadALevel(int index)
    {
        yield return null;
        async = Application.LoadLevelAsync(index);
    }
}

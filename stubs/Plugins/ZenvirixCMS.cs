// Stands in for the maker's ads/CMS plug-in: logs each action and survives scene loads.
using UnityEngine;

public class ZenvirixCMS : MonoBehaviour
{
    public static ZenvirixCMS Instance;

    // The share image that ModelMenager.CreateTextures writes.
    public string pathTOImmage;

    void Awake()
    {
        Instance = this;
        pathTOImmage = Application.persistentDataPath + "/SaveForShareFacebookTwiter.png";
        DontDestroyOnLoad(gameObject);
    }

    public void StartCMSAction(string action)
    {
        Debug.Log("ZenvirixCMS: StartCMSAction " + action);
    }

    public void ShowBanner(string name)
    {
        Debug.Log("ZenvirixCMS: ShowBanner " + name);
    }
}

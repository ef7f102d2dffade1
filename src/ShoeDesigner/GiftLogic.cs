/*
 * Grants in-game money for promotional actions and runs a daily reward timer, keeping its state in
 * PlayerPrefs. Start hides the promo buttons whose actions are already recorded, and each hide
 * calls CloseInAPP, which leaves the in-app menu once all three are done. On resume,
 * OnApplicationPause pays pending rewards and restarts the timer chain: GetServerTime, then
 * CheckGiftLogic, then GetServerTime again, then ChecklNotificationDailyRewards. That last step
 * re-arms itself through ReciveNotificationDailyRewards.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


namespace ShoeDesigner{

public class GiftLogic : MonoBehaviour {
    
	public void Start () 
    {
        DisableDownloadInstall();
        DisableVisitPage();
        DisableFacebookButton();
    }
	
	public void CloseInAPP(){
		// All three promo actions must be recorded: a stored "FacebookLoged" string that parses to
		// true, a visitedPage key, and a key for the last arrDownloadInstall entry. bool.Parse
		// requires the stored string to read True or False.
		if (PlayerPrefs.HasKey("FacebookLoged") && bool.Parse(PlayerPrefs.GetString("FacebookLoged")) && PlayerPrefs.HasKey("visitedPage") && PlayerPrefs.HasKey(GlobalVariablesSD.arrDownloadInstall[GlobalVariablesSD.arrDownloadInstall.Length-1])) {
            MenuManager menuManager = GameObject.Find("UiCanvasMainMenu").GetComponent<MenuManager>();
            if(menuManager.CurrentMenu.name=="InAppAndroid"){
                menuManager.BackToLastMenu();
            }
            GameObject.Find("HolderMoneyAndroid").transform.Find("Button").gameObject.SetActive (false);
            GameObject.Find("HolderMoneyAndroid").GetComponent<Button>().interactable = false;
        }    
	}

	void OnApplicationPause(bool pauseStatus)
	{
        if(!pauseStatus){
            this.StopCoroutine("ReciveNotificationDailyRewards");
            this.StopCoroutine("GetServerTime");
            this.StartCoroutine(GetServerTime("checkAll"));
        }
        // Rewards flagged before the app went to the background are paid here once, and their
        // flags are reset to 0. The visitedPage key itself stays, so its button remains hidden.
        if(PlayerPrefs.HasKey("DownLoadInstall") && PlayerPrefs.GetInt("DownLoadInstall") == 1){
            SaveMenager.AddMoney(100);
            PlayerPrefs.SetInt("DownLoadInstall",0);
            PlayerPrefs.Save();
        }
		if(PlayerPrefs.HasKey("visitedPage")){
			if(PlayerPrefs.GetInt("visitedPage")==1){
				SaveMenager.AddMoney(50);
				PlayerPrefs.SetInt("visitedPage",0);
			}
			PlayerPrefs.Save();
		}
	}

    private IEnumerator GetServerTime(string mode){
        yield return null;
        string filePath = GlobalVariablesSD.serverTimePath;
        string result = string.Empty;
            // The time is taken from the local clock as a current-culture string, which
            // ChecklNotificationDailyRewards later reads back with DateTime.Parse.
            result = System.DateTime.Now.ToString();
        if (result!=string.Empty) {
        GlobalVariablesSD.serverDateTime = result;
            switch (mode){
                case "checkAll":
                    CheckGiftLogic();
                    break;
                case "checkDaily":
                    ChecklNotificationDailyRewards();
                    break;
            
            }
		}
    }

    public void CheckGiftLogic(){
        if(GlobalVariablesSD.serverDateTime!="----"){
            // The first check records the current time as the reward start, so the first reward
            // falls due one durationMultiPlicator period later.
            if(!PlayerPrefs.HasKey("lastDailyRewards")){
                PlayerPrefs.SetString("lastDailyRewards",GlobalVariablesSD.serverDateTime);
            }
            this.StartCoroutine(GetServerTime("checkDaily"));
        }

    }

    private void ChecklNotificationDailyRewards(){
        int remainingSec = 1;
        System.DateTime dtLastDailyRewards = System.DateTime.Parse(PlayerPrefs.GetString("lastDailyRewards"));
        System.DateTime dtAddDuration = dtLastDailyRewards.AddSeconds(GlobalVariablesSD.durationMultiPlicator);
        System.DateTime dtServerTime = System.DateTime.Parse(GlobalVariablesSD.serverDateTime);
        Debug.Log("COMPARE  "+dtLastDailyRewards.ToString()+"+++++++++++++++"+dtServerTime.ToString());
        Debug.Log(dtAddDuration.ToString());
        // CompareTo returns 1 only when the current time is past the due time. Example: a last
        // reward at 10:00:00 plus 86400 seconds is due at 10:00:00 the next day. At 09:59:30 the
        // remaining time is 30, so the wait is 31 seconds, which lands past the due time.
        if(dtServerTime.CompareTo(dtAddDuration) == 1){
            Debug.Log("Show daily");
        }else{
            remainingSec = (int)(dtAddDuration-dtServerTime).TotalSeconds;
            Debug.Log("remainingSec "+remainingSec);
            this.StopCoroutine("ReciveNotificationDailyRewards");
            this.StartCoroutine("ReciveNotificationDailyRewards",remainingSec+1);
            
        }
    }
    private IEnumerator ReciveNotificationDailyRewards(int secDuration){
        Debug.Log("Cekam za daily "+secDuration);
        // After the wait the check runs again, so the timer keeps re-arming until the due time has
        // passed.
        yield return new WaitForSeconds(secDuration);
        this.StartCoroutine(GetServerTime("checkDaily"));
    }
	
	public void VisitPage(bool visitPage){
		string activateUrl;
		if(visitPage){
			activateUrl = GlobalVariablesSD.visitPageUrl;
			if(activateUrl!=string.Empty){
				this.StartCoroutine(OpenUrl(activateUrl));
				PlayerPrefs.SetInt("visitedPage",1);
				PlayerPrefs.Save();
				DisableVisitPage();
			}
		}else{
			activateUrl = GlobalVariablesSD.rateUrlANDROID;
			this.StartCoroutine(OpenUrl(activateUrl));
			PlayerPrefs.SetInt("ratedApp",1);
			PlayerPrefs.Save();
		}
	}

	public void DownloadInstall(){
		string downloadInstallUrl = Parser.GetUrlDownloadInstall();
		// Parser signals that no URL is available with the literal string "null".
		if(downloadInstallUrl!="null"){
			this.StartCoroutine(OpenUrl(downloadInstallUrl));
			Debug.Log("Otvara url "+downloadInstallUrl);
			// The URL itself becomes a PlayerPrefs key; DisableDownloadInstall and CloseInAPP test
			// only the key for the last arrDownloadInstall entry.
			PlayerPrefs.SetInt(downloadInstallUrl,1);
			PlayerPrefs.SetInt("DownLoadInstall",1);
			PlayerPrefs.Save();
			DisableDownloadInstall();
			}
	}

	public void DisableVisitPage(){
		if(PlayerPrefs.HasKey("visitedPage")){
			GameObject visitPageButton = GameObject.Find("UiCanvasMainMenu").transform.Find("InAppAndroid").Find("Background").Find("MenuHolder").Find("MenuGrid").Find("VisitPageButton").gameObject;         
			visitPageButton.SetActive(false);
			CloseInAPP();
		} 
	}
	
	public void DisableFacebookButton(){
        Debug.Log("DisableFacebookButton()");
		if(PlayerPrefs.HasKey("FacebookLoged") && bool.Parse(PlayerPrefs.GetString("FacebookLoged"))){
			GameObject facebookButton = GameObject.Find("UiCanvasMainMenu").transform.Find("InAppAndroid").Find("Background").Find("MenuHolder").Find("MenuGrid").Find("FacebookLoginButton").gameObject;         
			facebookButton.SetActive(false);
			CloseInAPP();
		} 
	}
	
	public void DisableDownloadInstall(){
		if(PlayerPrefs.HasKey(GlobalVariablesSD.arrDownloadInstall[GlobalVariablesSD.arrDownloadInstall.Length-1])){
			GameObject downloadButton = GameObject.Find("UiCanvasMainMenu").transform.Find("InAppAndroid").Find("Background").Find("MenuHolder").Find("MenuGrid").Find("DownloadButton").gameObject;         
			downloadButton.SetActive(false);
			CloseInAPP();
		} 
	}
	
	public void RemoveDownloadInstallFromPlayerPrefs(){
		foreach (string str in GlobalVariablesSD.arrDownloadInstall)
		{
			PlayerPrefs.DeleteKey(str);
		}
	}
	
	private IEnumerator OpenUrl(string url){
			WWW www =new WWW(url);
			yield return www;
			// The browser opens only if the URL could be fetched first. Callers set their
			// PlayerPrefs flags without waiting for this result.
			if (www.error == null) {
				Application.OpenURL(url);
			}else{
				Debug.Log("WWW Error: "+www.error);
			}
	}
    
}

}

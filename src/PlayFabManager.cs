using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.AdminModels;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using System.IO;

public class PlayFabManager : MonoBehaviour
{

	private string PlayFabId;
	private bool isImageDownloaded;
	private int howManyLoad=0;
	private int imageQuantity=0;

	[SerializeField] private string Key;

	[SerializeField] private CustomAdsManager customAdsManager;  
	private List<ContentInfo> contentInfoList;
	private string contentVersionKey = "Version";
	private HttpRequest fileRequest;
	private int contentIndex = 0;
	private bool canDownloadContent=false;
	[SerializeField] private PadController padController;

	void Awake(){
		canDownloadContent = false;
	}

	void Start(){
		TVAppController.DeviceTypeChecked += StartLoadPlayFab;
		SA_Singleton<TVAppController>.Instance.CheckForATVDevice ();
	}

	private void StartLoadPlayFab()
	{
		#if UNITY_IOS
		if(!SA_Singleton<TVAppController>.Instance.IsRuningOnTVDevice)
		{
		#endif
			Invoke ("LoadContent", 3.0f);
		#if UNITY_IOS
		}
		#endif

		TVAppController.DeviceTypeChecked -= StartLoadPlayFab;
	}

	private void LoadContent(){
		fileRequest = gameObject.AddComponent<HttpRequest>();
		fileRequest.OnRequestFinished += SaveImageOnDisc;
		contentIndex = 0;
		howManyLoad = 0;
		IsLoadFirstTime ();
		LoginToPlayFab ();
	}

	void Update(){
		if (canDownloadContent && contentIndex <= contentInfoList.Count - 1) {
			canDownloadContent = false;
			GetContentDownloadURL (contentInfoList.ElementAt (contentIndex).Key);
		} 
	}

	private bool IsLoadFirstTime(){
		if (PlayerPrefsAdapter.GamesInfoJSON == string.Empty && PlayerPrefsAdapter.PlayFabJosnString == string.Empty) {
			return true;
		} else {
			return false;
		}
	}
		
	public void LoginToPlayFab()
	{
		PlayFabSettings.TitleId = "YOUR_TITLE_ID";
		PlayFabSettings.DeveloperSecretKey = "YOUR_DEVELOPER_SECRET_KEY";
		Login (PlayFabSettings.TitleId);
	}

	private void Login(string titleId)
	{
		var request = new LoginWithCustomIDRequest
		{ TitleId = titleId,
			CreateAccount = true,
			CustomId = SystemInfo.deviceUniqueIdentifier };
		PlayFabClientAPI.LoginWithCustomID(request, result => {
			GetGamesInfo ();
		}, 
			error => { Debug.Log ("Error logging in player with custom ID:");  Debug.Log(error.ErrorMessage); });
	}

	private void GetContentDownloadURL(string key)
	{
		var getContentDownloadUrlRequest = new GetContentDownloadUrlRequest
		{
			Key = key
		};

		PlayFabClientAPI.GetContentDownloadUrl(getContentDownloadUrlRequest, OnGetContentDownloadURLSuccess, error => {
			OnPlayFabError (error);
			contentIndex++;
			canDownloadContent = true;
		});
	}


	private void OnGetContentDownloadURLSuccess(GetContentDownloadUrlResult result)
	{
		Debug.Log (string.Format ("Endpoint URL Recieved: {0}", result.URL));
		GetContentDownloadUrlRequest request = (GetContentDownloadUrlRequest)result.Request;
		GetFile (result.URL, request.Key);
	}
		
	//Download files one by one
	public void GetFile(string URL, string fileName)
	{
		fileRequest.SendRequest(URL, 60f);
	}

	//Load button ads after download
	private void LoadButtonAfterDownload(){
		if (howManyLoad == imageQuantity) {
			customAdsManager.LoadButtonAdsAfterDownload ();
		} 
	}

	private void OnPlayFabError(PlayFabError error)
	{
		Debug.LogWarning(string.Format("ERROR: [{0}] -- {1}", error.Error, error.ErrorMessage));
	}

	private void GetContentListJSON()
	{
		GetContentListRequest request = new GetContentListRequest ();
		PlayFabAdminAPI.GetContentList(request, OnGetContentListSuccess, OnPlayFabError);
	}

	private void OnGetContentListSuccess(GetContentListResult result)
	{
		if (PlayerPrefsAdapter.PlayFabContentVersion != PlayerPrefsAdapter.PlayFabVersion) {
			PlayerPrefsAdapter.PlayFabContentVersion = PlayerPrefsAdapter.PlayFabVersion;
			PlayerPrefsAdapter.PlayFabJosnString = SimpleJson.SerializeObject (result);
			imageQuantity = result.Contents.Count;
			contentInfoList = new List<ContentInfo>();
			foreach (var content in result.Contents)
			{
				contentInfoList.Add(content);
			}
			canDownloadContent = true;
		}
	}

	//Save every image after download, load button if all downloaded
	private void SaveImageOnDisc(){
		string errorMessage = fileRequest.p_errorMessage;
		bool noError = fileRequest.p_error == HttpRequest.RequestError.NONE;

		try {
			if (noError) {
				File.WriteAllBytes (Application.persistentDataPath + contentInfoList.ElementAt (contentIndex).Key.Substring (contentInfoList.ElementAt (contentIndex).Key.IndexOf ('/')), fileRequest.p_fileData);
				Debug.Log (contentInfoList.ElementAt (contentIndex).Key);
				howManyLoad++;
			}

		} catch (System.Exception e) {
			noError = false;
			errorMessage = e.Message;
		}

		if (!noError) {
			Debug.LogWarning (errorMessage);
		}	
		contentIndex++;
		canDownloadContent = true;
		LoadButtonAfterDownload ();
	}
		
	private void GetGamesInfo()
	{
		var request = new GetTitleDataRequest();
		List<string> keys = new List<string>();
		keys.Add(Key);
		keys.Add (contentVersionKey);
		request.Keys = keys;
		PlayFabClientAPI.GetTitleData(request, OnGetTitleDataSuccess, OnPlayFabError);
	}

	private void OnGetTitleDataSuccess(GetTitleDataResult result)
	{
		//Check saved JSON string and the new one from PlayFab. Replace if JSON string is different
		if (PlayerPrefsAdapter.GamesInfoJSON != result.Data [Key]) {
			PlayerPrefsAdapter.GamesInfoJSON = result.Data [Key];
		} 

		//Check saved JSON content version and the new one from PlayFab. Replace if version is different
		if (PlayerPrefsAdapter.PlayFabVersion != result.Data [contentVersionKey]) {
			PlayerPrefsAdapter.PlayFabVersion = result.Data [contentVersionKey];
		}
		GetContentListJSON ();
	}
}

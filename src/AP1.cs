/*
 * Developer panel actions wired to UI buttons. Visible shows or hides the panel and sets
 * Settings.DeveloperMode. The other public methods change local saved state (money, experience,
 * PlayerPrefs, the "status_acc" entry), load a scene, or broadcast an "ActionADM" RPC through the
 * PhotonView on "MAINMP". Several of them read the "InputFieldCountAP1/Text" field as their
 * numeric input, and those that rewrite saved data end by quitting the application.
 */
using UnityEngine;

public class AP1 : MonoBehaviour {
	
	public GameObject ButtonOpen;
	
	public void Visible(bool _visible){
		if(_visible){
			// Marks the parent object to survive scene loads, so the panel stays available in
			// later scenes.
			DontDestroyOnLoad(gameObject.transform.parent.gameObject);
			ButtonOpen.SetActive(true);
			GetComponent<Reporter>().Visible();
			Settings.DeveloperMode = true;
		}else{
			ButtonOpen.SetActive(false);
			Settings.DeveloperMode = false;
			// Only this component is removed; the GameObject and its Reporter stay.
			Destroy(gameObject.GetComponent<AP1>());
		}
	}
	
	void Update(){
	}

	public void AddMoney(int amount){
		// An amount of 0 means the value is read from the input field. If the field is empty, a
		// message is shown and MoneyTransaction.AddMoney still runs with 0. int.Parse throws on
		// text that is not an integer.
		if(amount == 0){
			if(GameObject.Find("InputFieldCountAP1/Text").GetComponent<UnityEngine.UI.Text>().text.Length > 0){
				amount = int.Parse(GameObject.Find("InputFieldCountAP1/Text").GetComponent<UnityEngine.UI.Text>().text);
			}else{
				OpenMessage(1);
			}
		}
		MoneyTransaction.AddMoney(amount, true);
	}
	
	public void PrefsDelete(){
		PlayerPrefs.DeleteAll();
		Application.Quit();
	}
	
	public void ReloadGame(){
		Application.Quit();
	}
	
	public void AddExp(){
		GameObject.Find("MAIN").GetComponent<ProfileManager>().AddExp(500);
	}
	
	public void Premium(){
		PrefsJSON.Set("other", "status_acc", "777wsdSq2ZZzx");
		Application.Quit();
	}
	
	public void APUIDelete(){
		Destroy(gameObject.transform.Find("CanvasReport").gameObject);
		Destroy(gameObject.transform.Find("CanvasAP").gameObject);
		Destroy(gameObject);
	}
	
	public void LoadLevelID(){
		if(GameObject.Find("InputFieldCountAP1/Text").GetComponent<UnityEngine.UI.Text>().text.Length > 0){
			int level_id = int.Parse(GameObject.Find("InputFieldCountAP1/Text").GetComponent<UnityEngine.UI.Text>().text);
			CloseWindow();
			// level_id is a build index; for example, the text "3" loads the scene at build index
			// 3.
			Application.LoadLevel(level_id);
		}else{
			OpenMessage(1);
		}
	}
	
	public void ChangeCopyProfileID(){
		GameObject.Find("InputFieldCountAP1").GetComponent<UnityEngine.UI.InputField>().text = 
			GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>()._profileId;
	}
	
	void OpenMessage(int id=0){
		switch(id){
			case 1:
				new MobileNativeMessage("Введите число", "Укажите число >= 0 в поле 'Count'");
			break;
			case 2:
				new MobileNativeMessage("Введите число", "Укажите число < "+GameObject.Find("MAIN").GetComponent<MainScript>().CarsPrefabs.Length+" в поле 'Count'");
			break;
		}	
	}
	
	public void OpenWindow(){
		transform.Find("CanvasAP/Window").gameObject.SetActive(true);
		transform.Find("CanvasAP/ButtonOpen").gameObject.SetActive(false);
	}
	public void CloseWindow(){
		transform.Find("CanvasAP/Window").gameObject.SetActive(false);
		transform.Find("CanvasAP/ButtonOpen").gameObject.SetActive(true);
	}
	
	public void KickPlayer(int _player_id){
		// Sent to all clients with the target id; only the client whose PhotonNetwork.player.ID
		// matches acts on it, in DataSend.ActionADM.
		GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ActionADM", PhotonTargets.All, _player_id, "kick");
	}
	
	public void VoiceMutePlayer(int _player_id){
		GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ActionADM", PhotonTargets.All, _player_id, "voicemute");
	}
	
	public void ChatMutePlayer(int _player_id){
		GameObject.Find("MAINMP").GetComponent<PhotonView>().RPC("ActionADM", PhotonTargets.All, _player_id, "chatmute");
	}
}

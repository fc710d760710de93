using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings on MAIN. The settings page calls the Change methods: "show" (-1 for quality) only
/// shows the stored value, any other argument changes it and stores it in the save
/// (player/volume, player/vibrate, player/settings_pack, player/local_name; the language in
/// PlayerPrefs "Lang").
/// </summary>
public class Settings : MonoBehaviour {
	public static bool log = false;			//отладочный вывод в консоль
	public static bool DeveloperMode;		//включается AP1 для тестеров
	public bool volume_player = true;		//голоса других игроков

	[Header ("Страница настроек")]
	public Text VolumeText;
	public Text VibrateText;
	public Text LangText;
	public Button[] QualityButtons;			//кнопка i вызывает ChangeQuality(i)
	[Header ("Смена ника (меню и профиль)")]
	public InputField[] NickFields;

	// Stored settings apply on every scene start.
	void Start () {
		SetParams ();
	}

	//Звук: любой аргумент кроме "show" переключает
	public void ChangeVolume(string action){
		if (action != "show") {
			PrefsJSON.Set ("player", "volume", PrefsJSON.GetBool ("player", "volume") ? "false" : "true");
			AudioListener.volume = PrefsJSON.GetBool ("player", "volume") ? 1 : 0;
		}
		VolumeText.text = "" + Lang.mess [PrefsJSON.GetBool ("player", "volume") ? "on." : "off."];
	}

	//Вибрация: любой аргумент кроме "show" переключает
	public void ChangeVibrate(string action){
		if (action != "show") {
			PrefsJSON.Set ("player", "vibrate", PrefsJSON.GetBool ("player", "vibrate") ? "false" : "true");
		}
		VibrateText.text = "" + Lang.mess [PrefsJSON.GetBool ("player", "vibrate") ? "on." : "off."];
	}

	/// <summary>
	/// A level sets QualitySettings and is stored; the button of the stored level is shown as
	/// chosen by being the one not interactable.
	/// </summary>
	public void ChangeQuality(int level){
		if (level != -1) {
			PrefsJSON.Set ("player", "settings_pack", "" + level);
			QualitySettings.SetQualityLevel (level);
		}
		int curr = PrefsJSON.GetInt ("player", "settings_pack");
		for (int i = 0; i < QualityButtons.Length; i++) {
			QualityButtons [i].interactable = (i != curr);
		}
	}

	/// <summary>
	/// Any argument but "show" moves to the next of Lang.count_lang languages, after the last back
	/// to 0, and reloads the texts: the page values and every active Localize text.
	/// </summary>
	public void ChangeLanguage(string action){
		if (action != "show") {
			int lang = PlayerPrefs.GetInt ("Lang") + 1;
			if (lang >= Lang.count_lang) {
				lang = 0;
			}
			PlayerPrefs.SetInt ("Lang", lang);
			Lang.SelectLang ();

			foreach (Localize text in FindObjectsOfType<Localize> ()) {
				text.Start ();
			}
			ChangeVolume ("show");
			ChangeVibrate ("show");
		}
		LangText.text = "" + Lang.mess ["lang"];
	}

	/// <summary>
	/// "show" puts the stored nick into the nick fields. Any other argument is the new nick: 3 to
	/// 10 characters are stored, shown on the profile and sent to the server; other lengths are
	/// refused with a message.
	/// </summary>
	public void ChangeNick(string nick){
		if (nick == "show") {
			for (int i = 0; i < NickFields.Length; i++) {
				NickFields [i].text = PrefsJSON.GetString ("player", "local_name");
			}
		} else if (nick.Length >= 3 && nick.Length <= 10) {
			PrefsJSON.Set ("player", "local_name", nick);
			BrainCloudUnity.GallaRelMainMenu gallarel = GameObject.Find ("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu> ();
			gallarel.NickShow.text = nick;
			gallarel.UpdateNick ();
			new MobileNativeMessage (Lang.mess ["information"] + "", Lang.mess ["nick_change_success"] + "");
		} else {
			new MobileNativeMessage (Lang.mess ["error"] + "", Lang.mess ["e_nick_length"] + "");
		}
	}

	//Применение всех сохраненных настроек
	public void SetParams(){
		AudioListener.volume = PrefsJSON.GetBool ("player", "volume") ? 1 : 0;
		QualitySettings.SetQualityLevel (PrefsJSON.GetInt ("player", "settings_pack"));
		Lang.SelectLang ();
	}
}

/*
 * Redeems a bonus code typed into the bonus page. SendCode reads the input field, shows the
 * preloader and starts a web request, and Update polls that request every frame until it finishes.
 * getbonus_bool is false only while a request is waiting to be handled, so each response is
 * processed once; Start must run before Update so there is a request to poll. A good reply is
 * unwrapped, parsed as JSON, and either turned into a localized error message or applied as money,
 * car unlocks and upgrades, special flags and levels, then shown in a native dialog.
 */
using UnityEngine;
 using SimpleJSON;
 using System;
using UnityEngine.UI;

public class BonusCode : MonoBehaviour {

	private string url_server = "http://api.zenleria.ru/index.php/";
	private WWW www_getbonus;
	private JSONNode jsonBonus;
	/// <summary>
	/// True when no response is waiting; SendCode clears it and Update sets it back once the
	/// finished request is handled, whatever the outcome.
	/// </summary>
	private bool getbonus_bool;
	
	private string code;
	private string message;

	void Start() {
		// Gives Update a non-null request to poll before any code is sent; because getbonus_bool
		// is already true, its result is never handled.
		www_getbonus = new WWW("");
		getbonus_bool = true;
	}

	public void SendCode() {
		GameObject.Find("Canvas").transform.Find("BonusCodePage").Find("Window").Find("Preloader").gameObject.SetActive(true);
		code = "" + GameObject.Find("Canvas").transform.Find("BonusCodePage/Window/InputField/Text").GetComponent<Text>().text;
		// The code goes into the query string exactly as typed, with no URL encoding.
		www_getbonus = new WWW(url_server + "bonus/get?&game=com.zenleria.dot2&code=" + code);
		// Clearing the flag arms Update for this request, and resetting message keeps text from an
		// earlier redemption out of this one.
		getbonus_bool = false;
		message = "";
	}

	void Update() {
		if(www_getbonus.isDone && !getbonus_bool && www_getbonus.error != null) {
			GameObject.Find("Canvas").transform.Find("BonusCodePage").Find("Window").Find("Preloader").gameObject.SetActive(false);
			getbonus_bool = true;
			new MobileNativeMessage("" + Lang.mess["error"], "" + www_getbonus.error);
		}
		if(www_getbonus.isDone && !getbonus_bool && www_getbonus.error == null) {
			GameObject.Find("Canvas").transform.Find("BonusCodePage").Find("Window").Find("Preloader").gameObject.SetActive(false);
			getbonus_bool = true;

			// Replies of three characters or fewer get no dialog, although the preloader has
			// already been hidden above.
			if(www_getbonus.text.Length > 3) {
				// Backslashes are removed and Substring(1, Length - 2) drops the first and last
				// characters, so the JSON is read from inside one outer wrapping character on each
				// side.
				string response = www_getbonus.text.Replace("\\", "");
				jsonBonus = JSON.Parse("" + response.Substring(1, response.Length - 2));

				if(jsonBonus["error"] != null) {
					// The error value may arrive quoted, so quotes are stripped before int.Parse;
					// a non-numeric value makes int.Parse throw here.
					switch(int.Parse(jsonBonus["error"].ToString().Replace("\"", ""))) {
					case -2: {message = "" + Lang.mess["warning_none_db_code"]; break;}
					case -3: {message = "" + Lang.mess["warning_rewrite_code"]; break;}
					case -4: {message = "" + Lang.mess["error_4"]; break;}
					default: {message = "" + Lang.mess["unknown_error"]; break;}
					}

					if(Settings.log) print(message);

					new MobileNativeMessage("" + Lang.mess["information"], "" + message);
				}
				else {
					// Any parsed reply without an error key counts as a redeemed code, so the
					// achievement is unlocked before the rewards are read.
					Achievement.Unlock(11);
					JSONNode bonus = jsonBonus["Bonus"];

					if(bonus["amount_money"] != null) {
						MoneyTransaction.AddMoney(int.Parse(bonus["amount_money"].ToString().Replace("\"", "")), true);
						message = Lang.mess["you_will_be_credited"] + " " + (string)bonus["amount_money"] + " " + Lang.mess["money"].ToString().ToLower() + ".\n\n";
					}

					if(bonus["data_d"] != null) {
						string data = bonus["data_d"].ToString().Replace("\"", "");
						string car_id;

						// A value longer than three characters is read as carId_upgrade, e.g.
						// "3_full" marks car 3 bought and sets all six upgrade keys to their top
						// values; a shorter value such as "3" only marks the car bought.
						if(data.Length > 3) {
							car_id = data.Split('_')[0];
							string upgrade = data.Split('_')[1];
							PrefsJSON.Set("cars", car_id, "buy", "true");

							switch(upgrade) {
							case "full": {
								PrefsJSON.Set("cars", car_id, "wheel", "7");
								PrefsJSON.Set("cars", car_id, "brake", "10");
								PrefsJSON.Set("cars", car_id, "tuning", "5");
								PrefsJSON.Set("cars", car_id, "transmis", "10");
								PrefsJSON.Set("cars", car_id, "power", "10");
								PrefsJSON.Set("cars", car_id, "rope", "10");
								break;}
							case "transmission": {PrefsJSON.Set("cars", car_id, "transmis", "10"); break;}
							case "power": {PrefsJSON.Set("cars", car_id, "power", "10"); break;}
							case "brake": {PrefsJSON.Set("cars", car_id, "brake", "10"); break;}
							case "tuningbody": {PrefsJSON.Set("cars", car_id, "tuning", "5"); break;}
							case "wheel": {PrefsJSON.Set("cars", car_id, "wheel", "7"); break;}
							case "rope": {PrefsJSON.Set("cars", car_id, "rope", "10"); break;}
							}

							// The upgrade name also selects the localized line, looked up as
							// upgrade + "_max".
							message = message + Lang.mess["for"] + " " + Lang.mess["cara"] + " '" + Lang.mess["car_" + car_id] + "'\n" + Lang.mess["activated"] + ": \n-" + Lang.mess[upgrade + "_max"];
						}
						else {
							car_id = data;
							PrefsJSON.Set("cars", car_id, "buy", "true");
							message = message + Lang.mess["activated"] + ": \n-" + Lang.mess["carcycle"] + " " + Lang.mess["car_" + car_id];
						}
					}

					if(bonus["other"] != null) {
						switch("" + bonus["other"].ToString().Replace("\"", "")) {
						case "license_ok": {
							PrefsJSON.Set("other", "license_ok", "1");
							GameObject.Find("Canvas").transform.Find("PlayPage").Find("Window").Find("Multiplayer").GetComponent<Button>().interactable = true;
							// The two line breaks go before the earlier message text, not after
							// it.
							message = "\n\n" + message + "Вам активирована лицензионная версия игры";
							break;}
						case "all_delete": {
							// Wipes every stored PlayerPrefs key and asks the application to quit.
							PlayerPrefs.DeleteAll();
							Application.Quit();
							break;}
						}
					}

					if(bonus["level"] != null) {
						int level = int.Parse(bonus["level"].ToString().Replace("\"", ""));
						// The level is raised through the ProfileManager on the object named MAIN,
						// so that object must exist in the current scene.
						GameObject.Find("MAIN").GetComponent<ProfileManager>().AddLevel(level);
						message = message + "Ваш уровень увеличен на " + level + "ур.";
					}

					new MobileNativeMessage("" + Lang.mess["information"], "" + message);
				}
			}
		}
	}
}

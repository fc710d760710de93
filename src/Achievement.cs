/*
 * Tracks staged achievements, pays a coin award for each stage and builds the scrollable
 * achievement list. Each achievement's completed-stage count and accumulated progress are kept in
 * the player's saved data. Other code calls the static Unlock and AddProgress, which find the
 * object named "Achievements" and forward to this instance; AddProgressScript unlocks a stage once
 * accumulated progress reaches that stage's target. The nested JsonForAchiv holds one
 * value/progress pair per entry of achievements, by the same index, and writes them back after
 * every change. It is created lazily on first use, so calls made before Start still see loaded
 * data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Achievement : MonoBehaviour {
	[Header ("Лист")]
	public GameObject achiv_list;
	[Header ("Кнопка")]
	public Transform achiv_btn;
	[Header ("Список достижений")]
	public Sprite icon_default;
	public GameObject block_prefab;
	public RectTransform content;
	public Text countText;
	[Header ("Окно информации")]
	public AchivInfoWindow infoWindow;

	/// <summary>
	/// Indexed by achievement id. Entry 0 is the level-up achievement: UnlockScript treats it
	/// specially and the list view skips it. Each entry's data holds its stages in order, each with
	/// an award and, for Progress types, a target sum.
	/// </summary>
	public List<Achiev> achievements = new List<Achiev> ();
	/// <summary>
	/// Totals rebuilt by ShowListScript: stages available across all listed achievements, and
	/// stages completed; their ratio drives the slider.
	/// </summary>
	private int real_count_achiv;
	private int real_count_achiv_active;
	/// <summary>
	/// Saved state; null until Initialization or SetPrefs runs.
	/// </summary>
	private JsonForAchiv json;

	/// <summary>
	/// Requires a scene object named "Achievements" carrying this component.
	/// </summary>
	public static void Unlock (int achiv_id) { //Разблок ачивки
		GameObject.Find("Achievements").GetComponent<Achievement>().UnlockScript(achiv_id);
	}
	/// <summary>
	/// Shows the unlock banner for the next stage and pays its award. Nothing happens once every
	/// stage is done (CheckIsActive), or for a disabled achievement other than 0.
	/// </summary>
	public void UnlockScript(int achiv_id) {
		if (!CheckIsActive (achiv_id)) { //Если не открыт ещё
			// Level-up: this method does not advance the stage counter here, so each level-up pays
			// the award of the same stage.
			if (achiv_id == 0) {
				achiv_btn.Find ("Title").GetComponent<Text> ().text = "" + Lang.mess ["сongratulations"];
				achiv_btn.Find ("Name").GetComponent<Text> ().text = "" + Lang.mess ["new_up_level"] + ": " + PrefsJSON.GetString ("player", "level");
				MoneyTransaction.AddMoney (achievements [achiv_id].data [json.Get(achiv_id)].award, true);
			} else {
				if (!achievements [achiv_id].isEnable) {
					return;
				} else {
					achiv_btn.Find ("Title").GetComponent<Text> ().text = "" + Lang.mess ["an_achievement"];
				}
				// The banner names the stage being completed, read before the counter moves.
				// Example: with 1 of 3 stages done, the title uses stage number 1, the counter
				// becomes 2 and data[1].award is paid.
				achiv_btn.Find ("Name").GetComponent<Text> ().text = GetTitleForAchiv (achiv_id, json.Get(achiv_id));
				json.Set (achiv_id, json.Get (achiv_id) +1);
				MoneyTransaction.AddMoney (achievements [achiv_id].data [json.Get(achiv_id)-1].award, true);
			}
			if (achievements [achiv_id].ico != null) { //Добавление иконки
				achiv_btn.Find ("Image/Icon").GetComponent<Image> ().sprite = achievements [achiv_id].ico;
			} else {
				achiv_btn.Find ("Image/Icon").GetComponent<Image> ().sprite = icon_default;
			}
			// Texts and icon are set first so the banner appears with the new content.
			achiv_btn.GetComponent<Animator> ().SetTrigger("Show");

		}
	}

	/// <summary>
	/// Resolves the localized title for a stage count: 0 uses "achiv_{index}"; otherwise the
	/// nearest "achiv_{index}_{n}" with n not above valNumber. Example: index 3, valNumber 2, only
	/// "achiv_3_1" present gives that title; with none present it falls back to "achiv_3".
	/// </summary>
	string GetTitleForAchiv (int index, int valNumber) {
		if (valNumber == 0) return (string)Lang.mess ["achiv_" + index];
		if (Lang.mess.ContainsKey("achiv_" + index + "_" + valNumber ))
			return (string)Lang.mess ["achiv_" + index + "_" + valNumber];
		else
			return GetTitleForAchiv (index, valNumber - 1);
	}
	/// <summary>
	/// Rebuilds the list from scratch each time it opens.
	/// </summary>
	public void ShowListScript() {
		real_count_achiv = 0;
		real_count_achiv_active = 0;
		// Destroy takes effect at the end of the frame, so children stay in place while this loop
		// indexes them.
		for (int i = 0; i < content.transform.childCount; i++) {
			Destroy (content.transform.GetChild (i).gameObject);
		}
		// Starts at 1: the level-up achievement 0 is not listed.
		for (int i = 1; i < achievements.Count; i++) {
			if (achievements [i].isEnable == true) {
				GameObject achiv_block = Instantiate (block_prefab);
				achiv_block.GetComponent<RectTransform> ().SetParent (content);
				achiv_block.GetComponent<RectTransform> ().localScale = new Vector3 (1, 1, 1);
				// Number of completed stages; also the index of the next stage to earn.
				int val = json.Get (i);  

				// Multi-stage achievements show their completed count, e.g. "Title (2)".
				achiv_block.transform.FindChild ("Text/Title").GetComponent<Text> ().text = GetTitleForAchiv (i, val) + (achievements [i].data.Count > 1 ? " (" + val + ")" : "");

				// Completed: the normal icon, the award text hidden, and a Progress description
				// quoting the last stage's target data[val-1].sum.
				if (CheckIsActive (i) == true) {
					if (achievements [i].ico) { 
						achiv_block.transform.FindChild ("Ico/Icon").GetComponent<Image> ().sprite = achievements [i].ico;
					} else {
						achiv_block.transform.FindChild ("Ico/Icon").GetComponent<Image> ().sprite = icon_default;
					}
					achiv_block.transform.FindChild ("Text/Award").GetComponent<Text> ().text = "" + Lang.mess ["done"];
					achiv_block.transform.FindChild ("Text/Award").gameObject.SetActive (false);
					if (achievements [i].type == AchievType.Progress) {
						if(Lang.mess.ContainsKey("achiv_" + i + "_desc_2"))
							achiv_block.transform.FindChild ("Text/Descript").GetComponent<Text> ().text = "" + Lang.mess ["achiv_" + i + "_desc"] + " " + achievements [i].data[val-1].sum + " " + Lang.mess ["achiv_" + i + "_desc_2"];
						else
							achiv_block.transform.FindChild ("Text/Descript").GetComponent<Text> ().text = "" + Lang.mess ["achiv_" + i + "_desc"];
					 
					} else
						achiv_block.transform.FindChild ("Text/Descript").GetComponent<Text> ().text = "" + Lang.mess ["achiv_" + i + "_desc"];
				} else {
					// Not completed: the alternate icon and the next stage's award data[val] in
					// coins.
					if (achievements [i].ico_2) {
						achiv_block.transform.FindChild ("Ico/Icon").GetComponent<Image> ().sprite = achievements [i].ico_2;
					} else {
						achiv_block.transform.FindChild ("Ico/Icon").GetComponent<Image> ().sprite = icon_default;
					}
					achiv_block.transform.FindChild ("Text/Award").GetComponent<Text> ().text = "" + achievements [i].data [val].award + " " + Lang.mess ["coin"];

					if (achievements [i].type == AchievType.Progress) {
						achiv_block.transform.FindChild ("Ico(progress)").gameObject.SetActive (true);
						achiv_block.transform.FindChild ("Ico").gameObject.SetActive (false);
						if(Lang.mess.ContainsKey("achiv_" + i + "_desc_2"))
							achiv_block.transform.FindChild ("Text/Descript").GetComponent<Text> ().text = "" + Lang.mess ["achiv_" + i + "_desc"] + " " + achievements [i].data [val].sum + " " + Lang.mess ["achiv_" + i + "_desc_2"];
						else
							achiv_block.transform.FindChild ("Text/Descript").GetComponent<Text> ().text = "" + Lang.mess ["achiv_" + i + "_desc"];
						
						// Fraction of the next stage's target reached. Example: progress 30 of sum
						// 120 gives 0.25, shown as "25%" and as a quarter fill.
						float val_2 = json.GetProgress(i)/ achievements [i].data [val].sum;
						achiv_block.transform.FindChild ("Ico(progress)/Icon/Text").GetComponent<Text> ().text = "" + Mathf.FloorToInt (val_2 * 100) + "%";
						achiv_block.transform.FindChild ("Ico(progress)/Icon/Image (1)").GetComponent<Image> ().fillAmount = val_2;
					} else {
						achiv_block.transform.FindChild ("Ico").gameObject.SetActive (true);
						achiv_block.transform.FindChild ("Ico(progress)").gameObject.SetActive (false);
						achiv_block.transform.FindChild ("Text/Descript").GetComponent<Text> ().text = "" + Lang.mess ["achiv_" + i + "_desc"];
					}
				}
				// val counts completed stages, so the header reads completed stages over total
				// stages, not achievements.
				real_count_achiv_active += val;
				real_count_achiv += achievements [i].data.Count;
				achiv_block.AddComponent<Button>();
				// The texts are read from the block when clicked, so the info window shows
				// whatever the block displays then.
				achiv_block.GetComponent<Button>().onClick.AddListener(() => { //Окно информации о достижении
					ShowInfoAchiv (""+achiv_block.transform.FindChild("Text/Title").GetComponent<Text>().text, ""+achiv_block.transform.FindChild ("Text/Descript").GetComponent<Text> ().text, achiv_block.transform.FindChild ("Text/Award").GetComponent<Text>().text, achiv_block.transform.FindChild ("Ico/Icon").GetComponent<Image> ().sprite);
				});
			}
		}
		countText.text = real_count_achiv_active + "/" + real_count_achiv;
		// Casts keep the ratio fractional instead of using integer division.
		countText.transform.GetComponentInChildren<Slider>().value = (float)real_count_achiv_active/ (float)real_count_achiv;
	}

	public void ShowInfoAchiv(string title,string description,string award, Sprite _sprite) {
		infoWindow.gameObject.SetActive (true);
		infoWindow.Show (title, description, award, _sprite);
	}
	public void HideInfoAchiv() {
		infoWindow.gameObject.SetActive (false);
	}

	/// <summary>
	/// True once every stage is done, when the completed count is at least the stage count. It
	/// initializes the saved state first, so it also works before Start has run.
	/// </summary>
	private bool CheckIsActive (int id) {
		Initialization ();
		return json.Get (id) >= achievements[id].data.Count;
	}

	void Initialization () {
		if (json == null)
			json = new JsonForAchiv (achievements);
	}
	void Start () {
		Initialization ();
		// Counts consecutive "car_1", "car_2", … keys in the language table and sets that count as
		// achievement 7's first-stage target. Example: keys up to "car_12" present gives sum 12.
		// The element is read into a local, changed and written back. If all 49 keys exist, the
		// target is left as configured.
		for (int i = 1; i < 50; i++) {
			if (!Lang.mess.Contains ("car_" + i)) {
				AData data = achievements [7].data [0];
				data.sum = i - 1;
				achievements [7].data [0] = data;
				break;
			}
		}
	}

	/// <summary>
	/// Same lookup as Unlock.
	/// </summary>
	public static void AddProgress (int achiev_id,float value) {
		GameObject.Find ("Achievements").GetComponent<Achievement> ().AddProgressScript (achiev_id, value);
	}
	public void AddProgressScript (int index, float value) {
		if (!CheckIsActive (index)) {
			json.AddProgress(index, value);
			// Progress is not reset by an unlock, so each stage's target is compared with the
			// running total. Example: targets 10 and 50 unlock stage 1 at 10 and stage 2 at 50
			// accumulated.
			if (json.GetProgress(index) >= achievements [index].data [json.Get (index)].sum) {
				UnlockScript (index);
			}
		}
	}

	/// <summary>
	/// Discards the loaded state and returns a default save string with every stage count and
	/// progress at zero, e.g. "0:0_0:0" for a normal, a Progress and a normal achievement; the new
	/// json holds the same defaults but is not saved here.
	/// </summary>
	public string SetPrefs () {
		json = new JsonForAchiv ();
		return json.SetPrefs (achievements);
	}
	public void ShowAchievementList() {
		achiv_list.SetActive (true);
		ShowListScript ();
	}
	public void HideAchievementList() {
		achiv_list.SetActive (false);
	}
	/// <summary>
	/// Per-achievement save state, stored under PrefsJSON "player"/"achiev" as colon-separated
	/// entries "value" or "value_progress".
	/// </summary>
	class JsonForAchiv {
		private achivDataJson[] data;
		public JsonForAchiv () {}
		/// <summary>
		/// Starts from defaults so entries missing from the save stay at zero. A PlayerPrefs key
		/// "achiev" means the older compressed-JSON format: it is migrated instead and the colon
		/// string is not read.
		/// </summary>
		public JsonForAchiv (List<Achiev> achievs) {
			SetPrefs (achievs);
			if (PlayerPrefs.HasKey ("achiev")) { //Проверка: новая система
				NewSystemSaveData ();
				return;
			}
			string[] parse = PrefsJSON.GetString ("player", "achiev").Split (new char[] { ':' });
			for (int i = 0; i < data.Length && i < parse.Length; i++) {
				// A save with fewer entries keeps fresh ones for the achievements added since.
				data [i].Set (parse [i]);
			} 
		}
		public bool IsInit() {
			return data != null;
		}
		/// <summary>
		/// Allocates one entry per achievement; Progress types start at 0, others at -1, which
		/// marks no progress in ToString and GetProgress.
		/// </summary>
		public string SetPrefs (List<Achiev> achievs) {
			data = new achivDataJson [achievs.Count];
			string end = string.Empty;
			for (int i = 0; i < data.Length; i++) {
				data [i].value = 0;
				if (achievs[i].type == AchievType.Progress) {
					data [i].progress = 0;
					end += "0_0";
				} else {
					data [i].progress = -1;
					end += "0";
				}
				if (i != data.Length - 1)
					end += ':';
			}
			return end;
		}
		/// <summary>
		/// Reads keys "0", "1", … from the compressed Base64 JSON, writes everything in the current
		/// format, then deletes the old key so migration runs only once.
		/// </summary>
		public void NewSystemSaveData () {
			SimpleJSON.JSONClass jsonClass = SimpleJSON.JSONNode.LoadFromCompressedBase64(PlayerPrefs.GetString("achiev")) as SimpleJSON.JSONClass;
			for (int i = 0; i < data.Length; i++) {
				if (jsonClass [""+i] != null) data [i].Set(jsonClass [""+i]);
			}
			Save();
			PlayerPrefs.DeleteKey ("achiev");
		}
		struct achivDataJson {
			public int value;
			public float progress;
			/// <summary>
			/// Parses "2_35.5" to value 2, progress 35.5; "2" alone gives progress -1.
			/// </summary>
			public void Set (string jText) {
				string[] jParse = jText.Split (new char[] { '_' });
				value = int.Parse (jParse [0]);
				if (jParse.Length != 1) {
					progress = float.Parse (jParse [1]);
				} else {
					progress = -1;
				}
			}
			/// <summary>
			/// Inverse of Set; a negative progress is left out, so "2" round-trips as "2".
			/// </summary>
			public override string ToString () {
				return "" + value + (progress >= 0 ? "_" + progress : "");
			}
		}
	
		public int Get(int index) {
			return data [index].value;
		}
		/// <summary>
		/// Returns -1, and logs a line, for entries without progress.
		/// </summary>
		public float GetProgress (int index) {
			if (data [index].progress >= 0)
				return data [index].progress;
			print ("Этой строчки не должно было быть");
			return -1;
		}
		/// <summary>
		/// Every change is written to the save at once.
		/// </summary>
		public void Set (int index, int _value) {
			data [index].value = _value;
			Save ();
		}
		public void AddProgress (int index, float _value) {
			data [index].progress += _value;
			Save ();
		}
	

		/// <summary>
		/// Rewrites the whole list on each call.
		/// </summary>
		void Save () {
			string end = string.Empty;
			for (int i = 0; i < data.Length; i++) {
				end += data [i].ToString ();
				if (i != data.Length - 1)
					end += ':';
			}
			PrefsJSON.Set ("player", "achiev", end);
		}
	} 
}

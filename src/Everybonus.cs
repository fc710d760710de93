/*
 * Grants a daily login bonus. Start requests the server time, Update polls until the request
 * succeeds, and Next compares that time's day number with the one stored under other/every_time.
 * Exactly one day later continues the streak, more than one restarts it at day 1, and the same day
 * gives nothing; both paying cases store the new time and open the bonus window, which pays 1000
 * coins per streak day up to 6000.
 */
using UnityEngine;
using UnityEngine.UI;

public class Everybonus : MonoBehaviour {

	public GameObject Win;

	public Sprite[] MoneyIcon = new Sprite[2];

	private WWW www_getdate;
	/// <summary>
	/// Set once the time has been handled so that Next runs only once; after an error it stays
	/// false, and the finished request is never handled.
	/// </summary>
	private bool getdate_bool;	// получаем дату
	
	void Start () {
		www_getdate = new WWW("http://api.zenleria.ru/time.php");
	}
	
	void Update () {
		if(www_getdate.isDone && !getdate_bool) {
			if(www_getdate.error == null) {
				getdate_bool = true;
				Next(www_getdate.text);
			}
		}
	}

	void Next(string _date) {
		// Both values are read as seconds and cut to whole days by integer division, e.g. 190000
		// and 100000 give days 2 and 1, so result is 1.
		int every = Mathf.RoundToInt(int.Parse(_date) / 60 / 60 / 24);
		int every_time = Mathf.RoundToInt(PrefsJSON.GetInt("other","every_time") / 60 / 60 / 24);
		int result = every - every_time;

		// With nothing stored yet, the time is saved and no bonus is paid.
		if(PrefsJSON.GetInt("other", "every_time") == 0) {
			result = 0;
			PrefsJSON.Set("other", "every_time", ""+_date);
		}

		if(result == 1) {
			PrefsJSON.Set("other", "every_time", ""+_date);
			int day = PrefsJSON.GetInt("other","every_days") + 1;
			PrefsJSON.Set("other","every_days", ""+day);
			ShowBonusWin();
		}
		else if (result > 1) {
			PrefsJSON.Set("other", "every_time", ""+_date);
			PrefsJSON.Set("other","every_days", "1");
			ShowBonusWin();
		}
	}
	
	private void ShowBonusWin() {
		Win.SetActive(true);
		// Streak day 1 maps to index 0, and longer streaks are clamped, e.g. a 9-day streak uses
		// index 5 and pays 6000.
		int day = PrefsJSON.GetInt("other","every_days") - 1;
		if(day < 0) day = 0;
		if(day > 5) day = 5;

		int[] array = new int[6];
		array[0] = 1000;
		array[1] = 2000;
		array[2] = 3000;
		array[3] = 4000;
		array[4] = 5000;
		array[5] = 6000;

		int[] array_val = new int[6];
		array_val[0] = 1;
		array_val[1] = 2;
		array_val[2] = 3;
		array_val[3] = 4;
		array_val[4] = 5;
		array_val[5] = 6;
		
		for (int i = 0; i < 6; i++) {
			// Days up to and including today get the second icon.
			if(day >= i) {
				Win.transform.Find("window/day ("+i+")/IconAward").GetComponent<Image>().sprite = MoneyIcon[1];
			}

			Win.transform.Find("window/day ("+i+")/CountAward").GetComponent<Text>().text = ""+array_val[i]+"k";
		}
		
		Win.transform.Find("window/Curr/CountAward").GetComponent<Text>().text = ""+array_val[day]+"k";
		
		MoneyTransaction.AddMoney(array[day], false);
	}
	
	public void CloseWinBonus() {
		Win.SetActive(false);
	}
}

/*
 * Sells permanent bonuses for in-game coins. Bonus remembers the chosen action and opens a
 * confirmation popup, and Buy charges 5000 coins and sets the matching flag. CheckCatalog then
 * removes shop entries whose flags are set, so a bought bonus no longer shows. Actions map to
 * flags as bonus0 money_x, bonus1 power, bonus2 fuel and bonus3 wheelpower.
 */
using UnityEngine;

public class MonetShop : MonoBehaviour {
	public GameObject ContentMonetShop;

	string action_buy;
	string action_value;

	/// <summary>
	/// Entries are found by child name under ContentMonetShop; names match the flag names except
	/// that wheelpower uses "wheel_power".
	/// </summary>
	public void CheckCatalog() {
		if(PrefsJSON.GetBool("bonus","wheelpower")) {
			if(ContentMonetShop.transform.Find("wheel_power")){
				Destroy(ContentMonetShop.transform.Find("wheel_power").gameObject);
			}
		}

		if(PrefsJSON.GetBool("bonus","money_x")) {
			if(ContentMonetShop.transform.Find("money_x")){
				Destroy(ContentMonetShop.transform.Find("money_x").gameObject);
			}
		}

		if(PrefsJSON.GetBool("bonus","power")) {
			if(ContentMonetShop.transform.Find("power")){
				Destroy(ContentMonetShop.transform.Find("power").gameObject);
			}
		}

		if(PrefsJSON.GetBool("bonus","fuel")) {
			if(ContentMonetShop.transform.Find("fuel")){
				Destroy(ContentMonetShop.transform.Find("fuel").gameObject);
			}
		}
	}
	
	public void Bonus(string action) {
		action_buy = action;
		// The popup is page 16 of MainMenu.Pages, and its text uses the localized action +
		// "_title" string.
		GameObject POP = GameObject.Find("MAIN").GetComponent<MainMenu>().Pages[16];
		POP.transform.Find("win/Text").GetComponent<UnityEngine.UI.Text>().text = ""
			+Lang.mess["you_are_sure"]+": '"+Lang.mess[""+action+"_title"]+"'?";
		GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("popup_bonus");
	}
	
	public void Buy() {
		// pass becomes true only when DeleteMoney refuses the charge, which opens the
		// not-enough-money page instead of the success dialog.
		bool pass = false;
	
		switch(action_buy) {
			case "bonus3" : {
			if(MoneyTransaction.DeleteMoney(5000)) {
				PrefsJSON.Set("bonus", "wheelpower", "true");
			}
			else {
				pass = true;
			}
			break;}

			case "bonus0" : {
			if(MoneyTransaction.DeleteMoney(5000)) {
				PrefsJSON.Set("bonus", "money_x", "true");
			}
			else {
				pass = true;
			}
			break;}

			case "bonus1" : {
			if(MoneyTransaction.DeleteMoney(5000)) {
				PrefsJSON.Set("bonus", "power", "true");
			}
			else {
				pass = true;
			}
			break;}

			case "bonus2" : {
			if(MoneyTransaction.DeleteMoney(5000)) {
				PrefsJSON.Set("bonus", "fuel", "true");
			}
			else {
				pass = true;
			}
			break;}
		}

		if(!pass) {
			GameObject.Find("MAIN").GetComponent<MainMenu>().ClosePage();
			new MobileNativeMessage(""+Lang.mess["information"], ""+Lang.mess["buy_success"]);
		}
		else {
			GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("none_money");
		}

		CheckCatalog();
	}
}

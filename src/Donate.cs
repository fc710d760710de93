/*
 * Handles in-app purchases through the Android billing client. LoadStoreGP registers the product
 * list and event handlers and starts connecting, after which purchase, consume and connect events
 * drive the flow. Every grant path first checks the purchase against the embedded RSA public key
 * with Verify. Products that isConsume treats as consumable (coin packs and the avatar) are
 * consumed first and granted in OnProductConsumed, while cars are granted at once through Unlock.
 * Buy also re-grants a product already owned, RecoveryBuy does the same for the whole inventory,
 * and Unlock maps a product id to coins, a car or the avatar and refreshes the current scene.
 */
using UnityEngine;
using System.Security.Cryptography;
using System;
using UnityEngine.UI;

public class Donate : MonoBehaviour {

	public Text[] PriceText;

	private string[] moneyArr;

	/// <summary>
	/// Public key in .NET XML form, passed to Verify with each purchase's JSON and signature.
	/// </summary>
	private string rsa_key = "<RSAKeyValue><Modulus>hmH5nedchk2ENObxC/oJtTH1Kpc4aB1Rz8Zu+jcJeMyYA4YTXQ5aJ/Qmk76/X3KNgag4hxJh33gHQFfG6x/Gs5OukACoYScTXeX+TdatCITSD5gz4ZpUSIg3k+8bCu8xUmE7ZlNIvnlUx6nqfUJ6AV2mO3awihdt2YxX2L9OKppFJmti2I62kj8v8VXdgxQUYFW9cwgc7rdV8EGJjXj1gamKwblJsUyIGSYfGgCB0t728yl+1z7m03/iTCr8183bQlKNLHsaIgVj6HqvTs++ENw/XhZeMVA8X/idiQ5oEXmxxVUEu0NsWItKcFCeem+qWcXBbsjvY9bL6wIDJvpkEw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

	/// <summary>
	/// Product id kept while the client connects; OnBillingConnected calls Buy again with it when
	/// its length is over one.
	/// </summary>
	private string buy_later_id = "";
	private bool cheater;

	public static bool end_operation = true;

	void Awake () {
		
	}

	public void RecoveryBuy() {
		if(AndroidInAppPurchaseManager.Client.IsConnected == false) {
			LoadStoreGP();
		}
		
		for(int i = 0; i < AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count; i++) {
			if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].SKU)
				&& Verify(AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].OriginalJson, AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].Signature, rsa_key)) {
				
				// Coin packs and the avatar are consumed here and granted later in
				// OnProductConsumed; cars are not consumed and are granted directly.
				if(isConsume(AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].SKU)) {
					AndroidInAppPurchaseManager.Client.Consume(AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].SKU);
				}
				else {
					Unlock(AndroidInAppPurchaseManager.Client.Inventory.Purchases[i].SKU);
				}
			}
		}
	}
	
	private void LoadStoreGP() {
		end_operation = true;
		// Index order matters: isConsume treats indices 6 to 16 as cars, so index 17, the avatar,
		// counts as consumable.
		moneyArr = new string[18];
		moneyArr[0] = "monets0";
		moneyArr[1] = "monets1";
		moneyArr[2] = "monets2";
		moneyArr[3] = "monets3";
		moneyArr[4] = "monets4";
		moneyArr[5] = "monets5";
		moneyArr[6] = "car1";
		moneyArr[7] = "car2";
		moneyArr[8] = "car3";
		moneyArr[9] = "car4";
		moneyArr[10] = "car5";
		moneyArr[11] = "car6";
		moneyArr[12] = "car7";
		// The eighth car's product id has an underscore; Buy maps "car8" to it.
		moneyArr[13] = "car_8";
		moneyArr[14] = "car9";
		moneyArr[15] = "car10";
		moneyArr[16] = "car11";
		moneyArr[17] = "avatar";

		for(int i = 0; i < moneyArr.Length; i++) {
			AndroidInAppPurchaseManager.Client.AddProduct(moneyArr[i]);
		}
			
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

		// OnBillingConnected removes itself when it fires, so it runs once per connection attempt.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.Client.Connect();
	}
	
	/// <summary>
	/// Returns the verification result for the first inventory purchase with this SKU, or false
	/// when no purchase matches.
	/// </summary>
	private bool IsPurchaseVerified(string sku) {
		for(int i = 0; i < AndroidInAppPurchaseManager.Client.Inventory.Purchases.Count; i++) {
			var purchase = AndroidInAppPurchaseManager.Client.Inventory.Purchases[i];
			if(purchase.SKU == sku) {
				return Verify(purchase.OriginalJson, purchase.Signature, rsa_key);
			}
		}
		return false;
	}

	/// <summary>
	/// Needs moneyArr filled by LoadStoreGP. Returns false only for the car ids at indices 6 to 16;
	/// coin packs, the avatar and any other id count as consumable.
	/// </summary>
	private bool isConsume(string _action) {
		for(int i = 6; i < 17; i++) {
			if(moneyArr[i] == _action) {
				print("машина");
				return false;
			}
		}
		return true;
	}

	public void Buy(string action) {

		if(action == "car8") {
			action = "car_8";
		}

		// The notice tells the player to buy the same item again if it was not credited; the
		// owned-product branch below turns that second purchase into a re-grant without a new
		// charge.
		new MobileNativeMessage("Информация", "Если по каким то причинам вам не зачислены средства, нажмите купить еще раз этот товар и он активируется вам бесплатно");
		buy_later_id = "";
		// When disconnected, the id is stored and connecting starts; the check below still runs on
		// the current inventory, and OnBillingConnected calls Buy again with the stored id.
		if(AndroidInAppPurchaseManager.Client.IsConnected == false) {
			buy_later_id = action;
			LoadStoreGP();
		}

		if(AndroidInAppPurchaseManager.Client.Inventory.IsProductPurchased(action)) {

			if(IsPurchaseVerified(action)) {
				if(isConsume(action)) {
					AndroidInAppPurchaseManager.Client.Consume(action);
				}
				else {
					Unlock(action);
				}
			}
		}
		else {
			// A random payload string is built and sent with the purchase request; nothing in this
			// class reads it back.
			string playerid = "312ds-" + UnityEngine.Random.Range(0, 999) + "-ffAAsfr4dd-" + UnityEngine.Random.Range(0, 999) + "-43dsav31Vvsdaw-" + UnityEngine.Random.Range(0, 999) + "-e312d3";
			AndroidInAppPurchaseManager.Client.Purchase(action, playerid);
		}
	}
	
	public void Unlock(string _productIdentifier) {
		Achievement.Unlock(9);
		// scene selects which objects get refreshed: 1 for Garage, 0 for MainMenu and for any
		// other scene.
		int scene = 0;
		switch(Application.loadedLevelName) {
		case "MainMenu":{scene = 0;break;}
		case "Garage":{scene = 1;break;}
		default:{scene = 0;break;}
		}
		
		string title = AndroidInAppPurchaseManager.Client.Inventory.GetProductDetails(_productIdentifier).Title;
		int _monet = 0;
		int _car_id = 0;
		switch(_productIdentifier) {
		// Coin amount per pack, e.g. "monets2" grants 400000 coins.
		case "monets0":{_monet = 40000;break;}
		case "monets1":{_monet = 200000;break;}
		case "monets2":{_monet = 400000;break;}
		case "monets3":{_monet = 850000;break;}
		case "monets4":{_monet = 1700000;break;}
		case "monets5":{_monet = 3400000;break;}
		case "car1":{_car_id = 1;break;}
		case "car2":{_car_id = 2;break;}
		case "car3":{_car_id = 3;break;}
		case "car4":{_car_id = 4;break;}
		case "car5":{_car_id = 5;break;}
		case "car6":{_car_id = 6;break;}
		case "car7":{_car_id = 7;break;}
		case "car_8":{_car_id = 8;break;}
		case "car9":{_car_id = 9;break;}
		case "car10":{_car_id = 10;break;}
		case "car11":{_car_id = 11;break;}

		case "avatar":{
			// The avatar id comes from the donate_avatar_id pref, which is deleted once it has
			// been applied.
			PrefsJSON.Set("player", "avatar", ""+PlayerPrefs.GetInt("donate_avatar_id"));
			new MobileNativeMessage("Информация", "Выбранная аватарка успешно куплена");
			GameObject.Find("MAIN").GetComponent<ProfilePage>().ClosePrivewAvatar();
			GameObject.Find("Avatars").GetComponent<Avatars>().ShowAvatar(false);
			PlayerPrefs.DeleteKey("donate_avatar_id");
			
			string aj = "{ \"avatar\" : \""+GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar+"\" }";
			// The selected avatar is sent to BrainCloud as summary friend data in a one-field JSON
			// object, with no callbacks.
			BrainCloud.BrainCloudClient.Instance.PlayerStateService.UpdateSummaryFriendData(""+aj, null, null, null);
			break;}
		}

		// At most one of _monet and _car_id is positive; the avatar case leaves both at zero, so
		// neither branch below runs for it.
		if(_monet > 0) {
			MoneyTransaction.AddMoney(_monet, true);
			if(scene == 0) GameObject.Find("MAIN").GetComponent<MainMenu>().UpBar("refresh", "");
			if(scene == 1) GameObject.Find("Cars").GetComponent<ls_garagemain>().UpdateCost();
			new MobileNativeMessage(""+Lang.mess["donate_title"], Lang.mess["donate_text"]+": " + _monet + " " + Lang.mess["monet"]);
		}
		else if(_car_id > 0) {
			// Each car purchase also raises the player level by one.
			if(scene == 0) GameObject.Find("MAIN").GetComponent<ProfileManager>().AddLevel(1);
			if(scene == 1) GameObject.Find("Cars").GetComponent<ProfileManager>().AddLevel(1);

			PrefsJSON.Set("cars", ""+_car_id, "buy", "true");
			
			if(scene == 0) {
				GameObject.Find("MAIN").GetComponent<MainMenu>().ClosePage();
				GameObject.Find("MAIN").GetComponent<MainMenu>().OpenPage("select_car");
			}
			
			if(scene == 1) {
				GameObject.Find("Cars").GetComponent<ls_garagemain>().OpenDonateCar(_car_id);
			}
			
			new MobileNativeMessage(""+Lang.mess["donate_title"], Lang.mess["donate_car_buy"]+": " + Lang.mess["car_"+_car_id]+".");
		}
	}

	public void FAQ() {
		new MobileNativeMessage(""+Lang.mess["faq"], ""+Lang.mess["faq_text"]);
	}

	/// <summary>
	/// Checks an RSA signature over the UTF-8 bytes of the purchase JSON using SHA-1. Any
	/// exception, e.g. a malformed key or a signature that is not valid Base64, is caught and
	/// reported as false.
	/// </summary>
	public static bool Verify(string purchaseJson, string base64Signature, string xmlPublicKey) {
		using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider()) {
			try {
				rsaProvider.FromXmlString(xmlPublicKey);
				var signatureBytes = Convert.FromBase64String(base64Signature);
				var sha = new SHA1Managed();
				var dataBytes = System.Text.Encoding.UTF8.GetBytes(purchaseJson);
				return rsaProvider.VerifyData(dataBytes, sha, signatureBytes);
			}
			catch (Exception) {
			}
			return false;
		}
	}

	public void DetectCheater() {

		Application.Quit();
	}

	/// <summary>
	/// A successful purchase whose signature fails verification calls DetectCheater, which quits
	/// the application; unsuccessful results do nothing.
	/// </summary>
	private void OnProductPurchased(BillingResult result) {
		if(result.isSuccess) {
			if(Verify(result.purchase.OriginalJson, result.purchase.Signature, rsa_key)) {

				if(isConsume(result.purchase.SKU)) {
					AndroidInAppPurchaseManager.Client.Consume(result.purchase.SKU);
				}
				else {
					Unlock(result.purchase.SKU);
				}
			}
			else {
				DetectCheater();
			}

		}
		else {

		}
	}
	
	/// <summary>
	/// A successful consume is what grants coin packs and the avatar, so a failed consume grants
	/// nothing.
	/// </summary>
	private void OnProductConsumed(BillingResult result) {
		if(result.isSuccess) {
			Unlock(result.purchase.SKU);
		}
		else {
		}
	}

	private void OnBillingConnected(BillingResult result) {
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if(result.isSuccess) {
			AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;

			// A stored id means Buy ran while disconnected; it is replayed now that the connection
			// is up.
			if(buy_later_id.Length > 1) {
				Buy(buy_later_id);
			}
		}
	}

	private void OnRetriveProductsFinised(BillingResult result) {
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
		
		// PriceText needs at least six labels; each one shows the price and currency code of the
		// inventory product at the same index.
		for(int i = 0; i < 6; i++) {
			PriceText[i].text = ""+AndroidInAppPurchaseManager.Client.Inventory.Products[i].Price + " " + AndroidInAppPurchaseManager.Client.Inventory.Products[i].PriceCurrencyCode;
		}
	}

	/// <summary>
	/// Same verify, then consume or unlock flow as OnProductPurchased, but static, so it reaches
	/// the instance through the Donate component on MAIN; a failed check just returns.
	/// </summary>
	private static void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase) {
		if(!Verify(purchase.OriginalJson, purchase.Signature, GameObject.Find("MAIN").GetComponent<Donate>().rsa_key)) {
			return;
		}
		if(GameObject.Find("MAIN").GetComponent<Donate>().isConsume(purchase.SKU)) {
			AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
		}
		else {
			GameObject.Find("MAIN").GetComponent<Donate>().Unlock(purchase.SKU);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	void Start() {
	
	}
}

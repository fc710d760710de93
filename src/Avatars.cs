/*
 * Builds the avatar shop once and shows the saved avatar. Init fills one list from AvatarsIcon and
 * a second from RealMoneyAvatarsIcon, giving real-money tiles ids from 200 upward. ShowAvatar
 * relies on that split to pick the array for the stored id.
 */
using UnityEngine;

public class Avatars : MonoBehaviour {

	public Sprite[] AvatarsIcon;
	public Sprite[] RealMoneyAvatarsIcon;
	public Sprite[] AvatarsClan;
	
	public GameObject PrefabBlockAvatar;
	public GameObject ContentAvatars;
	public GameObject ContentRealMoney;
	
	public int select_avatar;
	public int select_price;
	public bool select_is_realmoney;
	
	/// <summary>
	/// Guards Init so repeated calls do not add duplicate tiles.
	/// </summary>
	private bool _isInit = false;
	public void Init(){
		if(!_isInit){
			_isInit = true;
			// avatars
			for(int i=1; i<AvatarsIcon.Length; i++){
				GameObject GO = Instantiate(PrefabBlockAvatar);
				GO.transform.parent = ContentAvatars.transform;
				// Reparenting through transform.parent keeps world scale, so the local scale is
				// reset to 1.
				GO.transform.localScale = new Vector3(1,1);
				GO.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite = AvatarsIcon[i];
				int price = 0;
				// Price tiers by index: 1–2 cost 0, 3–7 cost 10000, and 8 and above cost 50000.
				if(i < 3){price = 0;}
				if(i >= 3 && i < 8){price = 10000;}
				if(i >= 8){price = 50000;}
				GO.transform.Find("Price").Find("text").GetComponent<UnityEngine.UI.Text>().text = ""+price;
				GO.GetComponent<AvatarBlock>().price = price;
				GO.GetComponent<AvatarBlock>().avatar_id = i;
				// GO is declared inside the loop, so each listener captures its own tile.
				GO.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { GO.GetComponent<AvatarBlock>().PreviewAvatar(); });
			}
			// donate avatars
			for(int i=0; i<RealMoneyAvatarsIcon.Length; i++){
				GameObject GO = Instantiate(PrefabBlockAvatar);
				GO.transform.parent = ContentRealMoney.transform;
				GO.transform.localScale = new Vector3(1,1);
				GO.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite = RealMoneyAvatarsIcon[i];
				Destroy(GO.transform.Find("Price").gameObject);
				GO.transform.Find("PriceDonate").gameObject.SetActive(true);
				// The offset of 200 separates real-money ids from the regular ones.
				GO.GetComponent<AvatarBlock>().avatar_id = 200+i;
				GO.GetComponent<AvatarBlock>().is_realmoney = true;
				GO.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => { GO.GetComponent<AvatarBlock>().PreviewAvatar(); });
			}
		}
	}
	
	public void ShowAvatar(bool is_game){
		if(!is_game){
			if(PrefsJSON.GetInt("player", "avatar") < 200){
			GameObject.Find("Canvas").transform.Find("MainPage").Find("EnterAccount").Find("icon").GetComponent<UnityEngine.UI.Image>().sprite = 
				AvatarsIcon[PrefsJSON.GetInt("player", "avatar")];
			}else{
				int id = PrefsJSON.GetInt("player", "avatar");
				// Example: a stored avatar of 203 shows RealMoneyAvatarsIcon[3].
				id -=200;
				GameObject.Find("Canvas").transform.Find("MainPage").Find("EnterAccount").Find("icon").GetComponent<UnityEngine.UI.Image>().sprite = 
				RealMoneyAvatarsIcon[id];
			}
		}
	}
}

/*
 * Click handlers for one avatar tile. PreviewAvatar copies this tile's id, price and real-money
 * flag into the shared Avatars selection and opens the preview page. SelectLogoClan reuses the
 * same tile id as a clan-logo choice.
 */
using UnityEngine;

public class AvatarBlock : MonoBehaviour {

	public int avatar_id;
	public bool is_realmoney;
	public int price = -1;
	
	public void PreviewAvatar(){
		GameObject.Find("Avatars").GetComponent<Avatars>().select_avatar = avatar_id;
		GameObject.Find("Avatars").GetComponent<Avatars>().select_price = price;
		GameObject.Find("Avatars").GetComponent<Avatars>().select_is_realmoney = is_realmoney;
		GameObject.Find("MAIN").GetComponent<ProfilePage>().OpenPage("preview_avatar");
	}	
	
	public void SelectLogoClan(){
		GameObject.Find("GallaRel").GetComponent<BrainCloudUnity.GallaRelMainMenu>().logo_int = avatar_id;
		GameObject.Find("Canvas").transform.Find("popUpSelectLogo").gameObject.SetActive(false);
		// The clan logo image takes the sprite of this tile's "Icon" child.
		GameObject.Find("ImageLogo").GetComponent<UnityEngine.UI.Image>().sprite = gameObject.transform.Find("Icon").GetComponent<UnityEngine.UI.Image>().sprite;
	}
}

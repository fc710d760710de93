/*
 * Fills the info window's icon, title, description and award fields with the values passed by
 * Achievement.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivInfoWindow : MonoBehaviour {
	public Image img;
	public Text title;
	public Text description;
	public Text award;

	public void Show(string _title,string _description,string _award, Sprite _sprite) {
		img.sprite = _sprite;
		title.text = "" + _title;
		description.text = "" + _description;
		award.text = "" + _award;
	}
}

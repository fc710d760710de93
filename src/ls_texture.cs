/*
 * Scrolls the material's main texture vertically at 0.01 times speed per second.
 */
using UnityEngine;

public class ls_texture : MonoBehaviour {
	private Material mat ;
	private float offset ;
	public int speed = 1;
	void Start () {
		mat = GetComponent<MeshRenderer> ().material ;
	}

	void Update () {
		offset += Time.deltaTime * 0.01f * speed;
		// The offset wraps back to 0 once it passes 100.
		if(offset > 100f){
			offset = 0f ;
		}
		mat.mainTextureOffset = new Vector2(0f, offset);
	}
}

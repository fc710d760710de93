/*
 * Builds per-wheel-pair visuals for the car this object is parented to, at a detail level read
 * from saved settings. Wheels under WheelVisuals are taken in pairs: child 2i is the left wheel
 * and child 2i+1 the right. At quality 4 or 5 the player's car gets full models plus one line
 * through the pair midpoints, and other cars get lines only. At quality 2 or 3 only the player's
 * car gets lines. Update repeats the same choice each frame to keep the parts on the moving
 * wheels.
 */
using UnityEngine;

public class ls_most : MonoBehaviour {
	public GameObject MostPrefab ;
	[HideInInspector]
	public static int Quality = 0 ;
	public GameObject MostPrefabLow ;
	[System.Serializable]
	public class MostS
	{
		public GameObject Most ;
		public GameObject AmorLeft;
		public GameObject AmorRight;
		public GameObject StupLeft;
		public GameObject StupRight;
		public GameObject WhLeft;
		public GameObject WhRight;
	}
	
	[HideInInspector]
	public Transform car ;
	[HideInInspector]
	public int WheelCount ;
	[HideInInspector]
	public int MostCount ; 
	[HideInInspector]
	public Transform Body ;
	[HideInInspector]
	public float Height ;
	
	/// <summary>
	/// Five slots, one per wheel pair.
	/// </summary>
	[HideInInspector]
	public MostS[] Most = new MostS[5]; 
	[HideInInspector]
	public LineRenderer[] LineRen = new LineRenderer[5];
	[HideInInspector]
	public bool Player = true ; 
	
	void Start () {
		Quality = PrefsJSON.GetInt("player", "settings_pack");

		car = transform.parent ;

		// In the Garage level the car always counts as the player's; elsewhere it counts only when
		// the parent is MainScript.car.
		if(Application.loadedLevelName == "Garage"){
			Player = true ;
		}else {		
			if(MainScript.car.gameObject == car.gameObject){
				Player = true ;
			}else {
				Player = false ;
			}
		}
		WheelCount = car.FindChild("WheelVisuals").childCount ;
		
		// An odd wheel count drops the last wheel, since integer division rounds down.
		MostCount = WheelCount / 2 ; 
		Body = car.FindChild("Body");
		// Quality values outside 2 to 5 create nothing, and Update then does nothing either.
		switch(Quality){
		case 4: case 5:	
			if(Player){
				CreateMostHigh();
			}else {
				CreateMostLow ();		
			}
			break ;
		case 2: case 3 :	
			if(Player){
				CreateMostLow();
			}
			break ;
		}
		
	}

	public void CreateMostHigh(){
		for (int i = 0 ; i < MostCount ; i++){
			GameObject clone = Instantiate(MostPrefab, transform) ;
			clone.transform.localScale = Vector3.one; 
			clone.transform.localPosition = new Vector3(0f,1.6f,0f);
			clone.transform.localRotation = Quaternion.Euler(Vector3.zero);
			Most[i].Most = clone ;

			Most[i].StupLeft = Most[i].Most.transform.FindChild("main/left/Wh").gameObject ;
			Most[i].StupRight = Most[i].Most.transform.FindChild("main/right/Wh").gameObject ;
			Most[i].AmorLeft = Most[i].Most.transform.FindChild("main/left/Wh/Amor").gameObject ;
			Most[i].AmorRight = Most[i].Most.transform.FindChild("main/right/Wh/Amor").gameObject ;

			Most[i].WhLeft = car.FindChild("WheelVisuals").GetChild(i * 2).gameObject ;
			Most[i].WhRight = car.FindChild("WheelVisuals").GetChild(i * 2 + 1).gameObject; 
		}
		
		GameObject clone1 = Instantiate(MostPrefabLow, transform) ;
		LineRen[0] = clone1.GetComponent<LineRenderer>();

		// A single line with one point per pair uses only LineRen[0].
		LineRen[0].numPositions = MostCount ;
		for (int i = 0 ; i < MostCount ; i++){
			// This is the midpoint (L+R)/2; wheels at (0,0,0) and (2,0,0) give (1,0,0).
			var point = (Most[i].WhRight.transform.position - Most[i].WhLeft.transform.position)/2f + 
			            Most[i].WhLeft.transform.position ;
			LineRen[0].SetPosition(i, point);
		}
	}

	public void CreateMostLow(){
		for (int i = 0 ; i < MostCount ; i++){
			GameObject clone = Instantiate(MostPrefabLow, transform) ;
			LineRen[i] = clone.GetComponent<LineRenderer>();
			Most[i].WhLeft = car.FindChild("WheelVisuals").GetChild(i * 2).gameObject ;
			Most[i].WhRight = car.FindChild("WheelVisuals").GetChild(i * 2 + 1).gameObject; 
			// Low detail gives each pair its own two-point line from the left wheel to the right
			// one.
			LineRen[i].SetPosition(0, Most[i].WhLeft.transform.position);
			LineRen[i].SetPosition(1, Most[i].WhRight.transform.position);
		}
	}

	void Update () { 
		switch(Quality){
		case 4: case 5:	
			if(Player){
				UpdHigh();
			}else {
				UpdLow();		
			}
			break ;
		case 2: case 3 :	
			if(Player){
				UpdLow();
			}
			break ;
		}
	}

	public void UpdHigh(){
		// Height is the body's local y, and it lengthens every Amor part.
		Height = Body.transform.localPosition.y ;
		for (int i = 0 ; i < MostCount ; i++){
			Most[i].StupLeft.transform.position = Most[i].WhLeft.transform.position ;
			Most[i].StupRight.transform.position = Most[i].WhRight.transform.position ;
			
			// Amor length is 1.3 plus twice Height plus the Stup part's local y, negated on the
			// left. For example, a right local y of 0.2 with Height 0.1 gives 1.7.
			Most[i].AmorLeft.transform.localScale = new Vector3(-1f * Most[i].StupLeft.transform.localPosition.y + 1.3f + Height * 2f,1f,1f)  ;
			Most[i].AmorRight.transform.localScale = new Vector3(Most[i].StupRight.transform.localPosition.y + 1.3f + Height * 2f,1f,1f);
		}
		for (int i = 0 ; i < MostCount ; i++){
			var point = (Most[i].WhRight.transform.position - Most[i].WhLeft.transform.position)/2f + 
			            Most[i].WhLeft.transform.position ;
			LineRen[0].SetPosition(i, point);
		}
	}
	
	public void UpdLow(){
		for (int i = 0 ; i < MostCount ; i++){
			LineRen[i].SetPosition(0, Most[i].WhLeft.transform.position);
			LineRen[i].SetPosition(1, Most[i].WhRight.transform.position);
		}
	}

}

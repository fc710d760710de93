/*
 * Draws player, static, load and mission-flag icons on a UI map that is shared by the on-screen
 * minimap and the pause window, and draws a separate route preview in the mission window. Scene
 * objects register through the static AddObject and DeleteObject. AddObject waits briefly,
 * refreshes AllowedCargo from the current car, then builds an icon under Map. Every 0.2 seconds
 * Update copies each player's x, y and rot onto its icon. While the map is mini, it also scrolls
 * the map to keep the local player's icon in view and aims DirectionPointer at the mission flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ls_mapmanager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the static helpers reach whichever instance woke last.
	/// </summary>
	public static ls_mapmanager manager;
	/// <summary>
	/// One flag per entry of colorplayer, marking colors already given to a player icon; DelObj
	/// frees a flag by the player's index.
	/// </summary>
	public bool[] isUseColor = new bool[10];
	public static Transform Map;
	public static Transform ParentMini;
	public static Transform ParentBig;
	public GameObject PrefabPlayer;
	public GameObject PrefabIcon;
	public GameObject DirectionPointer;
	public Color32[] colorplayer;
	public Sprite[] icons = new Sprite[1];
	public Sprite arrowSprite;

	public bool[] AllowedCargo;
	public Sprite[] minimaps;

	/// <summary>
	/// Filled by AddObj for finish flags and rebuilt by ShowMapMissionOnWindow, which clears it
	/// first.
	/// </summary>
	private List<ls_drawicon> MissionFlags = new List<ls_drawicon>();
	private List<RectTransform> MissionArrows = new List<RectTransform>();
	private List<ls_drawicon> StaticObjects = new List<ls_drawicon>();
	private List<ls_drawicon> Gruza = new List<ls_drawicon>();
	private List<ls_drawicon> Players = new List<ls_drawicon>();

	/// <summary>
	/// The icon of the player whose object is MainScript.car; ChangePositionMiniMap and
	/// DirectionUpdate read it.
	/// </summary>
	private Transform Me;
	private Transform MapMission;
	
	private bool isMission;
	/// <summary>
	/// Starts at -1, so the first map refresh comes about 1.2 seconds after start, and every 0.2
	/// seconds after that.
	/// </summary>
	private float timer = -1f;
	private bool isMini = true;
	
	private RectTransform fromFlagMapMission;
	/// <summary>
	/// The last finish flag placed on the main map; DirectionUpdate points the arrow at it.
	/// </summary>
	private Transform toFlagMapMission;
	public Color arrowDirectionMapMissionColor;
	private Animator animMini;
	public AnimationClip animationClip;

    private void Awake()
    {
		// All UI parts are found by path under this object's parent, so the canvas layout must
		// match these strings.
		manager = GetComponent<ls_mapmanager>();

        Map = transform.parent.FindChild("Canvas/MainScreen/MiniMap/Rect/MiniMap");
        ParentBig = transform.parent.FindChild("Canvas/PauseWindow/Map");
        ParentMini = transform.parent.FindChild("Canvas/MainScreen/MiniMap/Rect");
        MapMission = transform.parent.FindChild("Canvas/MissionWindow/Image/InfoText/bg-map/Map");

		animMini = transform.parent.FindChild ("Canvas/MainScreen/MiniMap").GetComponent<Animator>();
	}

	void Start()
	{
		// The loaded level's name must parse as an integer, which indexes minimaps; any other name
		// makes int.Parse throw.
		Map.GetComponent<Image>().sprite = minimaps[int.Parse(Application.loadedLevelName)];
		
		MapMission.GetComponent<Image>().sprite = Map.GetComponent<Image>().sprite;
	}

	private void LateUpdate()
	{
	}

	void Update() {
		timer += Time.deltaTime;
		if (timer > 0.2f) {
			timer = 0f;
			UpdateMap();
			ChangePositionMiniMap();
		}
	}

	void UpdateMap() {
		for (int i = 0; i < Players.Count; i++) {
			Players[i].prefab.transform.localPosition = new Vector3(Players[i].x, Players[i].y, 0f);
			// The stored rotation is negated, so a positive rot turns the icon clockwise on
			// screen.
			Players[i].prefab.transform.eulerAngles = new Vector3(0f, 0f, Players[i].rot * -1f);
		}
	}

	void ChangePositionMiniMap() {
		if (!isMini) {
			return;
		}
		// Scrolls the map so the player sits at the centre of a 310-unit window, clamped to the
		// 863.5-unit map. For example, a player at y = 800 gives 800 - 155 = 645; that is capped
		// at 863.5 - 310 = 553.5, so Map.y becomes -553.5.
		float sizeMiniMap = 310f;
		float x = Me.localPosition.x;
		x = x - sizeMiniMap / 2;

		float y = Me.localPosition.y;
		y = y - sizeMiniMap / 2;

		if (x < 0) {
			x = 0;
		}
		if (x > 863.5f - sizeMiniMap) {
			x = 863.5f - sizeMiniMap;
		}

		if (y < 0) {
			y = 0;
		}
		if (y > 863.5f - sizeMiniMap) {
			y = 863.5f - sizeMiniMap;
		}
		Map.localPosition = new Vector3(-x, -y, 0f);
		
		DirectionUpdate();
	}

	public void AddObj(ls_drawicon ls) {
		switch (ls.Type) {
			case TypeIcon.Player:
				ls.prefab = Instantiate(PrefabPlayer);
				// Takes the first free color slot, and the slot number also names the icon
				// "player"+i so DelObj can find it again. If every slot is taken, the icon keeps
				// its prefab color and index is left unchanged.
				for (int i = 0; i < colorplayer.Length; i++) {
					if (!isUseColor[i]) {
						ls.index = i;
						ls.prefab.name = "player" + i;
						ls.prefab.GetComponent<Image>().color = colorplayer[i];
						isUseColor[i] = true;
						break;
					}
				}
				ls.prefab.transform.eulerAngles = new Vector3(0f, 0f, ls.rot);
				ls.prefab.transform.SetParent(Map);
				ls.prefab.transform.localPosition = new Vector3(ls.x, ls.y, 0f);
				ls.prefab.transform.localScale = Vector3.one * 1.5f;
				
				Players.Add(ls);
				if (!Me && ls.gameObject == MainScript.car) {
					Me = ls.prefab.transform;
				}
				break;
			case TypeIcon.Zapravka:
				ls.prefab = Instantiate(PrefabIcon);
				ls.prefab.GetComponent<Image>().sprite = icons[0];
				ls.prefab.transform.SetParent(Map);
				ls.prefab.transform.localPosition = new Vector3(ls.x, ls.y, 0f);
				ls.prefab.transform.localScale = Vector3.one * 1.5f;
				ls.prefab.transform.SetSiblingIndex(0);
				StaticObjects.Add(ls);
				break;
			case TypeIcon.Gruz:
				ls.prefab = Instantiate(PrefabIcon);
				// Load sprites start at icons[4], offset by the load type; icons 0 to 3 are used
				// by the other kinds.
				ls.prefab.GetComponent<Image>().sprite = icons[(int)ls.GetComponent<StartMissionObj>()._TypeeGryz + 4] ;
				ls.prefab.transform.SetParent(Map);
				ls.prefab.transform.localPosition = new Vector3(ls.x, ls.y, 0f);
				ls.prefab.transform.localScale = Vector3.one * 1.5f;
				// Sibling index 0 draws static icons before player icons, so players appear on
				// top.
				ls.prefab.transform.SetSiblingIndex(0);
				ls.prefab.name = "gruz" + ls.GetComponent<StartMissionObj>().mission_id;
				ls.index = ls.GetComponent<StartMissionObj>().mission_id;

				// AllowedCargo is refreshed by waitAdd just before this call; load types the
				// current car may not carry get no icon.
				if(AllowedCargo[(int)ls.GetComponent<StartMissionObj>()._TypeeGryz]) Gruza.Add(ls);
				else Destroy(ls.prefab);
				break;
			case TypeIcon.FinishGruz:
				// Finish flags appear only while a mission is enabled; otherwise nothing is
				// created for them.
				if (Mission.mission_enable) {
					ls.prefab = Instantiate(PrefabIcon);
					if (ls.GetComponent<FinishMissionObj>().CheckpointEvent) {
						ls.prefab.GetComponent<Image>().sprite = icons[2] ;
					} else {
						ls.prefab.GetComponent<Image>().sprite = icons[3];
					}
					ls.prefab.transform.GetComponent<RectTransform>().pivot = new Vector2(0.22f, 0.14f);
					ls.prefab.transform.SetParent(Map);
					ls.prefab.transform.localPosition = new Vector3(ls.x, ls.y, 0f);
					toFlagMapMission = ls.prefab.transform;
					ls.prefab.transform.localScale = Vector3.one * 1.5f;
					ls.prefab.transform.SetSiblingIndex(0);
					MissionFlags.Add(ls);
				}
				break;
		}
		// Runs after every add: it parks the pointer off-screen and moves it to the last sibling
		// so it draws over the icons until DirectionUpdate places it.
		DirectionPointer.transform.localPosition = new Vector3(-10000f, -10000f, -10000f);
		DirectionPointer.transform.SetSiblingIndex(1000);
	}

	/// <summary>
	/// Player and load icons are found by their "player"/"gruz" name plus index, not through
	/// ls.prefab; the Map check skips the lookup once the map is gone.
	/// </summary>
	public void DelObj(ls_drawicon ls) {
		switch (ls.Type) {
			case TypeIcon.Player:
				isUseColor[ls.index] = false;
				Players.Remove(ls);
				if (Map && Map.FindChild("player" + ls.index)) {
					Destroy(Map.FindChild("player" + ls.index).gameObject);
				}
				break;
			case TypeIcon.Gruz:
				Gruza.Remove(ls);
				if (Map && Map.FindChild("gruz" + ls.index)) {
					Destroy(Map.FindChild("gruz" + ls.index).gameObject);
				}
				break;
			case TypeIcon.FinishGruz:
				MissionFlags.Remove(ls);
				Destroy(ls.prefab);
				break;
			default:
				Destroy(ls.prefab);
				break;
		}
	}

	IEnumerator waitAdd(ls_drawicon ls)
	{
		// The short wait defers the add, and AllowedCargo is re-read from MainScript.car's InfoCar
		// at that moment.
		yield return new WaitForSeconds(0.01f);
		AllowedCargo = MainScript.car.GetComponent<InfoCar>().allowed_gryz;
		AddObj(ls);
	}

	public void WaitToAdd(ls_drawicon ls) {
		StartCoroutine(waitAdd(ls));
	}

	public static void AddObject(ls_drawicon ls) {
		manager.WaitToAdd(ls);
	}

	public static void DeleteObject(ls_drawicon ls) {
		manager.DelObj(ls);
	}
	
	public void OpenPauseWindow() {
		// Moves the same Map object into the pause window; clearing isMini stops minimap scrolling
		// while it is there.
		Map.SetParent(ParentBig);
		Map.localPosition = Vector3.zero;
		isMini = false;
	}

	public void ClosePauseWindow() {
		Map.SetParent(ParentMini);
		// Returns the map as the first child, so the other minimap children draw over it.
		Map.SetSiblingIndex(0);
		Map.localPosition = Vector3.zero;
		isMini = true;
	}

	public static void ShowMissionOnWindow(ls_drawicon from, ls_drawicon to) {
		manager.ShowMapMissionOnWindow(from, to);
	}
	
	/// <summary>
	/// Rebuilds the mission window preview from scratch, destroying its children and clearing both
	/// lists, including flags AddObj placed. Every position is scaled by 0.567458 to fit this
	/// smaller map. The start flag comes first. It then follows NextPoint through checkpoint flags,
	/// at most ten of them, drawing an arrow from the previous flag to each one. Last comes the
	/// finish flag with its own arrow.
	/// </summary>
	public void ShowMapMissionOnWindow(ls_drawicon from, ls_drawicon to) {
		MissionFlags.Clear();
		MissionArrows.Clear();

		for (int i = 0; i < MapMission.childCount; i++) {
			Destroy(MapMission.GetChild(i).gameObject);
		}

		from.prefab = Instantiate(PrefabIcon);
		from.prefab.GetComponent<Image>().sprite = icons[1];
		from.prefab.transform.SetParent(MapMission);
		from.prefab.transform.localPosition = new Vector3(from.x, from.y, 0f) * 0.567458f;
		fromFlagMapMission = from.prefab.transform.GetComponent<RectTransform>();
		fromFlagMapMission.pivot = new Vector2(0.22f, 0.14f);
		MissionFlags.Add(from);
		
		int count = 10;
		while (to.GetComponent<FinishMissionObj>().CheckpointEvent && count > 0) {
			to.prefab = Instantiate(PrefabIcon);
			to.prefab.GetComponent<Image>().sprite = icons[2];
			to.prefab.transform.SetParent(MapMission);
			to.prefab.transform.localPosition = new Vector3(to.x, to.y, 0f) * 0.567458f;

			ShowArrowDirection(to.prefab.transform.GetComponent<RectTransform>());
			
			// The flag just placed becomes the start of the next arrow, since ShowArrowDirection
			// reads fromFlagMapMission.
			fromFlagMapMission = to.prefab.transform.GetComponent<RectTransform>();
			fromFlagMapMission.pivot = new Vector2(0.22f, 0.14f);
			MissionFlags.Add(to);
			to = to.GetComponent<FinishMissionObj>().NextPoint.GetComponent<ls_drawicon>();
			count--;
		}
		
		to.prefab = Instantiate(PrefabIcon);
		to.prefab.GetComponent<Image>().sprite = icons[3];
		to.prefab.transform.SetParent(MapMission);
		to.prefab.transform.localPosition = new Vector3(to.x, to.y, 0f) * 0.567458f;
		to.prefab.transform.GetComponent<RectTransform>().pivot = new Vector2(0.22f, 0.14f);
		ShowArrowDirection(to.prefab.transform.GetComponent<RectTransform>());
		MissionFlags.Add(to);
	}
	
	private void ShowArrowDirection(RectTransform to) {
		var arrow = Instantiate(PrefabIcon).transform.GetComponent<RectTransform>();
		arrow.GetComponent<Image>().sprite = arrowSprite;
		arrow.GetComponent<Image>().color = arrowDirectionMapMissionColor;
		arrow.transform.SetParent(MapMission);
		// The pivot sits at the left edge, so the arrow grows from the previous flag toward the
		// target. Length equals the distance and thickness is 3 times its square root; a distance
		// of 100 gives a 100 by 30 arrow.
		arrow.pivot = new Vector2(0f, 0.2f);
		arrow.position = fromFlagMapMission.position;
		float distance = Vector2.Distance(fromFlagMapMission.transform.localPosition, to.transform.localPosition);
		arrow.sizeDelta = new Vector2(distance, Mathf.Sqrt(distance) * 3f);
		arrow.transform.localScale = Vector3.one;
		arrow.transform.SetSiblingIndex(0);
		// LookAt aims the arrow's forward axis at the target, and the next line folds that into a
		// flat rotation. Pitch becomes the in-plane angle, and a yaw of 180 or more mirrors the
		// arrow.
		arrow.transform.LookAt(to);
		arrow.transform.localEulerAngles = new Vector3(0f, arrow.transform.localEulerAngles.y < 180f ? 0 : 180,
			-arrow.transform.localEulerAngles.x);
		arrow.transform.position = fromFlagMapMission.position;
		MissionArrows.Add(arrow);

	}

	/// <summary>
	/// Finds where the segment p1 to p2 crosses the visible minimap square, from 14 to 296 on each
	/// axis, offset by the map scroll. The incoming p3 and p4 are replaced. State 0 tests the top
	/// edge, 1 the right, 2 the bottom and 3 the left, and each miss recurses to the next edge.
	/// After state 3 it returns the off-screen point. Example with Map at (0,0), p1 (100,100) and
	/// p2 (500,300): the top edge gives x = 492, which is outside, so it moves on to the right
	/// edge, which gives y = 198 and the result (296,198).
	/// </summary>
	public Vector3 Crossing(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, int state)
	{
		switch (state)
		{
			case 0:
				p3 = new Vector3(-Map.localPosition.x + 14, -Map.localPosition.y + 296f);
				p4 = new Vector3(-Map.localPosition.x + 296f, -Map.localPosition.y + 296f);
				break;
			case 1:
				p3 = new Vector3(-Map.localPosition.x + 296f, -Map.localPosition.y + 296f);
				p4 = new Vector3(-Map.localPosition.x + 296f, -Map.localPosition.y + 14f);
				break;
			case 2:
				p3 = new Vector3(-Map.localPosition.x + 296f, -Map.localPosition.y + 14f);
				p4 = new Vector3(-Map.localPosition.x + 14, -Map.localPosition.y + 14f);
				break;
			case 3:
				p3 = new Vector3(-Map.localPosition.x + 14, -Map.localPosition.y + 14f);
				p4 = new Vector3(-Map.localPosition.x + 14, -Map.localPosition.y + 296f);
				break;
			default:
				return new Vector3(-10000f, -10000f, -10000f);
		}

		if (p3.x == p4.x)
		{
			var y = p1.y + (p2.y - p1.y) * (p3.x - p1.x) / (p2.x - p1.x);
			
			if (y > Mathf.Max(p3.y, p4.y) || y < Mathf.Min(p3.y, p4.y)
			    || y > Mathf.Max(p1.y, p2.y) || y < Mathf.Min(p1.y, p2.y))
			{
				return Crossing(p1, p2, p3, p4, state + 1);
			}
	
			// The crossing coordinate is truncated to a whole unit.
			return new Vector3(p3.x, (int)y);
		}

		var x = p1.x + (p2.x - p1.x) * (p3.y - p1.y) / (p2.y - p1.y);
		
		if (x > Mathf.Max(p3.x, p4.x) || x < Mathf.Min(p3.x, p4.x)
		    || x > Mathf.Max(p1.x, p2.x) || x < Mathf.Min(p1.x, p2.x))
		{
			return Crossing(p1, p2, p3, p4, state + 1);
		}
		return new Vector3((int)x, p3.y);
	}
	
	void DirectionUpdate() {
		if (!Mission.mission_enable || !toFlagMapMission) {
			return;
		}
		DirectionPointer.transform.localPosition = Crossing(Me.transform.localPosition, toFlagMapMission.localPosition, 
			Vector3.zero, Vector3.zero, 0);
		// Vector2.Angle is unsigned from 0 to 180, so a target to the left is mirrored to cover
		// the full circle. A target straight to the left gives 90, which becomes 270.
		float angle = Vector2.Angle(Vector2.up, toFlagMapMission.localPosition - Me.localPosition);
		if (Me.localPosition.x > toFlagMapMission.localPosition.x) {
			angle = 360f - angle;
		}
		DirectionPointer.transform.localEulerAngles = new Vector3(0f, 180f, angle);
	}

	public void OpenMiniMap(bool isShow) {
        if (isShow) animMini.SetBool("Open", true);
        else animMini.SetBool("Open", false);
    }

	public void AnimIsMini(bool _isMini) {
		isMini = _isMini;
		// Leaving mini mode resets the scroll to the map origin.
		if(!_isMini) Map.localPosition = new Vector3(0, 0, 0);
	}
}

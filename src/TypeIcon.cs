/// <summary>
/// What a minimap icon stands for; ls_mapmanager places each kind differently.
/// </summary>
public enum TypeIcon {
	Player, Zapravka, Gruz, FinishGruz
}

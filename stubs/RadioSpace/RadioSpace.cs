// Stand-in for the RadioSpace namespace of the in-game radio asset: src only imports it
// (ls_mapmanager.cs) and uses nothing from it, so it holds one empty marker type.
namespace RadioSpace {
	public static class RadioSpaceMarker {
	}
}

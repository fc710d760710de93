/// <summary>
/// Surface kinds, in the order of the friction table rows and particle prefabs in PrefabManager.
/// Default (plain ground) is 0; the wheel friction preset for a surface is the one after its index.
/// </summary>
public enum SurfaceType {
	Default, Water, Dirt, Sand, Road1, Road2	//земля, вода, грязь, песок, дорога1, дорога2
}

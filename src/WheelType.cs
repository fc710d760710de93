/// <summary>
/// Tyre kinds of the wheel models in PrefabManager; the index of a kind's value in each friction
/// table row.
/// </summary>
public enum WheelType {
	Road, Tractor, Mud, Swamp, Chains	//дорожные, тракторные, грязевые, болотные, цепи
}

/// <summary>
/// Tyre kind of a garage wheel entry (lsWheel), in the order of the "ls_wh1" to "ls_wh5" texts.
/// </summary>
public enum TypeWheel {
	Road, Tractor, Mud, Swamp, Chains	//дорожные, тракторные, грязевые, болотные, цепи
}

/// <summary>
/// One step of an achievement: the coins it pays and, for a Progress achievement, the progress it
/// needs.
/// </summary>
[System.Serializable]
public struct AData {
	public int award;
	public int sum;
}

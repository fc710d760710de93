/// <summary>
/// One row of PrefabManager.wheelFrictions: a friction value for each WheelType.
/// </summary>
[System.Serializable]
public class TwoArray {
	public float[] arr;
}

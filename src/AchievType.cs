/// <summary>
/// Default achievements keep no progress; a Progress achievement saves a progress and unlocks its
/// current step when that progress reaches the step's sum.
/// </summary>
public enum AchievType {
	Default, Progress
}

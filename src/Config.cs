public static class Config {
	/// <summary>
	/// XP needed to leave each level, rising. Past the table each level costs the last step.
	/// </summary>
	public static readonly int[] LevelXP = { 100, 250, 450, 700, 1000 };
}

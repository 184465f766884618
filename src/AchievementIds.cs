/// <summary>
/// The achievements reported through AchievementManager.
/// </summary>
public enum AchievementIds {
	cap1,
	cap25,
	cap50,
	cap75,
	centurion,
	wonderKid,
	seasonedPro,
	veteran,
	parkingTheBus,
	worldDominator,
	onARoll,
	buildingBlocks,
	goldenGoal
}

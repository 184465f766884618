/// <summary>
/// Keys of the settings kept by SettingsStore.
/// </summary>
public enum SettingsIds {
	isMuted,
	bootId,
	fcPrimaryColour,
	fcSecondaryColour,
	playerFullName,
	fcPlayerTeam,
	fcMerchandiseDisplay,
	fcUnlockedMerchandise,
	fcPlayerLevel,
	fcEndTime,
	playerId,
	country,
	numberOfGames,
	numberOfGoals,
	hasShownHowTo,
	hasPurchased,
	justDominatedIndex,
	worldDomLastMatchIndex,
	hasScoredGoldWD,
	fcName
}

using UnityEngine;

/// <summary>
/// A player's avatar wearing a team's shirt: the base in one contrasting colour, the team's pattern
/// in the other.
/// </summary>
public class AvatarShowOpponent : MonoBehaviour {
	public SpriteRenderer avatar;
	public SpriteRenderer shirtBase;
	public SpriteRenderer shirtVariant;

	/// <summary>
	/// Avatar names starting with "female" wear the female shirt; the face is loaded from
	/// Resources/Avatars.
	/// </summary>
	public void init(string avatarName, FanTeam team) {
		bool isMale = !avatarName.StartsWith("female");
		avatar.sprite = Resources.Load("Avatars/" + avatarName, typeof(Sprite)) as Sprite;
		shirtBase.sprite = isMale ? AvatarManager.instance.maleShirtBase : AvatarManager.instance.femaleShirtBase;
		shirtVariant.sprite = AvatarManager.instance.getShirtVariant(isMale, team.shirtPattern);

		Color baseColour;
		Color patternColour;
		team.getContrastingShirtColours(out baseColour, out patternColour);
		shirtBase.color = baseColour;
		shirtVariant.color = patternColour;
	}
}

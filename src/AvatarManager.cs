/*
 * Maps shirt names to male or female shirt sprites by position: a name's index in shirtNames
 * selects the same index in the chosen variant array.
 */
using UnityEngine;

public class AvatarManager : MonoBehaviour {
	public string[] shirtNames;

	public Sprite[] maleShirtVariants;
	public Sprite[] femaleShirtVariants;

	public Sprite maleShirtBase;
	public Sprite femaleShirtBase;

	private static AvatarManager _instance;
	public static AvatarManager instance {
		get {
			if (_instance == null) {
				_instance = GameObject.Find("AvatarManager").GetComponent<AvatarManager>();
			}
			return _instance;
		}
	}

	public Sprite getShirtVariant(bool isMale, string shirtType) {
		int index = getIndexForShirtType(shirtType);
		return getSpriteForIndex(index, isMale);
	}

	public Sprite getMaleSpriteForIndex(int index) {
		return getSpriteForIndex(index, true);
	}

	public Sprite getFemaleSpriteForIndex(int index) {
		return getSpriteForIndex(index, false);
	}

	private Sprite getSpriteForIndex(int index, bool isMale) {
		return isMale ? maleShirtVariants[index] : femaleShirtVariants[index];
	}

	/// <summary>
	/// Linear search returning the first match, or -1 when the name is absent; getShirtVariant then
	/// indexes the sprite array with -1, which throws.
	/// </summary>
	public int getIndexForShirtType(string shirtType) {
		int index = -1;
		for (int i = 0;i < shirtNames.Length;i ++) {
			if (shirtType == shirtNames[i]) {
				index = i;
				break;
			}
		}
		return index;
	}
}

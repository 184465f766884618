using System.Collections;
using UnityEngine;

/// <summary>
/// Base panel whose tweens finish after a single frame; subclasses override them with real
/// animations.
/// </summary>
public class WorldDomRankingMenuBox : MonoBehaviour {
	
	public virtual IEnumerator tweenIn () {
		yield return null;
	}

	public virtual IEnumerator tweenOut () {
		yield return null;
	}
}

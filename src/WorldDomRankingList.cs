/*
 * Lays out a ranking as rows 177 units tall under a clipped Scroll, then scrolls toward one row.
 * index is 1-based: row index-1 is marked, and 0 marks none.
 */
using UnityEngine;

public class WorldDomRankingList : MonoBehaviour {

	private Scroll scrollPane;
	
	private float sizey = 177;
	private float listSizeY = 700;
	private float listTop = 500;

	public void init (FanChallengeScoreData[] scores, int index, FlagHolder flagHolder) {
		
		Rect scrollPaneSize = new Rect(-Dimensions.screenWidth*0.5f, -(sizey)*scores.Length, Dimensions.screenWidth, (sizey)*scores.Length);
		// The visible band runs from 500 - 700 = -200 up to 500.
		Rect clippingArea = new Rect(-Dimensions.screenWidth*0.5f, listTop-listSizeY, Dimensions.screenWidth, listSizeY);
		scrollPane = new GameObject("scroll").AddComponent<Scroll>();
		scrollPane.transform.parent = transform;
		scrollPane.transform.localPosition = new Vector3(0, listTop, 0);
		scrollPane.init(scrollPane.gameObject, scrollPaneSize, clippingArea);

		for (int n = 0; n < scores.Length; n++) {
			FanChallengeListItem listLine = MenuManager.instance.instantiateFanChallengeListItem();
			listLine.init(scores[n], n == index-1, flagHolder);
			listLine.transform.parent = scrollPane.transform;
			listLine.transform.localPosition = new Vector3(0, -(n + (0.5f))*sizey, -0.5f);
		}
		
		// The list first jumps to listTop, then animates to index*sizey + sizey/2. For example,
		// index 3 gives 3*177 + 88.5 = 619.5.
		scrollPane.scrollToInstantly(0, listTop);
		scrollPane.scrollTo(0, (index)*sizey + sizey / 2, 1);
	}
}

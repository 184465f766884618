/*
 * Builds a scrolling column of friend rows. init clears any previous list, creates a fresh Scroll
 * child at listTop, makes one row per user through MenuManager and shows the fade overlay.
 * clearList destroys the rows and the scroll object and hides the overlay, so the two calls pair
 * up.
 */
using UnityEngine;

public class FriendList : MonoBehaviour
{
	private const float sizey=177;
	
	public GameObject fadeOverlay;

	private float listSizeY=800;
	private float listTop=600;
	private Scroll scrollPane;
	
	private GameObject[] items;
	
	public void init(UserData[] users)
	{
		// Old rows and their scroll object are destroyed first.
		if (items!=null)
		{
			clearList();
		}
		items=new GameObject[users.Length];
		
		// Content is 177 per user and runs downward from the scroll origin, while the visible
		// window spans 800 below 600, e.g. 5 users give 885 of content.
		Rect contentRect = new Rect (-Dimensions.screenWidth*.5f,  -sizey*users.Length,
		                             Dimensions.screenWidth, sizey*users.Length);
		Rect scroll      = new Rect (-Dimensions.screenWidth*.5f, listTop-listSizeY,
		                            Dimensions.screenWidth, listSizeY);
		
		scrollPane = new GameObject("scroll").AddComponent<Scroll>();
		scrollPane.transform.parent=this.transform;
		scrollPane.transform.localPosition=new Vector3(0,listTop,0);
		scrollPane.init(scrollPane.gameObject, contentRect, scroll);
		
		for(int i = 0; i < users.Length; i++)
		{
			FriendListItem fli=MenuManager.instance.instantiateFriendListItem();
			fli.init(users[i]);
			
			fli.transform.parent=scrollPane.transform;
			// Row i is centred half a row down, e.g. row 0 at -88.5, and pulled slightly forward
			// in z.
			fli.transform.localPosition = new Vector3( 0, -(i + 0.5f) * sizey, -.5f );
			
			items[i] = fli.gameObject;
		}

		if(fadeOverlay) {
			fadeOverlay.SetActive(true);
		}
	}
	
	public void clearList()
	{
		if (items!=null)
		{
			for(int i = 0; i < items.Length; i++){
				GameObject.Destroy( items[i].gameObject );
			}
			// The scroll object goes too, since init always creates a new one.
			GameObject.Destroy( scrollPane.gameObject );
			items=null;
		}

		if(fadeOverlay) {
			fadeOverlay.SetActive(false);
		}
	}
}

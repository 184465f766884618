using UnityEngine;

/// <summary>
/// The builders of the scenes, which make the objects a Unity scene file would hold. The tests
/// build their scenes with them too.
/// </summary>
public static class Scenes {

	public static void register() {
		EngineHost.registerScene("Menus", buildMenus);
		// The "Game" scene's builder is registered here.
	}

	/// <summary>
	/// App with the menus it owns, MenuManager with its prefabs, and the AudioManager.
	/// </summary>
	public static void buildMenus() {
		EngineHost.build<AudioManager>("AudioManager");

		MenuManager menuManager = EngineHost.build<MenuManager>("MenuManager");
		menuManager.creditsListItem = prefab(menuManager.creditsListItem);
		menuManager.disclaimerListItem = prefab(menuManager.disclaimerListItem);
		menuManager.friendListItem = prefab(menuManager.friendListItem);

		App app = EngineHost.build<App>("App");
		GarteNoHowTo howTo = app.howToMenu;
		howTo.pages = new GameObject[3];
		howTo.text = new TextMesh[3];
		for (int i = 0; i < 3; i++) {
			howTo.pages[i] = new GameObject("page" + (i + 1));
			howTo.pages[i].transform.parent = howTo.transform;
			howTo.text[i] = howTo.pages[i].AddComponent<TextMesh>();
		}
	}

	/// <summary>
	/// The build fills a prefab field with a child in the scene; a scene file holds a prefab there,
	/// out of the scene: this makes one in its place.
	/// </summary>
	public static T prefab<T>(T child) where T : Component {
		Object.Destroy(child.gameObject);
		return EngineHost.prefab<T>(child.name);
	}
}

/*
 * Dresses the player materials for a team. Each method loads hair and skin textures from Resources
 * by name, chooses a shirt texture and sets colours parsed from hex strings by StickUtil. The
 * materials are changed in place, so each call overwrites what an earlier one set.
 * createGoalKeeper leaves _Raw, _TintColor and _ColorDetailOut untouched, so those keep any values
 * from an earlier defender call.
 */
using UnityEngine;

public class PlayerBuilder : MonoBehaviour
{
	public Material hairMaterial;
	public Material skinMaterial;
	public Material shirtMaterial;
	public Material socksMaterial;
	public Material shortsMaterial;
	
	public void createGoalKeeper(TeamConfig teamConfig)
	{
		Texture hairTexture = Resources.Load("Hairs/" + teamConfig.hair, typeof(Texture)) as Texture;
		Texture skinTexture = Resources.Load("Skins/" + teamConfig.skin, typeof(Texture)) as Texture;
		Texture shirtTexture = Resources.Load("Kits/" + teamConfig.goalKeeperShirt, typeof(Texture)) as Texture;
		
		hairMaterial.SetTexture("_MainTex", hairTexture);
		skinMaterial.SetTexture("_MainTex", skinTexture);
		shirtMaterial.SetTexture("_MainTex", shirtTexture);
		
		// The keeper's shirt is coloured through _Color, while defender shirts are coloured
		// through the tint properties.
		shirtMaterial.SetColor("_Color", StickUtil.hexToColor(teamConfig.goalKeeperShirtColour));
		socksMaterial.SetColor("_Color", StickUtil.hexToColor(teamConfig.goalKeeperSocksColour));
		shortsMaterial.SetColor("_Color", StickUtil.hexToColor(teamConfig.goalKeeperShortsColour));
	}
	
	public void createDefender(TeamConfig teamConfig)
	{
		// The team's colourShirt flag chooses between a tinted shirt and a raw one.
		createDefender(teamConfig, teamConfig.colourShirt);
	}

	public void createDefender(TeamConfig teamConfig, bool colorShirt)
	{
		Texture hairTexture = Resources.Load("Hairs/" + teamConfig.hair, typeof(Texture)) as Texture;
		Texture skinTexture = Resources.Load("Skins/" + teamConfig.skin, typeof(Texture)) as Texture;
		Texture shirtTexture = null;

		// Tinted path: the texture comes from KitManager by code, the main and second colours go
		// to _TintColor and _ColorDetailOut, and _Raw is 0. Raw path: the texture is loaded from
		// Kits by code, _Raw is 1 and no tint is set.
		if (colorShirt) {
			shirtTexture = KitManager.GetDefenderShirtTextureForCode(teamConfig.defenderShirt);
			shirtMaterial.SetColor("_TintColor", StickUtil.hexToColor(teamConfig.mainColour));
			shirtMaterial.SetColor("_ColorDetailOut", StickUtil.hexToColor(teamConfig.shirtColour2));
			shirtMaterial.SetFloat("_Raw", 0f);
		} else {
			shirtTexture = Resources.Load("Kits/" + teamConfig.defenderShirt, typeof(Texture)) as Texture;
			shirtMaterial.SetFloat("_Raw", 1f);
		}
		
		hairMaterial.SetTexture("_MainTex", hairTexture);
		skinMaterial.SetTexture("_MainTex", skinTexture);
		shirtMaterial.SetTexture("_MainTex", shirtTexture);
		
		// Defenders get socks and shorts colours but no _Color on the shirt.
		socksMaterial.SetColor("_Color", StickUtil.hexToColor(teamConfig.defenderSocksColour));
		shortsMaterial.SetColor("_Color", StickUtil.hexToColor(teamConfig.defenderShortsColour));
	}
}

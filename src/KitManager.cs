/*
 * Loads a defender shirt texture from Resources, choosing the file from a pattern code.
 */
using UnityEngine;
using System.Text;

public static class KitManager
{
    public static Texture GetDefenderShirtTextureForCode(string code)
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("Kits/Colourable/shirt_def_");

        // Builds the path from the code, so "hstripe" becomes "Kits/Colourable/shirt_def_hor_512".
        if (code == "vstripe")
            sb.Append("vert");

        else if (code == "sleeves")
            sb.Append("arms");

        else if (code == "hstripe")
            sb.Append("hor");

        else if (code == "plain")
            sb.Append("plain");

        else
        {
            // Unknown codes, null included, fall back to the sleeves texture with a warning
            // instead of failing.
            Debug.LogWarning("Didn't recognise shirt type '" + code + "', using sleeves");
            sb.Append("arms");
        }

        sb.Append("_512");

        // Resources.Load returns null if no texture exists at that path, so callers may receive
        // null.
        Texture texture = Resources.Load(sb.ToString(), typeof(Texture)) as Texture;

        return texture;

    }

}

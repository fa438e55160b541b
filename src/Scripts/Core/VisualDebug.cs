/*
 * Draws labelled debug bars with IMGUI, so calls belong in OnGUI. Both methods share one lazily
 * built 1x16 gradient texture, tinted through GUI.color. Each draws a grey backdrop, then a fill
 * showing where val falls between minVal and maxVal, then the label twice: a dark copy under a
 * white one.
 */
using UnityEngine;

public class VisualDebug : MonoBehaviour {
	
	
	/// <summary>
	/// Built on first use by either method and kept for all later calls.
	/// </summary>
	private static Texture2D renderTexture = null;

    public static void RenderBar(float x, float y, float w, float h, float minVal, float maxVal, float val, string valName)
    {
        Util.Assert(maxVal > minVal, "maxVal > minVal");

        if (renderTexture == null)
        {
            renderTexture = new Texture2D(1, 16);

            for (int j = 0; j < 16; j++)
                renderTexture.SetPixel(0, j, new Color(1 - 0.05f * j, 1 - 0.05f * j, 1 - 0.05f * j));

            renderTexture.Apply();
        }

        // Not clamped: val 15 in a range of 0 to 10 gives 1.5, so the fill is drawn 1.5 times the
        // bar width.
        float normalized = ((val - minVal) / (maxVal - minVal));

        Rect r = new Rect(x, y, w, h);
        GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.7f);
        GUI.DrawTexture(r, renderTexture, ScaleMode.StretchToFill, false, 0);
        GUI.color = Color.yellow;
        GUI.DrawTexture(new Rect(x, y, normalized * w, h), renderTexture, ScaleMode.StretchToFill, false, 0);

        // Widens the label rect so long names and values are not cut off at the bar's width.
        r.width = 1000;

        r.x += 5;
        GUI.color = new Color(0, 0, 0, 0.7f);
        GUI.Label(r, valName + "=" + val.ToString());

        // The white copy sits one pixel up and left of the dark one, so the dark one shows as a
        // drop shadow.
        r.x--;
        r.y--;

        GUI.color = Color.white;
        GUI.Label(r, valName + "=" + val.ToString());
    }

    public static void RenderPosNegBar(float x, float y, float w, float h, float minVal, float maxVal, float val, string valName)
    {
        Util.Assert(maxVal > minVal, "maxVal > minVal");

        if (renderTexture == null)
        {
            renderTexture = new Texture2D(1, 16);

            for (int j = 0; j < 16; j++)
                renderTexture.SetPixel(0, j, new Color(1 - 0.05f * j, 1 - 0.05f * j, 1 - 0.05f * j));

            renderTexture.Apply();
        }

        float normalized = ((val - minVal) / (maxVal - minVal));

        Rect r = new Rect(x, y, w, h);
        GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.7f);
        GUI.DrawTexture(r, renderTexture, ScaleMode.StretchToFill, false, 0);

        GUI.color = Color.black;
        // A one-pixel black line at the bar's centre marks the midpoint of the range.
        GUI.DrawTexture(new Rect(x + 0.5f * w - 0.5f, y, 1, h), renderTexture, ScaleMode.StretchToFill, false, 0);

        // Above the midpoint, the bar fills right from the centre in green; otherwise it fills
        // left in yellow. For a range of −1 to 1, val −0.5 gives normalized 0.25, a yellow fill
        // 0.25 × w wide ending at the centre.
        if (normalized > 0.5f)
        {
            GUI.color = Color.green;
            GUI.DrawTexture(new Rect(x + 0.5f * w, y, (normalized - 0.5f) * w, h), renderTexture, ScaleMode.StretchToFill, false, 0);
        }
        else {
            GUI.color = Color.yellow;
            GUI.DrawTexture(new Rect(x + 0.5f * w - (0.5f - normalized) * w, y, (0.5f - normalized) * w, h), renderTexture, ScaleMode.StretchToFill, false, 0);
        }


        r.width = 1000;

        r.x += 5;
        GUI.color = new Color(0, 0, 0, 0.7f);
        GUI.Label(r, valName + "=" + val.ToString());

        r.x--;
        r.y--;

        GUI.color = Color.white;
        GUI.Label(r, valName + "=" + val.ToString());
    }
}

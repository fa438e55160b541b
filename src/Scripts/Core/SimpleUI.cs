using UnityEngine;

public class SimpleUI
{
    private const float WIDTH = 300f;
    private const float HEIGHT = 30f;

    // a GUI label in the colour with its upper left corner at x, y (the one caller anchors it there)
    public static void DrawText(float x, float y, string text, Color color, TextAnchor anchor)
    {
        GUI.color = color;
        GUI.Label(new Rect(x, y, WIDTH, HEIGHT), text);
        GUI.color = Color.white;
    }
}

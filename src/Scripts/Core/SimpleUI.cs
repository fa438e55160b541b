using UnityEngine;

public class SimpleUI
{
    private const float WIDTH = 300f;
    private const float HEIGHT = 30f;

    // a GUI label in the colour, placed so that its anchor point is at x, y
    public static void DrawText(float x, float y, string text, Color color, TextAnchor anchor)
    {
        int column = (int)anchor % 3;   // left, center, right
        int row = (int)anchor / 3;      // upper, middle, lower

        GUI.color = color;
        GUI.Label(new Rect(x - column * 0.5f * WIDTH, y - row * 0.5f * HEIGHT, WIDTH, HEIGHT), text);
        GUI.color = Color.white;
    }
}

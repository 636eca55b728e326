/*
 * Draws the scanline texture stretched over the whole screen on every OnGUI call.
 */
using UnityEngine;

public class Scanline : MonoBehaviour
{
    //reference to texture
    public Texture2D scanLineImage;

    void OnGUI()

    {

        // Both halves are the same, so x and y are always 0 and the rectangle starts at the
        // top-left corner.
        float x = Screen.width / 2 - Screen.width / 2;

        float y = Screen.height / 2 - Screen.height / 2;

        //draw the background

        GUI.DrawTexture(new Rect(x, y, Screen.width, Screen.height), scanLineImage, ScaleMode.StretchToFill);

    }
}

/*
 * Shrinks the camera's viewport at startup so the image keeps a fixed width-to-height ratio,
 * centred between empty bands.
 */
using UnityEngine;

public class BlackBoxCamera : MonoBehaviour
{
    void Awake()
    {
        float targetaspect = 0.5625f; // screen ratio
        float windowaspect = (float)Screen.width / Screen.height; // actual screen ratio
        float scaleheight = windowaspect / targetaspect; // actual image ratio

        Camera camera = GetComponent<Camera>();

        // Narrower screen, e.g. 1080x2400: windowaspect 0.45, scaleheight 0.8, so the viewport is
        // 0.8 high starting at y 0.1.
        if (scaleheight < 1.0f)
        {
            Rect rect = camera.rect;

            rect.width = 1.0f;
            rect.height = scaleheight;
            rect.x = 0;
            rect.y = (1.0f - scaleheight) / 2.0f;
            camera.rect = rect;
        }
        else
        {
            // add pillarbox
            float scalewidth = 1.0f / scaleheight;

            Rect rect = camera.rect;

            rect.width = scalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - scalewidth) / 2.0f;
            rect.y = 0;

            camera.rect = rect;
        }
    }
}

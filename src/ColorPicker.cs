/*
 * Lets the player pick a display colour for each of four operation squares from a palette image,
 * and keeps those colours in PlayerPrefs. Start makes a readable copy of the palette, OnGUI
 * samples it while the palette is held and tints whichever square operation points at, and the
 * arrow methods first save that square's colour with SetPrefs and then move operation to another
 * square. ResetColors writes a fixed default colour to both the prefs and each square.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorPicker : MonoBehaviour
{
    public Texture2D colorPicker;
    Texture2D myTexture2D;
    public int ImageWidth = 100;
    public int ImageHeight = 100;
    public int offsetx;
    public int offsety;

    [Header("Operations")]
    public GameObject operation;
    public GameObject addition;
    public GameObject subtraction;
    public GameObject multiplication;
    public GameObject division;

    Color col;

    void Start()
    {
        // Blitting through a temporary render texture and reading it back gives a CPU-side copy
        // that GetPixel can sample.
        RenderTexture tmp = RenderTexture.GetTemporary(
                            colorPicker.width,
                            colorPicker.height,
                            0,
                            RenderTextureFormat.Default,
                            RenderTextureReadWrite.Linear);

        Graphics.Blit(colorPicker, tmp);
        // The previously active render texture is restored afterwards so later rendering is not
        // left targeting tmp.
        RenderTexture previous = RenderTexture.active;
        RenderTexture.active = tmp;
        myTexture2D = new Texture2D(colorPicker.width, colorPicker.height);
        myTexture2D.ReadPixels(new Rect(0, 0, tmp.width, tmp.height), 0, 0);
        myTexture2D.Apply();

        RenderTexture.active = previous;
        RenderTexture.ReleaseTemporary(tmp);
    }

    void OnGUI()
    {
        // RepeatButton returns true on every GUI pass while pressed, so dragging across the
        // palette keeps updating the colour.
        if (GUI.RepeatButton(new Rect(93, 300, ImageWidth, ImageHeight), myTexture2D))
        {
            Vector2 mouse = Event.current.mousePosition;
            int x = System.Convert.ToInt32(mouse.x) + offsetx;
            // GUI y grows downward but texture y grows upward, so y is negated and offsety shifts
            // it back into the texture; e.g. mouse y 350 with offsety 400 samples row 50.
            int y = System.Convert.ToInt32(-1 * mouse.y) + offsety;
            col = myTexture2D.GetPixel(x, y);
            Debug.Log((mouse.x + offsetx) + ", " + ((-1 * mouse.y) + offsety));

            operation.GetComponent<SpriteRenderer>().color = col;

        }
    }

    /// <summary>
    /// Each arrow saves the current square before switching, so its latest pick is stored under
    /// that square's keys.
    /// </summary>
    public void UpArrow()
    {
        SetPrefs();
        operation = subtraction;
    }

    public void DownArrow()
    {
        SetPrefs();
        operation = division;
    }

    public void RightArrow()
    {
        SetPrefs();
        operation = addition;
    }

    public void LeftArrow()
    {
        SetPrefs();
        operation = multiplication;
    }

    public void SetPrefs()
    {
        // The colour the square shows, so a square left without a new pick keeps its own.
        col = operation.GetComponent<SpriteRenderer>().color;
        float r = col.r;
        float g = col.g;
        float b = col.b;

        // A square that is none of the four fields matches no branch, and nothing is saved.
        if(operation == addition)
        {
            PlayerPrefs.SetFloat("add_r", r);
            PlayerPrefs.SetFloat("add_g", g);
            PlayerPrefs.SetFloat("add_b", b);
        }

        else if(operation == subtraction)
        {
            PlayerPrefs.SetFloat("sub_r", r);
            PlayerPrefs.SetFloat("sub_g", g);
            PlayerPrefs.SetFloat("sub_b", b);
        }

        else if (operation == multiplication)
        {
            PlayerPrefs.SetFloat("mul_r", r);
            PlayerPrefs.SetFloat("mul_g", g);
            PlayerPrefs.SetFloat("mul_b", b);
        }

        else if (operation == division)
        {
            PlayerPrefs.SetFloat("div_r", r);
            PlayerPrefs.SetFloat("div_g", g);
            PlayerPrefs.SetFloat("div_b", b);
        }
    }

    /// <summary>
    /// Alpha is always 1; the same values go to the prefs and the sprites so both agree at once.
    /// </summary>
    public void ResetColors()
    {
        float r;
        float g;
        float b;

        r = 255f / 255f;
        g = 64f / 255f;
        b = 52 / 255f;

        PlayerPrefs.SetFloat("add_r", r);
        PlayerPrefs.SetFloat("add_g", g);
        PlayerPrefs.SetFloat("add_b", b);

        addition.GetComponent<SpriteRenderer>().color = new Color(r, g, b, 255f / 255f);

        r = 59f / 255f;
        g = 212 / 255f;
        b = 198 / 255f;

        PlayerPrefs.SetFloat("sub_r", r);
        PlayerPrefs.SetFloat("sub_g", g);
        PlayerPrefs.SetFloat("sub_b", b);

        subtraction.GetComponent<SpriteRenderer>().color = new Color(r, g, b, 255f / 255f);

        r = 255 / 255f;
        g = 143 / 255f;
        b = 45 / 255f;

        PlayerPrefs.SetFloat("mul_r", r);
        PlayerPrefs.SetFloat("mul_g", g);
        PlayerPrefs.SetFloat("mul_b", b);

        multiplication.GetComponent<SpriteRenderer>().color = new Color(r, g, b, 255f / 255f);

        r = 60f / 255f;
        g = 173f / 255f;
        b = 50f / 255f;

        PlayerPrefs.SetFloat("div_r", r);
        PlayerPrefs.SetFloat("div_g", g);
        PlayerPrefs.SetFloat("div_b", b);

        division.GetComponent<SpriteRenderer>().color = new Color(r, g, b, 255f / 255f);
    }

    public void ValueChangeCheck()
    {

    }
}

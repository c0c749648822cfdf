/*
 * A level-select button whose child label holds its level number; it enables itself only up to the
 * saved highest level and, when pressed, sends that level to the Controller and closes the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{
    public GameObject controller;
    string text;

    void Start()
    {
        text = transform.GetChild(0).gameObject.GetComponent<Text>().text;
    }

    public void CheckDisabled()
    {
        text = transform.GetChild(0).gameObject.GetComponent<Text>().text;

        // int.Parse throws if the label is not a whole number; with no saved value, only level 1
        // stays enabled.
        if(int.Parse(text) > PlayerPrefs.GetInt("levelLevels", 1))
        {
            GetComponent<Button>().interactable = false;
        }
        else
        {
            GetComponent<Button>().interactable = true;
        }
    }

    public void Level()
    {
        // Uses the number read in Start or the last CheckDisabled call.
        controller.GetComponent<Controller>().levelLevels = int.Parse(text);
        controller.GetComponent<Controller>().ResetHints();
        controller.GetComponent<Controller>().scoreText.GetComponent<Text>().text = ": " + controller.GetComponent<Controller>().score + "  (Lvl " + int.Parse(text) + ")";
        controller.GetComponent<Controller>().HideMenu();
    }
}

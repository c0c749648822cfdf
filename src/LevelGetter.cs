/*
 * Button handler that clicks and then starts level 1 through Controller.
 */
using UnityEngine;

public class LevelGetter : MonoBehaviour {

	public GameObject controller;

	public void Level1()
	{
		controller.GetComponent<Controller> ().PlayClick ();
		controller.GetComponent<Controller> ().levelLevels = 1;
		controller.GetComponent<Controller> ().HideMenu ();
	}
}

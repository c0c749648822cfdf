using UnityEngine;

public class ResolutionControl : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Target width-to-height ratio, for example 3:5.
        float targetaspect = 0.6f;
        float windowaspect = (float)Screen.width / Screen.height;

        float scaleheight = windowaspect / targetaspect;
	}
	
	// Update is called once per frame
	void Update () {
       
	}
}

using UnityEngine;

/// <summary>
/// Gives its body one upward push of throwForce when it starts.
/// </summary>
public class Mover : MonoBehaviour {

	public float throwForce;

	// Use this for initialization
	void Start ()
	{
		
	    Rigidbody2D body = GetComponent<Rigidbody2D>();
    	body.AddForce(new Vector2(0, throwForce));
	}

	// Update is called once per frame
	void Update () 
	{
	}
}

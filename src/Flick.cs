/*
 * Lets the player drag and fling a tile through its Rigidbody2D: dragging pulls it toward the
 * cursor, and releasing throws it.
 */
using UnityEngine;

public class Flick : MonoBehaviour {
	
	public float threshHoldVel;
	public int velocitySpacer;
	public float throwPower;
	public float speed;
	public float lerp;

	public bool collided;
	public GameObject collidedOp;

	private Vector2 endPos;
    private Rigidbody2D tileBody;
	private Vector2 dragPos;
	private Vector2 prevPos;
	private int counter;


	void Start () {

        counter = 0;
        tileBody = GetComponent<Rigidbody2D> ();
		collided = false;
    }

	/// <summary>
	/// While the tile is attached to an operation, a press loosens its constraints to rotation-only
	/// and clears that operation's count.
	/// </summary>
	void OnMouseDown() 
	{
		if (collided) 
		{
			GetComponent<Rigidbody2D> ().constraints = RigidbodyConstraints2D.FreezeRotation;
			if (collidedOp.GetComponent<OperationAddition> ().count > 0)
				collidedOp.GetComponent<OperationAddition> ().count = 0;
			collided = false;
		}
	}

    void OnMouseUp()
    {
    	endPos = GetWorldMouse();
		Vector2 throwVelocity = endPos - tileBody.position;
		
		// Offsets longer than threshHoldVel are boosted by throwPower and shorter ones are shrunk:
		// with both set to 2, an offset of 3 becomes 6 and an offset of 1 becomes 0.5.
		if (throwVelocity.magnitude > threshHoldVel)
			throwVelocity *= throwPower;
		else
			throwVelocity /= throwPower;

		// Caps throw speed at 40, the same cap used while dragging.
		throwVelocity = Vector2.ClampMagnitude (throwVelocity, 40);
        tileBody.velocity = throwVelocity;	
    }

	void OnMouseDrag()
	{
		dragPos = GetWorldMouse();
        Vector2 velocity = (dragPos - tileBody.position) * speed;
		velocity = Vector2.ClampMagnitude (velocity, 40);
		gameObject.GetComponent<Rigidbody2D>().velocity = velocity;
	}

    static Vector2 GetWorldMouse()
	{
		return new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y);
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.tag == "Operation")
        {
        } 
		else if (collision.gameObject.tag == "Tile" && collided) 
		{
			// A tile that hits another tile while attached plays the operation's tick.
			collidedOp.GetComponent<OperationAddition> ().tick.Play ();
		}
	}
}

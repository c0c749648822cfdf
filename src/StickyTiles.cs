/*
 * Keeps a tile's Rigidbody2D upright and inside a fixed box each frame, stopping it at any edge it
 * crosses and pushing it back inward.
 */
using UnityEngine;

public class StickyTiles : MonoBehaviour {
    private float reboundForce;
    private Rigidbody2D body;
    private float xMin;
    private float yMin;
    private float xMax;
    private float yMax;
    private bool disabled;
	// Use this for initialization
	void Start () {
        // Box bounds in world units, not centred: x runs from -2.71 to 2.67 and y from -4.76 to
        // 4.67.
        xMin = -2.71f;
        yMin = -4.76f;
        xMax = 2.67f;
        yMax = 4.67f;
        body = GetComponent<Rigidbody2D>();
        reboundForce = 50f;
	}
	
	// Update is called once per frame
	void Update () {
            body.rotation = 0f;
            // Each edge check zeroes velocity, places the body on the edge and adds a reboundForce
            // of 50 inward. A body at x -3.0 moves to -2.71 and is pushed right. The checks are
            // independent, so a corner can trigger two of them in one frame.
            if(body.position.x < xMin){
                body.velocity = new Vector2(0f, 0f);
                body.rotation = 0f;
                body.position = new Vector2(xMin, body.position.y);
                body.AddForce(new Vector2(1f * reboundForce, 0f));
            }

            if(body.position.x > xMax){
                body.velocity = new Vector2(0f, 0f);
                body.rotation = 0f;
                body.position = new Vector2(xMax, body.position.y);
                body.AddForce(new Vector2(-1f * reboundForce, 0f));
            }

            if(body.position.y < yMin){
                body.velocity = new Vector2(0f, 0f);
                body.rotation = 0f;
                body.position = new Vector2(body.position.x, yMin);
                body.AddForce(new Vector2(0f, 1f * reboundForce));
            }

            if(body.position.y > yMax){
                body.velocity = new Vector2(0f, 0f);
                body.rotation = 0f;
                body.position = new Vector2(body.position.x, yMax);
                body.AddForce(new Vector2(0f, -1f * reboundForce));
            }
	}
}

/*
 * Runs one arithmetic operator tile. Tiles that collide with it are frozen into slots, and once
 * two are held a coroutine pulls them together, computes their result, destroys them and throws
 * out a new result tile. OnCollisionEnter2D fills the first two slots and starts Operation on the
 * second, and it parks up to two more tiles in the third and fourth slots while a run is in
 * progress. The count field is the state the two share, and Operation resets it and promotes
 * queued tiles when it finishes. The static operationCounter counts runs, and the third run
 * decides win or lose by whether its result is 10.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class OperationAddition : MonoBehaviour {

    /// <summary>
    /// Must be addition, subtraction, multiplication or division for any switch below to act, and
    /// at least three characters long because Start takes its first three letters.
    /// </summary>
    public string operation;
    public GameObject controller;
    public Canvas canvas;
    public Canvas tenCanvas;
    /// <summary>
    /// Scales the pull between the two held tiles, which is also proportional to their distance
    /// apart.
    /// </summary>
    public float snapForce;
    public float throwForce;
    /// <summary>
    /// Delay before each of the three phases of Operation, so a run takes about three times this
    /// value.
    /// </summary>
    public float seperationTime;
    /// <summary>
    /// Number of filled slots, from 0 to 4. It stays at 2 while a run is in progress, so new tiles
    /// queue into the third and fourth slots.
    /// </summary>
    public int count;
    private Rigidbody2D firstBody;
    private Rigidbody2D secondBody;
    /// <summary>
    /// Third and fourth slots hold tiles waiting for the next run. Null means empty, and Operation
    /// checks this to decide whether to chain another run.
    /// </summary>
    private Rigidbody2D thirdBody;
    private Rigidbody2D fourthBody;
    private AudioSource blip;
    private AudioSource produce;
    public AudioSource tick;
    private GameObject numbers;
    /// <summary>
    /// Shared by every instance, so the deciding run is the third run of any operator, not only of
    /// this one.
    /// </summary>
    public static int operationCounter;

	// Use this for initialization
	void Start () {
        // Expects at least three AudioSource components in this order: the collision sound, the
        // result sound, and the one stored in tick, which replaces any value set in the Inspector.
        AudioSource[] sources = GetComponents<AudioSource>();
        blip = sources[0];
        produce = sources[1];
        tick = sources[2];
        thirdBody = null;
        fourthBody = null;
        numbers = GameObject.Find("Numbers");
        // A colour saved on the colour scheme screen, under the operation's first three letters.
        string key = operation.Substring(0, 3);
        // Only the red key is checked. If green or blue is missing, GetFloat returns 0 for it.
        if (PlayerPrefs.HasKey(key + "_r"))
        {
            GetComponent<SpriteRenderer>().color = new Color(PlayerPrefs.GetFloat(key + "_r"), PlayerPrefs.GetFloat(key + "_g"), PlayerPrefs.GetFloat(key + "_b"), 1f);
        }
        
	}

    /// <summary>
    /// Runs one calculation on the first and second slots in three timed phases. It pulls the tiles
    /// together, then replaces them with a result tile, then throws that tile out and picks up any
    /// queued tiles.
    /// </summary>
    IEnumerator Operation()
    {
        // Taken before the first wait, so the number follows the order in which runs started.
        int operationNumber = ++operationCounter;
        yield return new WaitForSeconds(seperationTime);

        Vector2 difference = firstBody.position - secondBody.position;

        // Releases the full freeze set on collision but keeps rotation locked, so the pulling
        // forces can move the tiles.
        firstBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        secondBody.constraints = RigidbodyConstraints2D.FreezeRotation;

        switch (operation)
        {
            case "addition":
                // Addition and multiplication pull along y, subtraction and division along x. With
                // the first tile at y 2 and the second at y -1 the difference is 3, so the first
                // gets -3 times snapForce and the second +3 times it, drawing them together.
                firstBody.AddForce(new Vector2(0f, -1f * difference.y * snapForce));
                secondBody.AddForce(new Vector2(0f, 1f * difference.y * snapForce));
                break;
            case "subtraction":
                firstBody.AddForce(new Vector2(-1f * difference.x * snapForce, 0f));
                secondBody.AddForce(new Vector2(1f * difference.x * snapForce, 0f));
                break;
            case "multiplication":
                firstBody.AddForce(new Vector2(0f, -1f * difference.y * snapForce));
                secondBody.AddForce(new Vector2(0f, 1f * difference.y * snapForce));
                break;
            case "division":
                firstBody.AddForce(new Vector2(-1f * difference.x * snapForce, 0f));
                secondBody.AddForce(new Vector2(1f * difference.x * snapForce, 0f));
                break;
        }

        Debug.Log("just forced them together");

        yield return new WaitForSeconds(seperationTime);


        float firstValue = firstBody.GetComponent<FloatValue>().tileValue;
        float secondValue = secondBody.GetComponent<FloatValue>().tileValue;
        float thirdValue = -1f;
        switch (operation)
        {
            case "addition":
                thirdValue = firstValue + secondValue;
                break;
            case "subtraction":
                // Order comes from position after the pull: the left tile minus the right one, so
                // 7 on the left and 3 on the right gives 4. Division likewise divides left by
                // right.
                if(firstBody.position.x < secondBody.position.x)
                {
                    thirdValue = firstValue - secondValue;
                }
                else
                {
                    thirdValue = secondValue - firstValue;
                }
                break;
            case "multiplication":
                thirdValue = firstValue * secondValue;
                break;
            case "division":
                if (firstBody.position.x < secondBody.position.x)
                {
                    thirdValue = firstValue / secondValue;
                }
                else
                {
                    thirdValue = secondValue / firstValue;
                }
                break;                
        }
        // Positions are copied before the tiles are destroyed, because the result tile is placed
        // from them later.
        Vector2 firstPosition = new Vector2(firstBody.position.x, firstBody.position.y);
        Vector2 secondPosition = new Vector2(secondBody.position.x, secondBody.position.y);
        // Destroys the parent of each body, taking the whole tile object with it.
        Destroy(firstBody.transform.parent.gameObject);
        Destroy(secondBody.transform.parent.gameObject);

        yield return new WaitForSeconds(seperationTime);

        Canvas newTileCanvas;
        // The third run with a result of 10 uses the separate tenCanvas prefab.
        if(operationNumber == 3 && thirdValue == 10)
        {
            newTileCanvas = Instantiate(tenCanvas, new Vector2(0f, 0f), Quaternion.identity);
        }
        else
        {
            newTileCanvas = Instantiate(canvas, new Vector2(0f, 0f), Quaternion.identity);
        }
        
        // Results are parented under the object named Numbers found in Start, and the tile itself
        // is the canvas's first child.
        newTileCanvas.transform.SetParent(numbers.transform);
        GameObject newTile = newTileCanvas.transform.GetChild(0).gameObject;
        
        newTile.GetComponent<SpriteRenderer>().sortingOrder = -10;
        switch (operation)
        {
            case "addition":
                // The result appears 1.1 units beside the operator: left for addition, below for
                // subtraction, right for multiplication and above for division. On the other axis
                // it is centred between the two inputs.
                newTile.transform.position = new Vector2(GetComponent<Transform>().position.x - 1.1f, (firstPosition.y + secondPosition.y) / 2);
                break;
            case "subtraction":
                newTile.transform.position = new Vector2((firstPosition.x + secondPosition.x)/2, GetComponent<Transform>().position.y - 1.1f);
                break;
            case "multiplication":
                newTile.transform.position = new Vector2(GetComponent<Transform>().position.x + 1.1f, (firstPosition.y + secondPosition.y) / 2);
                break;
            case "division":
                newTile.transform.position = new Vector2((firstPosition.x + secondPosition.x) / 2, GetComponent<Transform>().position.y + 1.1f);
                break;
        }


        
        string thirdValueText = thirdValue.ToString();
        if(thirdValueText.EndsWith("."))
        {
            thirdValueText = thirdValueText.TrimEnd();
        }
        
        // Texts longer than three characters are cut to five, and the canvas's
        // dynamicPixelsPerUnit is scaled by length over three. A text of 12.25 scales it by 5/3.
        if(thirdValueText.Length >3)
        {
            if(thirdValueText.Length > 5)
            {
                thirdValueText = thirdValueText.Remove(5);
            }
            newTileCanvas.GetComponent<CanvasScaler>().dynamicPixelsPerUnit = thirdValueText.Length / 3f * newTileCanvas.GetComponent<CanvasScaler>().dynamicPixelsPerUnit;
        }
        newTile.GetComponent<Text>().text = thirdValueText;
        // The stored value keeps full precision even when the shown text is cut.
        newTile.GetComponent<FloatValue>().tileValue = thirdValue;
        
        

        // Throws the result away from the operator in the direction it was placed. Vertical throws
        // use twice throwForce.
        switch (operation)
        {
            case "addition":
                newTile.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1f * throwForce, 0f));
                break;
            case "subtraction":
                newTile.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, -2f * throwForce));
                break;
            case "multiplication":
                newTile.GetComponent<Rigidbody2D>().AddForce(new Vector2(1f * throwForce, 0f));
                break;
            case "division":
                newTile.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 2f * throwForce));
                break;
        }
        // The third run starts the controller's GameWin coroutine on a result of 10 and GameLose
        // otherwise. Other runs just play the result sound.
        if(operationNumber == 3)
        {
            
            if(thirdValue == 10)
            {
                StartCoroutine(controller.GetComponent<Controller>().GameWin());
            }
            else
            {
                StartCoroutine(controller.GetComponent<Controller>().GameLose());
            }
        }
        else
        {
            produce.Play();
        }
        

        // Empties the slots, then promotes queued tiles. A third tile alone becomes the first with
        // count 1 and waits for one more collision. If a fourth is also queued, it becomes the
        // second with count 2 and starts the next run straight away.
        count = 0;

        if(thirdBody != null)
        {
            count = 1;
            firstBody = thirdBody;
            thirdBody = null;
        }

        if(fourthBody != null)
        {
            count = 2;
            secondBody = fourthBody;
            fourthBody = null;
            StartCoroutine(Operation());
        }

       
        
    }


    /// <summary>
    /// Plays the collision sound for every contact, then fills the next free slot by count. A tile
    /// whose Flick already reports a collision is ignored, so one tile cannot fill two slots or two
    /// operators. An accepted tile is marked with this operator, clamped by AdjustTile, stopped and
    /// fully frozen.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision){
        blip.Play();
        if (count == 0)
        {
            Debug.Log("first bod");
            firstBody = collision.rigidbody;
            if (!firstBody.GetComponent<Flick>().collided)
            {
                firstBody.GetComponent<Flick>().collided = true;
                firstBody.GetComponent<Flick>().collidedOp = this.gameObject;

                AdjustTile(firstBody);

                firstBody.velocity = new Vector2(0f, 0f);
                firstBody.constraints = RigidbodyConstraints2D.FreezeAll;
                count++;
            }
            else
            {
                //return early
                return;
            }
        }
        else if (count == 1)
        {
            
            secondBody = collision.rigidbody;
            if (!secondBody.GetComponent<Flick>().collided)
            {
                secondBody.GetComponent<Flick>().collided = true;
                secondBody.GetComponent<Flick>().collidedOp = this.gameObject;
                AdjustTile(secondBody);

                secondBody.velocity = new Vector2(0f, 0f);
                secondBody.constraints = RigidbodyConstraints2D.FreezeAll;
                count++;
            }
            else
            {
                //return early
                return;
            }
            // Filling the second slot is what starts a run.
            StartCoroutine(Operation());
        }
        else if(count == 2)
        {
            Debug.Log("third bod");
            thirdBody = collision.rigidbody;
            if (!thirdBody.GetComponent<Flick>().collided)
            {
                thirdBody.GetComponent<Flick>().collided = true;
                thirdBody.GetComponent<Flick>().collidedOp = this.gameObject;
                AdjustTile(thirdBody);

                thirdBody.velocity = new Vector2(0f, 0f);
                thirdBody.constraints = RigidbodyConstraints2D.FreezeAll;
                count++;
            }
            else
            {
                // Cleared on rejection because a non-null third slot tells Operation that a tile
                // is queued.
                thirdBody = null;
                //return early
                return;
            }
        }
        else if(count == 3)
        {
            Debug.Log("fourth bod");
            fourthBody = collision.rigidbody;
            if (!fourthBody.GetComponent<Flick>().collided)
            {
                fourthBody.GetComponent<Flick>().collided = true;
                fourthBody.GetComponent<Flick>().collidedOp = this.gameObject;
                AdjustTile(fourthBody);

                fourthBody.velocity = new Vector2(0f, 0f);
                fourthBody.constraints = RigidbodyConstraints2D.FreezeAll;
                count++;
            }
            else
            {
                // Cleared for the same reason as the third slot.
                fourthBody = null;
                //return early
                return;
            }
        }
        else
        {
            // With all four slots full, the tile is moved 1.1 units beside the operator on its
            // output side. It is then thrown away with plain throwForce, without the doubling used
            // for result tiles.
            Rigidbody2D body = collision.rigidbody;
            switch (operation)
            {
                case "addition":
                    body.transform.position = new Vector2(GetComponent<Transform>().position.x - 1.1f, body.transform.position.y);
                    break;
                case "subtraction":
                    body.transform.position = new Vector2(body.transform.position.x, GetComponent<Transform>().position.y - 1.1f);
                    break;
                case "multiplication":
                    body.transform.position = new Vector2(GetComponent<Transform>().position.x + 1.1f, body.transform.position.y);
                    break;
                case "division":
                    body.transform.position = new Vector2(body.transform.position.x, GetComponent<Transform>().position.y + 1.1f);
                    break;
            }
            switch (operation)
            {
                case "addition":
                    body.AddForce(new Vector2(-1f * throwForce, 0f));
                    break;
                case "subtraction":
                    body.AddForce(new Vector2(0f, -1f * throwForce));
                    break;
                case "multiplication":
                    body.AddForce(new Vector2(1f * throwForce, 0f));
                    break;
                case "division":
                    body.AddForce(new Vector2(0f, 1f * throwForce));
                    break;
            }
            //return early
            return;
        }
        
    }
    /// <summary>
    /// Clamps a tile along the axis it shares with the operator. For addition and multiplication y
    /// stays within -3.67 to 3.73, and for subtraction and division x stays within -1.5 to 1.5, so
    /// a tile at y 4.2 moves to 3.73.
    /// </summary>
    public void AdjustTile(Rigidbody2D tile)
    {
        switch (operation)
        {
            case "addition":
                tile.transform.position = new Vector2(tile.transform.position.x, Mathf.Clamp(tile.transform.position.y, -3.67f, 3.73f));
                break;
            case "subtraction":
                tile.transform.position = new Vector2(Mathf.Clamp(tile.transform.position.x, -1.5f, 1.5f), tile.transform.position.y);
                break;
            case "multiplication":
                tile.transform.position = new Vector2(tile.transform.position.x, Mathf.Clamp(tile.transform.position.y, -3.67f, 3.73f));
                break;
            case "division":
                tile.transform.position = new Vector2(Mathf.Clamp(tile.transform.position.x, -1.5f, 1.5f), tile.transform.position.y);              
                break;
        }
    }
}

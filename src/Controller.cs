/*
 * Runs a four-number puzzle in two modes: a fixed list of levels, and random picks from a larger
 * pool. It spawns four digit tiles, keeps score and progress in PlayerPrefs, and switches between
 * menu panels. The mode string set by ShowLevels or GoToRandom decides which list
 * InstantiateTiles, Hint and GameWin read, so one of those two must run before HideMenu starts a
 * round. Wins and losses replace the tiles through RemoveTiles and then InstantiateTiles. Hint
 * spends score to reveal, in up to three steps, an expression equal to 10 that SolveGame finds by
 * brute force.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class Controller : MonoBehaviour
{
	[HeaderAttribute("Canvases")]
	public GameObject menu;
	public GameObject board;
	public GameObject operators;
	public GameObject colorScheme;
	public GameObject showLevels;
	public GameObject hints;
	public GameObject tutorial;

	[HeaderAttribute("Text")]
	public Text hint2;
	public Text hintExplanation;
	public Text current;
	public Text another;
	public GameObject winText;
	public GameObject scoreText;

	[HeaderAttribute("Operators")]
	public GameObject addition;
	public GameObject subtraction;
	public GameObject multiplication;
	public GameObject division;

	//Misc.
	private int levelRandom;
	/// <summary>
	/// Number of hints bought for the current puzzle, from 0 to 3; ResetHints sets it back to 0.
	/// </summary>
	private int hintCounter;
	/// <summary>
	/// The result of SolveGame is kept here so that the second and third hints are cut from the
	/// same string.
	/// </summary>
	private string solution;


	/// <summary>
	/// mark1 and mark2 hold the positions of the first bracket pair found by the first hint; mark3
	/// and mark4 hold the pair found by the second hint.
	/// </summary>
	private int mark1 = -1;
	private int mark2 = -1;
	private int mark3 = -1;
	private int mark4 = -1;

	private AudioSource win;
	private AudioSource lose;
	private AudioSource click;
	/// <summary>
	/// Either "random" or "levels"; for any other value the branches below only log a message.
	/// </summary>
	private string mode;
	/// <summary>
	/// Parent of every spawned tile canvas, found by name in Start.
	/// </summary>
	private GameObject numbers;

	public Canvas canvas;
	public GameObject levelImage;
	public float levelDisplayTime;
	/// <summary>
	/// The current level, counted from 1, so gamesLevels is read at levelLevels - 1; LevelGetter
	/// also writes it.
	/// </summary>
	public int levelLevels;
	public int score;
	/// <summary>
	/// Each entry holds four digits, one per tile, and is chosen by level number minus 1.
	/// </summary>
	readonly string[] gamesLevels = new string[] {
	"1234","6091","5555","2246","2222","2468","3579","2237","1679","1472","9632","3334",
	"6835","8863","6789","2221","8821","6845","3339","8889","9999","9992","3466","6733",
	"3967","7844","3377","3477","5535","5778","6662","7963","1123","2289","8896","7889",
	"7611","1189","9921","4456","6668","7778","8888","6935","6969","4476","7955","1185",
	"1919","7313"
	};

	/// <summary>
	/// The pool for random mode, read the same way and chosen by levelRandom minus 1.
	/// </summary>
	readonly string[] gamesRandom = new string[] {
	"1147","1148","1149","1155","1156","1157","1158","1166","1167","1168","1189","1199","1222","1223",
	"1224","1225","1226","1227","1228","1229","1233","1234","1235","1236","1237","1238","1239","1244",
	"1245","1246","1247","1248","1249","1255","1256","1257","1258","1259","1266","1267","1268","1269",
	"1277","1278","1279","1288","1289","1299","1333","1334","1335","1336","1337","1338","1339","1344",
	"1345","1346","1347","1348","1349","1355","1356","1357","1358","1359","1366","1367","1368","1369",
	"1377","1378","1379","1388","1389","1445","1446","1447","1448","1449","1455","1456","1457","1458",
	"1459","1466","1467","1468","1469","1477","1478","1479","1488","1489","1555","1556","1557","1558",
	"1559","1566","1567","1568","1569","1577","1578","1579","1588","1589","1599","1668","1669","1678",
	"1679","1688","1689","1778","1779","1788","1789","1799","1888","1889","1899","1999","2222","2223",
	"2224","2225","2226","2227","2228","2229","2233","2234","2235","2236","2237","2238","2239","2244",
	"2245","2246","2247","2248","2249","2255","2256","2258","2259","2266","2267","2268","2269","2277",
	"2278","2279","2288","2289","2299","2333","2334","2335","2336","2337","2338","2339","2344","2345",
	"2346","2347","2348","2349","2355","2356","2357","2358","2359","2366","2367","2368","2369","2377",
	"2378","2379","2388","2389","2399","2444","2445","2446","2447","2448","2449","2455","2456","2457",
	"2458","2459","2466","2467","2468","2469","2477","2478","2479","2488","2489","2499","2555","2556",
	"2557","2558","2559","2566","2567","2568","2569","2577","2578","2579","2588","2589","2599","2666",
	"2667","2668","2669","2677","2678","2679","2688","2689","2699","2777","2778","2779","2788","2789",
	"2799","2888","2889","2899","2999","3333","3334","3335","3336","3337","3338","3339","3344","3345",
	"3346","3347","3348","3349","3355","3356","3357","3358","3359","3366","3367","3368","3369","3377",
	"3378","3379","3388","3389","3399","3445","3446","3447","3448","3449","3455","3456","3457","3458",
	"3459","3466","3467","3468","3469","3477","3478","3479","3488","3489","3499","3555","3556","3557",
	"3558","3559","3566","3567","3568","3569","3577","3578","3579","3588","3589","3599","3666","3667",
	"3668","3677","3678","3679","3688","3689","3699","3777","3778","3788","3789","3799","3888","3889",
	"3899","4445","4446","4447","4448","4449","4455","4456","4457","4458","4466","4467","4468","4469",
	"4478","4479","4488","4489","4499","4555","4556","4557","4559","4566","4567","4568","4569","4577",
	"4578","4579","4588","4589","4599","4666","4667","4668","4669","4677","4678","4679","4688","4689",
	"4699","4777","4778","4779","4788","4789","4799","4888","4889","5555","5556","5557","5558","5559",
	"5566","5567","5568","5569","5577","5578","5579","5588","5589","5599","5666","5667","5669","5677",
	"5678","5679","5688","5689","5699","5777","5778","5779","5789","5888","5889","5999","6668","6669",
	"6678","6679","6688","6689","6699","6779","6788","6789","6799","6889","7778","7779","7889","7899",
	"8888","8889","8999","9999"
	};

	void Start()
	{
		// The counter is static, so a value left by an earlier scene is cleared here.
		OperationAddition.operationCounter = 0;

		// Resumes from the level saved by GameWin, which is level 1 on a first run.
		levelLevels = PlayerPrefs.GetInt ("levelLevels", 1);
		// Random.Range with int bounds excludes the upper bound, so Length + 1 lets the first random
		// call give 1 to Length, the last entry included.
		levelRandom = PlayerPrefs.GetInt ("levelRandom", Random.Range(1,gamesRandom.Length + 1));
		// A first run starts with a score of 5.
		score = PlayerPrefs.GetInt ("Score", 5);

		AudioSource[] audioSources = GetComponents<AudioSource> ();
		// Relies on component order: the object needs at least three AudioSource components, used
		// as win, lose and click in that order.
		win = audioSources[0];
		lose = audioSources[1];
		click = audioSources[2];

		// Must run before ShowMenu, because ShowMenu calls RemoveTiles, which reads numbers.
		numbers = GameObject.Find ("Numbers");

		ShowMenu ();
	}

	/// <summary>
	/// Coroutine that plays the win sound and shows the level image for levelDisplayTime. After the
	/// same delay it advances the current mode's puzzle, saves the score and deals new tiles.
	/// </summary>
	public IEnumerator GameWin()
	{
		win.Play ();
		StartCoroutine (DisplayLevel ());
		yield return new WaitForSeconds (levelDisplayTime);

		if (mode == "random") {
			score++;
			// A new random pick can land on the puzzle that was just solved.
			levelRandom = Random.Range (1, gamesRandom.Length + 1);
			PlayerPrefs.SetInt ("levelRandom", levelRandom);
			scoreText.GetComponent<Text> ().text = ": " + score;
			hintExplanation.text = "Buy Hint : 1";
			current.text = ": " + score;
		}

		else if (mode == "levels") {
			levelLevels++;

			// Once past the last level, shows the win text and stops without saving or dealing new
			// tiles; the last level stays the current one, so Restart deals it again.
			if (levelLevels > gamesLevels.Length) {
				levelLevels = gamesLevels.Length;
				win.Play ();
				winText.SetActive (true);
				yield return new WaitForSeconds (levelDisplayTime);
				yield break;
			}

			// Score rises only when a level above the saved one is reached: if level 7 is saved,
			// winning level 3 to reach 4 leaves both score and save unchanged.
			if (levelLevels > PlayerPrefs.GetInt ("levelLevels", 1)) {
				PlayerPrefs.SetInt ("levelLevels", levelLevels);
				score++;
			}

			scoreText.GetComponent<Text> ().text = ": " + score + "  (Lvl " + levelLevels + ")";
			hintExplanation.text = "Buy Hint : " + levelLevels;
			current.text = ": " + score;
		}

		else
			Debug.Log ("mode not detected");

		PlayerPrefs.SetInt ("Score", score);

		// Clears the hint state before the old tiles are replaced, so hints from the solved puzzle
		// don't carry over.
		ResetHints ();
		RemoveTiles ();
		InstantiateTiles ();
	}

	/// <summary>
	/// Deals the same puzzle again after the delay and leaves score unchanged.
	/// </summary>
	public IEnumerator GameLose()
	{
		lose.Play ();
		yield return new WaitForSeconds (levelDisplayTime);
		RemoveTiles ();
		InstantiateTiles ();
	}

	IEnumerator DisplayLevel()
	{
		levelImage.SetActive (true);
		yield return new WaitForSeconds (levelDisplayTime);
		levelImage.SetActive (false);		
	}

	/// <summary>
	/// Spawns one canvas for each digit of the selected entry, under numbers, at the corners
	/// top-left, top-right, bottom-right and bottom-left, taking digits 0 to 3 in that order. Child
	/// 0 of the canvas prefab is the tile. Its Text shows the digit and FloatValue.tileValue holds
	/// it as a number. For example, "2468" puts 2 top-left, 4 top-right, 6 bottom-right and 8
	/// bottom-left.
	/// </summary>
	public void InstantiateTiles()
	{
		string[] games = null;
		int levelToUse = 0;

		if (mode == "random") {
			games = gamesRandom;
			levelToUse = levelRandom;
		} else if (mode == "levels") {
			games = gamesLevels;
			levelToUse = levelLevels;
		} else
			Debug.Log ("wtf mode not detected");
		
		Canvas tileCanvas = Instantiate(canvas, new Vector2 (0f, 0f), Quaternion.identity);
		tileCanvas.transform.SetParent (numbers.transform);
		GameObject tile = tileCanvas.transform.GetChild (0).gameObject;
		tile.transform.localPosition = new Vector2 (-1f, 1f);
		// levelToUse counts from 1, hence the - 1.
		tile.GetComponent<Text> ().text = games [levelToUse - 1] [0].ToString (); 
		tile.GetComponent<FloatValue> ().tileValue = float.Parse(games [levelToUse - 1] [0].ToString ());
		tile.GetComponent<SpriteRenderer> ().sortingOrder = -10;

		tileCanvas = Instantiate(canvas, new Vector2 (0f, 0f), Quaternion.identity);
		tileCanvas.transform.SetParent (numbers.transform);
		tile = tileCanvas.transform.GetChild (0).gameObject;
		tile.transform.localPosition = new Vector2 (1f, 1f);
		tile.GetComponent<Text> ().text = games [levelToUse - 1] [1].ToString (); 
		tile.GetComponent<FloatValue> ().tileValue = float.Parse(games [levelToUse - 1] [1].ToString ());
		tile.GetComponent<SpriteRenderer> ().sortingOrder = -10;

		tileCanvas = Instantiate(canvas, new Vector2 (0f, 0f), Quaternion.identity);
		tileCanvas.transform.SetParent (numbers.transform);
		tile = tileCanvas.transform.GetChild (0).gameObject;
		tile.transform.localPosition = new Vector2 (1f, -1f);
		tile.GetComponent<Text> ().text = games [levelToUse - 1] [2].ToString (); 
		tile.GetComponent<FloatValue> ().tileValue = float.Parse(games [levelToUse - 1] [2].ToString ());
		tile.GetComponent<SpriteRenderer> ().sortingOrder = -10;

		tileCanvas = Instantiate(canvas, new Vector2 (0f, 0f), Quaternion.identity);
		tileCanvas.transform.SetParent (numbers.transform);
		tile = tileCanvas.transform.GetChild (0).gameObject;
		tile.transform.localPosition = new Vector2 (-1f, -1f);
		tile.GetComponent<Text> ().text = games [levelToUse - 1] [3].ToString (); 
		tile.GetComponent<FloatValue> ().tileValue = float.Parse(games [levelToUse - 1] [3].ToString ());
		tile.GetComponent<SpriteRenderer> ().sortingOrder = -10;
	}

	/// <summary>
	/// Destroys every Canvas object under numbers. It then zeroes the count on all four operator
	/// objects and the shared static operationCounter, so the next round starts with no operations
	/// recorded.
	/// </summary>
	public void RemoveTiles()
	{
		Canvas[] tiles = numbers.GetComponentsInChildren<Canvas> ();
		for (int i = 0; i < tiles.Length; i++)
			if (tiles [i].gameObject != null)
				Destroy (tiles [i].gameObject);

		subtraction.GetComponent<OperationAddition> ().count = 0;
		addition.GetComponent<OperationAddition> ().count = 0;
		multiplication.GetComponent<OperationAddition> ().count = 0;
		division.GetComponent<OperationAddition> ().count = 0;

		OperationAddition.operationCounter = 0;
	}

	public void Restart()
	{
		RemoveTiles ();
		InstantiateTiles ();
	}

	/// <summary>
	/// Buys one hint per call, up to three per puzzle. A hint costs 1 in random mode and the level
	/// number in levels mode; a lower score is refused with the lose sound. Example with solution
	/// "(((1+2)×3)+1)": the first hint takes the last '(' before the first ')' (positions 2 and 6)
	/// and shows "1+2". The second skips those positions, finds 1 and 9, and shows "(1+2)×3". The
	/// third drops only the outer pair and shows "((1+2)×3)+1".
	/// </summary>
	public void Hint()
	{
		if (hintCounter > 2) {
			lose.Play ();
			return;
		}
			

		if (mode == "random") {
			if (score < 1) {
				lose.Play ();
				return;
			}

			hintExplanation.text = "Buy Hint : 1";
			current.text = ": " + score;
		}
		else if (mode == "levels") {
			if (score < levelLevels) {
				lose.Play ();
				return;
			}
				
			hintExplanation.text = "Buy Hint : " + levelLevels;
			current.text = ": " + score;
		}


		// Only the first hint runs the solver; the later hints cut pieces from the stored
		// solution.
		if (hintCounter == 0) 
		{
			string solveString = string.Empty;

			if (mode == "levels")
				solveString = gamesLevels [levelLevels - 1];
			else if (mode == "random")
				solveString = gamesRandom [levelRandom - 1];
			else
				Debug.Log ("Got imPotential mode");
			
			int[] numbers = new int[4];
			for (int i = 0; i < 4; i++)
				numbers [i] = int.Parse (solveString [i].ToString ());
			
			solution = SolveGame (numbers);

		
			// Swaps the ASCII operators for the symbols shown to the player.
			solution = solution.Replace ('*', '×');
			solution = solution.Replace ('/', '÷');

			for (int i = 0; i < solution.Length; i++)
			{
				if (solution [i] == '(') 
					mark1 = i;				
				if (solution [i] == ')') { 
					mark2 = i;
					break;
				}	
			}

			Debug.Log (solution);
			hint2.text = solution.Substring (mark1 + 1, mark2 - (mark1 + 1));
			another.text = "Buy Another?";
		} 
		else if (hintCounter == 1) 
		{
			for (int i = 0; i < solution.Length; i++)
			{
				Debug.Log (mark1);
				if (i == mark1 || i == mark2) 
				{
					Debug.Log ("skipping: " + i);
					continue;
				}

				Debug.Log (solution);
				if (solution [i] == '(') 
					mark3 = i;
				if (solution [i] == ')') { 
					mark4 = i;
					break;
				}	
			}
			hint2.text = solution.Substring (mark3 + 1, mark4 - (mark3 + 1));
		} 
		else if (hintCounter == 2)
		{
			hint2.text = solution.Substring (1, solution.Length - 2);
			another.text = "No More Hints!";
		}

		// The cost is taken only after a hint has been shown; refused calls returned earlier
		// without charging.
		if (mode == "random") 
			score--;

		else if (mode == "levels") 
			score -= levelLevels;

		if (score < 0) //sanity check
			score = 0;

		PlayerPrefs.SetInt ("Score", score);

		if (mode == "random")
			scoreText.GetComponent<Text> ().text = ": " + score;
		else if (mode == "levels")
			scoreText.GetComponent<Text> ().text = ": " + score + "  (Lvl " + levelLevels + ")";
		else
			Debug.Log ("mode not recognised");
		current.text = ": " + score;

		// Once this reaches 3, the check at the top refuses any further hints for this puzzle.
		hintCounter++;
	}
		
	public void QuitGame()
	{
		Application.Quit ();
	}

	/// <summary>
	/// Clears the tiles and hides every panel except the menu.
	/// </summary>
	public void ShowMenu()
	{
		RemoveTiles ();
		board.SetActive (false);
		operators.SetActive (false);
		colorScheme.SetActive (false);
		showLevels.SetActive (false);
		hints.SetActive (false);
		tutorial.SetActive (false);
		menu.SetActive (true);
	}

	/// <summary>
	/// Starts a round in the mode already set, and hides the win text that GameWin leaves showing
	/// after the last level.
	/// </summary>
	public void HideMenu()
	{
		winText.SetActive (false);
		ResetHints ();
		InstantiateTiles ();
		board.SetActive (true);
		operators.SetActive (true);
		colorScheme.SetActive (false);
		showLevels.SetActive (false);
		menu.SetActive (false);
	}

	/// <summary>
	/// Sets levels mode before opening the level picker, whose buttons set levelLevels and then
	/// call HideMenu, as LevelGetter does. It also runs CheckDisabled on each object tagged
	/// LevelButton.
	/// </summary>
	public void ShowLevels()
	{
		mode = "levels";

		click.Play ();
		RemoveTiles ();
		board.SetActive (false);
		operators.SetActive (false);
		menu.SetActive (false);
		showLevels.SetActive (true);

		GameObject[] levelButtons = GameObject.FindGameObjectsWithTag ("LevelButton");
		foreach (GameObject button in levelButtons)
			button.GetComponent<ButtonManager> ().CheckDisabled ();
	}

	/// <summary>
	/// Sets random mode, then starts a round with the loaded or last chosen levelRandom.
	/// </summary>
	public void GoToRandom()
	{
		mode = "random";

		click.Play ();
		RemoveTiles ();
		scoreText.GetComponent<Text> ().text = ": " + score;
		ResetHints ();
		HideMenu ();
	}

	public void ShowHints()
	{
		if (hints.activeSelf)
			hints.SetActive (false);
		else
			hints.SetActive (true);
	}

	/// <summary>
	/// Shows the operators panel together with the tutorial.
	/// </summary>
	public void ShowTurorial()
	{
		menu.SetActive (false);
		tutorial.SetActive (true);
		operators.SetActive (true);
	}

	/// <summary>
	/// Clears the hint text and the counter, and sets the hint price label to match the mode.
	/// </summary>
	public void ResetHints()
	{
		hint2.text = string.Empty;
		hintCounter = 0;
		current.text = ": " + score;
		another.text = string.Empty;

		if (mode == "random")
			hintExplanation.text = "Buy Hint : 1";
		else if (mode == "levels")
			hintExplanation.text = "Buy Hint : " + levelLevels;
		else
			Debug.Log ("mode not recognised");
	}

	public void PlayClick()
	{
		click.Play ();
	}

	//Hint generator
	string SolveGame(int[] numbers)
	{
		int loopCounter = 0;
		int[] locked = new int[] { -1, -1, -1, -1 };

		float solutionValue = 0;

		int a1 = -2;
		int b1 = -2;
		int c1 = -2;
		int d1 = -2;

		int a2 = -2;
		int b2 = -2;
		int c2 = -2;
		int d2 = -2;

		for (int i1 = 0; i1 < 4; i1++)
		{
			// Frees the previous first pick before locking the new one. Only indices 0 to 3 are
			// ever stored, so the starting -2 matches nothing and the first pass frees nothing.
			int temp = Contains (locked, a1);
			if (temp != -1)
				locked [temp] = -1;
			Add (locked, i1);
			a1 = i1;
			a2 = numbers [i1];

			for (int i2 = 0; i2 < 5; i2++) 
			{

				// An i2 of 4 is past the last index, so the loop frees the second pick and resets
				// b1 before moving to the next first pick.
				if (i2 == 4)
				{
					locked [Contains (locked, b1)] = -1;
					b1 = -2;
					break;
				}

				if (Contains (locked, i2) != -1)
					continue;

				temp = Contains (locked, b1);
				if (temp != -1)
					locked [temp] = -1;
				Add (locked, i2);
				Debug.Log ("locking " + i2);
				b1 = i2;
				b2 = numbers [i2];

				for (int x1 = 0; x1 < 4; x1++) 
				{

					for (int x2 = 0; x2 < 5; x2++)
					{
						Debug.Log ("start of loop: " + locked[0] + " " + locked[1] + " " + locked[2] + " " + locked[3]);
						// The same end-of-range step for the third pick.
						if (x2 == 4)
						{
							locked [Contains (locked, c1)] = -1;
							c1 = -2;
							break;
						}

						Debug.Log ("locked now: " + c1);
						if (Contains (locked, x2) != -1)
							continue;

						temp = Contains (locked, c1);
						if (temp != -1) {
							Debug.Log ("unlocking " + c1);
							locked [temp] = -1;
						}
						Add (locked, x2);
						Debug.Log ("locking " + x2);
						c1 = x2;
						c2 = numbers [x2];

						for (int y1 = 0; y1 < 4; y1++) 
						{

							// Picks as the fourth number the one index that is not locked; it is
							// not locked itself.
							for (int y2 = 0; y2 < 4; y2++) 
							{
								if (Contains (locked, y2) != -1)
									continue;

								d2 = numbers [y2];

								for (int z1 = 0; z1 < 4; z1++) 
								{
									try
									{
										// For example, with a2=1, b2=2, c2=3, d2=1 and x1=0, y1=2,
										// z1=0: 1+2=3, 3×3=9, 9+1=10, so it returns
										// "(((1+2)*3)+1)".
										if (OpFunc (x1, a2, b2) >= 0 && OpFunc (y1, OpFunc (x1, a2, b2), c2) >= 0 && OpFunc (z1, OpFunc (y1, OpFunc (x1, a2, b2), c2), d2) == 10)
											return "(((" + a2 + GetOp (x1) + b2 + ")" + GetOp (y1) + c2 + ")" + GetOp (z1) + d2 + ")";
									} catch (System.DivideByZeroException) {}

									try
									{
										if (OpFunc (x1, a2, b2) >= 0 && OpFunc (y1, c2, d2) >= 0 && OpFunc (z1, OpFunc (x1, a2, b2), OpFunc (y1, c2, d2)) == 10)
											return "((" + a2 + GetOp (x1) + b2 + ")" + GetOp (z1) + "(" + c2 + GetOp (y1) + d2 + "))";
									} catch (System.DivideByZeroException) {}

									try
									{
										if (OpFunc (x1, c2, d2) >= 0 && OpFunc (y1, b2, OpFunc (x1, c2, d2)) >= 0 && OpFunc (z1, a2, OpFunc (y1, b2, OpFunc (x1, c2, d2))) == 10)
											return "(" + a2 + GetOp (z1) + "(" + b2 + GetOp (y1) + "(" + c2 + GetOp (x1) + d2 + ")))";
									} catch (System.DivideByZeroException) {}

									try
									{
										if (OpFunc (x1, b2, c2) >= 0 && OpFunc (y1, a2, OpFunc (x1, b2, c2)) >= 0 && OpFunc (z1, OpFunc (y1, a2, OpFunc (x1, b2, c2)), d2) == 10)
											return "((" + a2 + GetOp (y1) + "(" + b2 + GetOp (x1) + c2 + "))" + GetOp (z1) + d2 + ")";
									} catch (System.DivideByZeroException) {}

									try
									{
										if (OpFunc (x1, b2, c2) >= 0 && OpFunc (y1, OpFunc (x1, b2, c2), d2) >= 0 && OpFunc (z1, a2, OpFunc (y1, OpFunc (x1, b2, c2), d2)) == 10)
											return "(" + a2 + GetOp (z1) + "((" + b2 + GetOp (x1) + c2 + ")" + GetOp (y1) + d2 + "))";
									} catch (System.DivideByZeroException) {}	
								} 


							} 
						}
					}
				}
			}
		}
		return "no solution";
	}


	/// <summary>
	/// Operator codes 0 to 3 here must match the cases in OpFunc, because SolveGame evaluates with
	/// one and prints with the other.
	/// </summary>
	string GetOp(int i)
	{
		switch (i)
		{
		case 0:
			return "+";

		case 1:
			return "-";

		case 2:
			return "*";

		case 3:
			return "/";

		default:
			return "BIG ERROR";
		}
	}

	/// <summary>
	/// Works in float, so a quotient such as 7/2 keeps its fraction, 3.5, for later steps.
	/// </summary>
	float OpFunc(int i, float a, float b)
	{
		switch (i)
		{
		case 0:
			return a+b;

		case 1:
			return a-b;

		case 2:
			return a*b;

		case 3:
			return a/b;

		default:
			return -1.0f;
		}
	}

	/// <summary>
	/// Returns the position of the first element equal to i, or -1 if none is.
	/// </summary>
	int Contains(int[] array, int i)
	{
		for (int j = 0; j < array.Length; j++)
			if (array [j] == i)
				return j;

		return -1;
	}

	/// <summary>
	/// Writes i into the first -1 slot; if no slot is free, nothing is stored.
	/// </summary>
	void Add(int[] array, int i)
	{
		for (int j = 0; j < array.Length; j++)
		{
			if (array [j] == -1) {
				array [j] = i;
				return;
			}
		}
	}


	/// <summary>
	/// Maps an ASCII operator to the symbol shown to the player, matching the Replace calls in
	/// Hint; any other character gives "ERROR".
	/// </summary>
	string GetOpFromChar(char c)
	{
		switch (c)
		{
		case '+':
			return "+";
		case '-':
			return "-";
		case '*':
			return "×";
		case '/':
			return "÷";

		default:
			return "ERROR";
		}
	}
}

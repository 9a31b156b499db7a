/*
 * Builds and runs one puzzle board from a level string of the form "board | hints". The board part
 * holds one character per tile of a square grid: X marks a disabled tile, A–F mark gems, a–f mark
 * gem end tiles, and digits other than 0 mark portals. BUILD must run first. It creates the tiles,
 * then the gems and portals, then the gem ends, and fills TILES (flat, in string order) and TABLE
 * (the same tiles by row and column). Board states are kept as strings in UNDO so undo and reset
 * can move gems back through SET_BOARD. HINT compares stored solution paths against the live tile
 * IDs to draw the next step.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Game : MonoBehaviour {

	/// <summary>
	/// Fetched in BUILD; the other public methods dereference it, so they need BUILD to have run
	/// once.
	/// </summary>
	private Core CORE;

	public GameObject TILE;
	public GameObject SPARK;
	public GameObject GEM_SPARK;
	public GameObject PORTAL;

	public Material GEM_MATERIAL;
	public Material TILE_MATERIAL;
	public Material ENDTILE_MATERIAL;

	public ParticleSystem HINT_ANIM1;
	public ParticleSystem HINT_ANIM2;
	public ParticleSystem PORTAL_ANIM1;
	public ParticleSystem PORTAL_ANIM2;
	public ParticleSystem TOUCH_EFFECT;
	public ParticleSystem GEMPLOSION;

	public Text LEVEL_TEXT;
	public Text BOTTOM_TEXT;

	/// <summary>
	/// Row-major grid of the same Tile objects held in TILES, indexed as TABLE[row][col] via
	/// GET_TABLE_ID.
	/// </summary>
	[HideInInspector] public List <Tile[]> TABLE = new List <Tile[]> ();
	[HideInInspector] public List <Tile> TILES = new List <Tile> ();
	[HideInInspector] public List <GameObject> GEMS = new List <GameObject> ();
	[HideInInspector] public List <GameObject> PORTALS = new List <GameObject> ();
	[HideInInspector] public List <GameObject> SPARKS = new List <GameObject> ();

	[HideInInspector] public int tileCount;
	[HideInInspector] public int portalCount;
	[HideInInspector] public int gemCount;
	[HideInInspector] public int rows;

	/// <summary>
	/// Board snapshots, one character per tile. Entry 0 is the level's starting board, and the last
	/// entry is treated as the current board.
	/// </summary>
	private List<string> UNDO = new List <string> ();
	/// <summary>
	/// Suffixes for the "Gems/GEM" prefab names. The nth gem found in the board string takes entry
	/// n after the list is passed to CORE.RNG_INT.
	/// </summary>
	private int [] GEM_NUMS = new int [] {1,2,3,4,5,6,7,8,9,10,11,12,13,14,15};
	private string [] GEM_COLORS = new string [] {"FF0000","00FF00","0088FF","FFA900","FF00FF","C2EEFF"};
	/// <summary>
	/// Portal colours, picked by portal digit minus one, so digit 1 takes entry 0.
	/// </summary>
	private string [] COLORS = new string [] {"FF0000","E23388","DD88FF","6666FF","42AEFF","00FF00","119962","FFFF00","BB9966","FFFFFF"};

	/// <summary>
	/// Position matters: gemCodes[j] is the gem whose solution path is HINTS[j].
	/// </summary>
	private List <string> gemCodes = new List <string> {"A","B","C","D","E","F"};
	private List <string> gemEndCodes = new List <string> {"a","b","c","d","e","f"};
	[HideInInspector] public List <int[]> HINTS = new List <int[]> ();
	/// <summary>
	/// Indexes into HINTS, filled 0..n-1 and handed to CORE.RNG_INT, which sets the order HINT
	/// tries gems in.
	/// </summary>
	private int [] GEM_HINT_ORDER;
	private List <LineRenderer> LINES = new List <LineRenderer> ();

	public bool HINT_ACTIVE = false;

	/// <summary>
	/// Tile indices of the most recent hint step, from the gem's tile to the portal or end tile it
	/// should reach.
	/// </summary>
	[HideInInspector] public int [] PATH;
	private Gem HINT_GC;

	public void BUILD (string S){

		if (CORE == null) {
			CORE = gameObject.GetComponent<Core> ();
		}

		CLEAN ();

		CORE.RNG_INT (GEM_NUMS);
		CORE.RNG_STR (GEM_COLORS);
		CORE.RNG_STR (COLORS);

		// tmp[0] is the board string and tmp[1] the hint paths.
		string [] tmp = CORE.SPLIT (S," | ");

		SET_HINTS (tmp[1]);

		UNDO.Add (tmp[0]);

		tileCount = tmp[0].Length;

		// The board is taken as square: 25 characters give 5 rows. SET_CAMERA only handles 5 to 10
		// rows.
		rows = (int)Mathf.Sqrt (tileCount);

		for (int n=0;n<rows;n++) {
			TABLE.Add (new Tile[rows]);
		}

		for (int i=0;i<tileCount;i++){
			TILES.Add (Instantiate (TILE).AddComponent <Tile> ());
			int [] T = GET_TABLE_ID (i);
			TILES[i].TABLE_ID = T;

			TABLE[T[0]][T[1]] = TILES [i];
			// Lays tiles 0.2 apart, with x from the column and z falling by row. With rows = 5 and
			// i = 7, x = 1.4 − 1·5·0.2 = 0.4 and z = −0.2.
			Vector3 tmpPos = new Vector3 ((i*0.2f) - Mathf.Floor (i/rows) * rows*0.2f, 0, -0.2f*Mathf.Floor (i/rows));
			TILES[i].transform.position = tmpPos;
			TILES[i].origTilePosition = tmpPos;

			if (UNDO [0] [i].ToString () == "X") {
				TILES [i].DISABLE ();	
			}
		}

		COUNT_GEMS ();
		PORTAL_COUNT ();
		SET_CAMERA ();

		// Gem names were set in COUNT_GEMS as "letter-tileIndex", so SPLIT[0] is the gem code and
		// SPLIT[1] its tile.
		for (int i=0; i<gemCount; i++) {
			string [] SPLIT = CORE.SPLIT (GEMS [i].name, "-");
			Vector3 pos = TILES [int.Parse (SPLIT [1])].transform.position;
			GameObject spark = Instantiate (GEM_SPARK);
			spark.transform.parent = GEMS [i].transform;
			spark.transform.localPosition = Vector3.zero;
			GEMS [i].tag = "Exploder";
			GEMS [i].transform.position = new Vector3 (pos.x, pos.y+0.28f, pos.z);
			GEMS [i].GetComponent <Renderer>().material = Instantiate (GEM_MATERIAL);
			// Gem colours go by gem order, so a board with more gems than GEM_COLORS entries would
			// run past the array.
			GEMS [i].GetComponent <Renderer> ().material.color = CORE.HexToColor (GEM_COLORS [i]);
			spark.GetComponent <ColorParticles> ().init (CORE.HexToColor (GEM_COLORS [i]));
			Gem gc = GEMS [i].AddComponent <Gem> ();
			gc.ID = SPLIT [0];
			gc.TABLE_ID = GET_TABLE_ID (int.Parse (SPLIT [1]));
			gc.origScale = GEMS [i].transform.localScale;
			gc.gemPosition = GEMS [i].transform.position;
			gc.color = CORE.HexToColor (GEM_COLORS [i]);
			int [] T = GET_TABLE_ID (int.Parse (SPLIT [1]));
			TABLE[T[0]][T[1]].ID = SPLIT[0];
			TABLE[T[0]][T[1]].GEM = gc;
		}

		for (int i=0; i<PORTALS.Count; i++) {
			string [] SPLIT = CORE.SPLIT (PORTALS[i].name,"-");
			PORTALS [i].tag = "portal";

			// Portal names are "digit-tileIndex"; the digit picks the colour, so both tiles
			// sharing a digit get the same colour.
			Color tmpColor = CORE.HexToColor (COLORS [int.Parse (SPLIT [0])-1]);
			PORTALS [i].GetComponent <ColorParticles> ().init (tmpColor);
			int [] T = GET_TABLE_ID (int.Parse (SPLIT[1]));
			TABLE[T[0]][T[1]].ID = SPLIT [0];
			TABLE[T[0]][T[1]].PORTAL = PORTALS [i].transform;
		}

		// Runs last because GET_GEM_COLOR reads the gem materials coloured in the loop above.
		GEM_ENDS ();			
	}

	private void SET_CAMERA(){

		Vector3 t = Vector3.zero;

		switch (rows) {
			case 5 : 
				t = new Vector3(0.4f, 1.85f, -0.57f);
				break;
			case 6 : 
				t = new Vector3(0.5f, 2.15f, -0.71f);
				break;
			case 7 : 
				t = new Vector3(0.605f, 2.44f, -0.84f);
				break;
			case 8 : 
				t = new Vector3(0.705f, 2.75f, -0.96f);
				break;
			case 9 : 
				t = new Vector3(0.800f, 3.05f, -1.09f);
				break;
			case 10 : 
				t = new Vector3(0.903f, 3.4f, -1.24f);
				break;
		}

		// A row count outside 5 to 10 leaves the camera at the origin.
		Camera.main.transform.position = t;

	}

	public void CLEAN (){
		// Nothing has been built yet on the first BUILD, so there is nothing to destroy.
		if (TILES.Count < 1) {
			return;
		}

		for (int i=0; i < GEMS.Count; i++) {
			Destroy (GEMS [i]);
		}
		for (int i=0; i < PORTALS.Count; i++) {
			Destroy (PORTALS [i]);
		}
		for (int i=0; i < SPARKS.Count; i++) {
			Destroy (SPARKS [i]);
		}
		for (int i=0; i < LINES.Count; i++) {
			Destroy (LINES [i].gameObject);
		}
		for (int i=0; i < TILES.Count; i++) {
			Destroy (TILES [i].gameObject);
		}
		TABLE.Clear ();
		TABLE = new List <Tile[]> ();
		TILES.Clear ();
		TILES = new List <Tile> ();
		GEMS.Clear ();
		GEMS = new List <GameObject> ();
		PORTALS.Clear ();
		PORTALS = new List <GameObject> ();
		SPARKS.Clear ();
		SPARKS = new List <GameObject> ();
		CORE.MESSAGE_TEXT.gameObject.SetActive (false);
		UNDO.Clear ();
		UNDO = new List <string> ();
		PATH = null;
		HINT_GC = null;
		HINTS.Clear ();
		HINTS = new List <int[]> ();
		HINT_ACTIVE = false;
		LINES.Clear ();
		LINES = new List <LineRenderer> ();
	}

	private void COUNT_GEMS (){
		int c = 0;
		for (int i=0; i<UNDO[0].Length; i++) {
			if (gemCodes.Contains (UNDO[0][i].ToString())) {
				// GEMS is filled in board-string order, so c counts gems as they appear left to
				// right.
				GEMS.Add (Instantiate (Resources.Load ("Gems/GEM" + GEM_NUMS[c])as GameObject));
				GEMS[c].name = UNDO[0][i].ToString()+"-"+i.ToString();
				GEMS [c].tag = "Exploder";

				int [] T = GET_TABLE_ID (i);
				TABLE[T[0]][T[1]].init ("GEM", GEMS [c].transform, UNDO[0][i].ToString());
				c++;
			}
		}

		gemCount = c;
	}

	private void PORTAL_COUNT (){

		int c = 0;
		int N;
		for (int i=0; i<UNDO[0].Length; i++) {
			if (UNDO [0] [i].ToString () != "0") {
				if (int.TryParse (UNDO [0] [i].ToString (), out N)) {
					int [] T = GET_TABLE_ID (i);
					Vector3 pos = TABLE[T[0]][T[1]].transform.position;
					pos.y = 0.22f;
					PORTALS.Add (Instantiate (PORTAL,pos, Quaternion.identity) as GameObject);
					TABLE[T[0]][T[1]].init ("PORTAL", PORTALS [c].transform, UNDO[0][i].ToString());
					PORTALS [c].name = N.ToString () + "-" + i.ToString ();
					c++;
				}
			}
		}

		// Halving the count gives the number of portal pairs, which assumes each portal digit
		// appears on two tiles.
		portalCount = c / 2;
	}

	private void GEM_ENDS (){

		for (int i=0; i<UNDO[0].Length; i++) {
			if (gemEndCodes.Contains (UNDO[0][i].ToString())) {
				SPARKS.Add (Instantiate (SPARK));
				int j = SPARKS.Count - 1;
				Vector3 tmp = TILES [i].transform.position;
				tmp.y = 0.25f;
				SPARKS [j].transform.position = tmp;
				// The lower-case end code is upper-cased to find its gem, so an "a" tile takes the
				// colour of gem "A", or white if there is none.
				SPARKS [j].GetComponent <ColorParticles> ().init (GET_GEM_COLOR (UNDO[0][i].ToString().ToUpper ()));
				int [] T = GET_TABLE_ID (i);
				TABLE[T[0]][T[1]].init ("SPARK", SPARKS [j].transform, UNDO[0][i].ToString());
			}
		}
	}

	public void RESET (){
		// Needs at least one saved move beyond the starting board, and is ignored while slow
		// motion is running.
		if (UNDO.Count < 2 || CORE.slowMotionSpeed < 1.0f) {
			return;
		}

		if (HINT_ACTIVE) {
			CLEAN_HINT_LINES ();
		}

		SET_BOARD (UNDO[0]);

		CORE.SHARED.AUDIO.playSound ("reset",1,0.9f+Random.Range (0.0f,0.3f),false);
		// Keeps only the starting board, so undo history is lost after a reset.
		UNDO.RemoveRange (1,UNDO.Count-1);
	}

	public void UNDO_SAVE (){
		string tmp = string.Empty;
		for (int i=0; i<TILES.Count; i++) {
			// SET_BOARD reads snapshots one character per tile, so this holds only while every
			// tile ID is a single character.
			tmp += TILES [i].ID;
		}
		UNDO.Add (tmp);
	}

	public void UNDO_TAP (){

		if (CORE.DRAG != null) {
			if (CORE.DRAG.PRESSED) {
				return;
			}
		}

		if (UNDO.Count < 2 || CORE.slowMotionSpeed < 1.0f) {
			return;
		}

		if (HINT_ACTIVE) {
			CLEAN_HINT_LINES ();
		}


		CORE.SHARED.AUDIO.playSound ("undo" + Random.Range (1,4),1,0.9f+Random.Range (0.0f,0.3f),false);

		// Restores the state before the last move. With UNDO = [start, s1, s2], the board becomes
		// s1 and the list becomes [start, s1].
		SET_BOARD (UNDO [UNDO.Count - 2]);
		UNDO.RemoveAt (UNDO.Count - 1);
	}

	/// <summary>
	/// Walks the snapshot and clears each tile's gem link, then relinks gems by code. It moves each
	/// gem onto its tile's original position, keeping the gem's height.
	/// </summary>
	public void SET_BOARD (string S){
		for (int i=0;i<S.Length;i++) {
			string C = S[i].ToString ();
			int n;
			TILES[i].GEM = null;
			if(C == "X"){
				TILES[i].DISABLE ();
			}else if(int.TryParse (C, out n) || gemEndCodes.Contains (C)){
				TILES[i].RESET ();
			}else if( gemCodes.Contains (C)){
				for (int j=0;j<GEMS.Count;j++) {
					Gem g = GEMS [j].GetComponent <Gem> ();
					if (g.ID == C) {
						TILES [i].GEM = g;
						TILES [i].RESET();
						TILES[i].ID = C;
						CORE.SET_CHILDREN (GEMS[j],true);
						Vector3 tmp = TILES[i].origTilePosition;
						tmp.y = GEMS[j].transform.position.y;
						g.gemPosition = tmp;
						GEMS[j].transform.position = tmp;
						g.TABLE_ID = GET_TABLE_ID (i);
					}
				}
			}
		}
	}

	private void SET_HINTS (string S){
		// Each "-"-separated segment is the solution path for one gem, in gemCodes order.
		string [] split = CORE.SPLIT (S,"-");
		GEM_HINT_ORDER = new int [split.Length];

		for (int i=0;i<split.Length;i++) {
			GEM_HINT_ORDER [i] = i;
			HINTS.Add (HINT_INT (split[i]));
		}

		CORE.RNG_INT (GEM_HINT_ORDER);
	}

	private int [] HINT_INT (string H){
		// Reads two-digit tile indices, so "120713" gives [12, 7, 13]. An odd trailing character
		// is dropped, and indices stop at 99.
		int [] tmp = new int [H.Length/2];
		for (int i=0;i<H.Length/2;i++) {
			tmp [i] = int.Parse (H [i*2].ToString () + H[i*2+1].ToString ());
		}
		return tmp;
	}

	public void HINT(){
		if (HINT_ACTIVE) {
			CORE.MESSAGE ("a  hint  is\ncurrently active", false,false);
			return;
		}

		PATH = null;
		for (int i=0;i<HINTS.Count;i++) {
			int j = GEM_HINT_ORDER [i];
			// Finds where along its path the gem currently sits: at the start, on a portal within
			// the path, or nowhere usable (-1).
			int checkpoint = CHECK_GEM_CHECKPOINTS (HINTS [j],gemCodes [j] );

			if (checkpoint == -1) {
				continue;
			}

			int path = CHECK_GEM_PATH (HINTS [j], checkpoint + 1);

			if (path == -1) {
				continue;
			} else {

				// Copies the slice from the gem's tile to the next stop, inclusive. With path
				// [12,13,14,19], the gem on 12 and a portal on 14, checkpoint = 0, path = 2, and
				// PATH = [12,13,14].
				PATH = new int [path - checkpoint + 1];

				for (int n=checkpoint; n<path+1; n++) {
					PATH [n - checkpoint] = HINTS [j] [n];						
				}

				HINT_GC = TILES [PATH [0]].GEM;
				Gem g = TILES [PATH [0]].GEM;
				ADD_HINT_LINES (PATH,g );
				Color tmp = TILES [PATH [0]].GEM.color;
				HINT_ANIM1.transform.position = g.gemPosition;
				HINT_ANIM1.GetComponent <ColorParticles> ().init (tmp);
				HINT_ANIM1.Clear ();
				HINT_ANIM1.Play ();

				if (TILES [PATH [PATH.Length - 1]].PORTAL != null) {
					// A portal target takes the portal's particle colour; an end tile keeps the
					// gem colour set above.
					tmp = TILES [PATH [PATH.Length - 1]].PORTAL.GetComponent <ParticleSystem> ().startColor;
					HINT_ANIM2.transform.position = TILES [PATH [PATH.Length - 1]].PORTAL.transform.position;
				} else {
					HINT_ANIM2.transform.position = TILES [PATH [PATH.Length - 1]].SPARK.transform.position;
				}
				HINT_ANIM2.GetComponent <ColorParticles> ().init (tmp);
				HINT_ANIM2.Clear ();
				HINT_ANIM2.Play ();
				if (!CORE.SHARED.TUTORIAL) {
					CORE.SHARED.ADD_HINTS (-1);
					CORE.SHARED.HINT_USED ();
				}

				if(Random.Range (0.0f,100.0f) < 30){
					CORE.SHARED.AUDIO.playSound ("hint"+Random.Range (1,4),1,1,false);
				}else{
					CORE.SHARED.AUDIO.playSound ("hintUsed",1,0.9f+Random.Range (0.0f,0.3f),false);
				}

				break;
			}
		}
		if (PATH == null) {
			CORE.MESSAGE ("undo or reset\nthe board", false,false);
		}

		// Reordered after every call, so repeated hints can pick a different gem first.
		CORE.RNG_INT (GEM_HINT_ORDER);
	}

	public void SHOW_LAST_HINT (){
		if (HINT_ACTIVE) {
			return;
		}
		// Redraws the last hint only if some tile on it does not have the ID "X".
		for (int i=0; i<PATH.Length; i++) {
			if (TILES [PATH [i]].ID != "X") {
				CORE.SHARED.AUDIO.playSound ("gem"+Random.Range (10,15),1,1,false);
				ADD_HINT_LINES (PATH, HINT_GC);
				return;
			}
		}
		CORE.MESSAGE ("undo  to  see\nlast  hint",false,false);
	}

	private int CHECK_GEM_CHECKPOINTS (int [] P, string G){

		if (TILES [P [0]].ID == G) {
			return 0;
		}
		// A gem already on its path's final tile has nothing left to hint.
		if (TILES [P [P.Length - 1]].ID == G) {
			return -1;
		}

		for (int i=1; i<P.Length; i++) {
			if(TILES[P[i]].ID == G && TILES [P [i]].PORTAL != null){
				return i;
			}
		}

		return -1;
	}

	private int CHECK_GEM_PATH (int [] P, int S){
		for (int i=S; i<P.Length; i++) {
			// The step is blocked by a tile whose ID is X or one holding a gem. It ends at the
			// first portal or end-spark tile.
			if (TILES [P [i]].ID == "X" || TILES [P [i]].GEM != null) {
				return -1;
			} else {
				if (TILES [P [i]].PORTAL != null	|| TILES [P [i]].SPARK != null) {
					return i;
				}
			}
		}
		return -1;
	}

	private void ADD_HINT_LINES (int [] H, Gem G){
		Color tmp = G.color;

		// Draws one segment per consecutive pair of path tiles, growing the LINES pool only when
		// the path needs more segments than were drawn before.
		for (int i=0; i<H.Length-1; i++) {
			if (i+1 > LINES.Count) {
				LINES.Add (Instantiate (CORE.LINE));
			}

			Vector3 pos = TILES [H [i]].origTilePosition;
			pos.y = 0.28f;
			LINES [i].SetVertexCount (2);
			LINES [i].SetColors (tmp, tmp);
			LINES [i].SetWidth (0.012f, 0.012f);
			LINES [i].SetPosition (0, pos);
			pos = TILES [H [i + 1]].origTilePosition;
			pos.y = 0.28f;
			LINES [i].SetPosition (1, pos);
			LINES [i].gameObject.SetActive(true);
		}

		HINT_ACTIVE = true;
	}

	public void CLEAN_HINT_LINES (){
		for (int i=0;i<LINES.Count;i++) {
			LINES [i].gameObject.SetActive (false);
		}
		HINT_ACTIVE = false;
	}

	public int [] GET_TABLE_ID (int N){
		// N / rows is integer division. With rows = 6, N = 14 gives row 2 and column 2.
		int row = Mathf.FloorToInt (N / rows);
		int col = N - row * rows;
		return new int[] {row,col};
	}

	private Color GET_GEM_COLOR (string G){
		for (int i=0;i<gemCount;i++) {
			if (GEMS[i].name[0].ToString () == G) {
				return GEMS[i].GetComponent <Renderer>().material.color;
			}
		}
		return Color.white;
	}

	private void SHOW_HINT_PATH (int H1, int H2, int [] PATH){
		string tmp = string.Empty;
		for (int i=0;i<PATH.Length;i++) {
			// Logs the indices each followed by a dot, so [3,4,9] prints "3.4.9.".
			tmp += PATH [i] + ".";
		}
		Debug.Log (tmp);
	}

}

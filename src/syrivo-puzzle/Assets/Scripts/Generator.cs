/*
 * Builds 10x10 puzzle levels by random walk and keeps the ones that pass every check. BEGIN calls
 * GENERATE repeatedly. Each pass picks step lengths, drops gems on the grid, and walks them
 * through MOVE, ADD_PORTAL and END_POSITION. That walk fills TABLE (live board), TABLE_START (the
 * saved puzzle) and HINTS (the cell path). THE_END then filters the finished board, LOG_TABLE
 * serializes it, and FINAL_TEST rejects broken or duplicate layouts before the string is appended
 * to FINAL. All of this state is instance fields that GENERATE resets, so calls must not overlap.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class Generator : MonoBehaviour {

	private int tiles = 100;
	private int numberOfGems = 1;

	private float maxXTiles = 0.2f;
	private float minTotal = 0.8f;
	private int maxPortals = 4;
	private int maxStep = 6;

	private Core CORE;
	private int rows;

	/// <summary>
	/// Cells vacated by the current walk segment, newest first; reset at each portal and at each
	/// gem's end.
	/// </summary>
	private List<int[]> LINE = new List<int[]>();
	private List<string[]> TABLE = new List<string[]>();
	/// <summary>
	/// The puzzle as saved: gem letters for starts, lowercase letters for ends, "0" for path cells,
	/// digits for portal pairs and "X" for blocked cells.
	/// </summary>
	private List<string[]> TABLE_START = new List<string[]>();
	/// <summary>
	/// Per gem, concatenated two-digit cell codes from TABLE_TO_STR describing its whole route.
	/// </summary>
	private Dictionary<string, string> HINTS = new Dictionary<string, string> ();
	private string LAST_HINT = string.Empty;
	private List<string> gemCodes = new List<string>{"A","B","C","D","E","F"}; //support up to 6 gems
	
	private int gemEnded = 0;
	
	private int sparkCount = 0;
	private int moves = 0;
	private int movesBeforeSpark = 0;

	/// <summary>
	/// Planned walk lengths, one per segment (portals plus gems), followed by a trailing 0.
	/// </summary>
	private List<int> STEPS = new List<int> ();
	private int stepCount;

	private int SUCCESS_COUNT;

	private bool STOP;

	private int GEN_COUNT;

	private int FINAL_COUNT;
	private StringBuilder LEVEL = new StringBuilder();

	private int WHILE_COUNT;

	public void GET_ATT()
	{	
		CORE = GetComponent<Core>();
		// Each entry becomes "maxX-minTotal-portals-step". For example j=1, i=6, s=4 gives
		// "0.25-0.75-6-8", which yields 3*6*4 = 72 entries.
		string[] maxXs = new string[]{"0.2-0.8", "0.25-0.75", "0.3-0.7"};

		string[] L = new string[maxXs.Length * 6 * 4];

		int k = 0;
		for(int j=0; j<maxXs.Length; j++)
		{
			for(int i=4; i<10; i++)
			{
				for(int s=2; s<6; s++)
				{
					L[k] = maxXs[j] + "-" + i + "-" + s*2;
					k++;
				}
			}
		}

		CORE.RNG_STR(L);

		for(int i=0; i<L.Length; i++)
		{
			CORE.ATT.Add(L[i]);
		}
	}

	private void SET_ATT(string s)
	{
		string[] ss = CORE.SPLIT(s, "-");
		// Splitting on "-" gives exactly four parts because the decimal values contain no dash;
		// InvariantCulture keeps "." as the decimal separator.
		maxXTiles = float.Parse(ss[0], System.Globalization.CultureInfo.InvariantCulture);
		minTotal = float.Parse(ss[1], System.Globalization.CultureInfo.InvariantCulture);
		maxPortals = int.Parse(ss[2]);
		maxStep = int.Parse(ss[3]);
	}

	private StringBuilder FINAL = new StringBuilder();

	private List<string> ATT = new List<string>();
	private int SPARK_FAIL_COUNT = 0;
	private List<string> TEST_TABLE = new List<string>();
	private List<string> TEST_TABLE2 = new List<string>();

	public void BEGIN(string S = "")
	{
		CORE = GetComponent<Core>();

		if(S != string.Empty)
		{
			SET_ATT(S);
		}

		// Stops early once a GENERATE call exhausts its 5000 step-sum retries, or once Unity's
		// reserved memory exceeds 2.5e9 bytes.
		for(int i=0; i<10000; i++)
		{
			WHILE_COUNT = 0;
			STOP = false;
			GENERATE();
			if(WHILE_COUNT > 5000)
			{
				break;
			}
			if(Profiler.GetTotalReservedMemory() > 2500000000)
			{
				Debug.Log("MEMORY BREAK!!!");
				break;
			}
		}
		
		CORE.LAST_SUCCESS_COUNT = SUCCESS_COUNT;
		CORE.SUCCESS_COUNT += SUCCESS_COUNT;
		CORE.FINAL += FINAL;
	}

	private void GENERATE()
	{
		LINE.Clear();
		TABLE.Clear();
		TABLE_START.Clear();
		HINTS.Clear();

		LINE = new List<int[]> ();
		TABLE = new List<string[]> ();
		TABLE_START = new List<string[]> ();
		HINTS = new Dictionary<string, string>();

		gemEnded = 0;
		
		sparkCount = 0;
		moves = 0;

		// With tiles = 100 this gives a 10x10 board.
		rows = (int)Mathf.Sqrt (tiles);

		int sum = 0;
		// Re-rolls until the total lies strictly between floor(tiles*minTotal) and tiles. With
		// minTotal 0.8 that means 81..99. Random.Range(1, maxStep) excludes maxStep, so 10
		// segments at maxStep 10 can sum to at most 90.
		while(sum <= (int)(tiles * minTotal) || sum >= tiles)
		{
			sum = 0;
			STEPS.Clear();
			STEPS = new List<int> ();
			int step;
			for(int i=0; i<maxPortals+numberOfGems; i++)
			{
				step = UnityEngine.Random.Range(1, maxStep);
				sum = sum + step;
				STEPS.Add(step);
			}

			WHILE_COUNT++;
			if(WHILE_COUNT > 5000)
			{
				Debug.Log("WHILE COUNT 5000");
				STOP = true;
				return;
			}
		}

		// MOVE indexes STEPS[moves + 1] to carry leftover moves forward, so the trailing 0 keeps
		// the last segment in range.
		STEPS.Add(0);

		movesBeforeSpark = STEPS[0];

		for(int i=0; i<rows; i++)
		{
			TABLE.Add(new string[rows]);
			TABLE_START.Add(new string[rows]);
		}

		GEM_START_POSITIONS();
	}

	private void GEM_START_POSITIONS()
	{
		int r = 0;
		int t = 0;
		int gem = 0;
		while(gem < numberOfGems)
		{
			r = UnityEngine.Random.Range(0, rows); //row
			t = UnityEngine.Random.Range(0, rows); //col

			if(TABLE[r][t] != null)
				continue;

			TABLE[r][t] = gemCodes[gem];
			TABLE_START[r][t] = gemCodes[gem];
			HINTS.Add (gemCodes[gem], TABLE_TO_STR(r, t));

			gem++;
		}

		gem = 0;
		// Runs one segment per STEPS entry, cycling through the gems in order; a STOP raised
		// inside a segment abandons the whole level.
		for(int i=0; i<maxPortals+numberOfGems; i++)
		{
			stepCount = 0;
			MOVE(gemCodes[gem]);
			if(STOP)
				return;

			gem++;
			if(gem > numberOfGems - 1)
			{
				gem = 0;
			}

		}
	}

	/// <summary>
	/// Walks gem G one random free orthogonal cell per call, recursing until the current segment's
	/// count runs out. If the gem gets boxed in, the unused count is added to the next segment
	/// instead. The segment then ends in a portal or, once maxPortals are used, in the gem's end
	/// cell.
	/// </summary>
	private void MOVE(string G)
	{
		int[] pos = SEARCH(G);
		int[] nextPos;

		List<int[]> posPossibleList = new List<int[]> ();
		if(CHECK_POS(pos[0] - 1, pos[1]))
		{
			posPossibleList.Add(new int[]{pos[0]-1, pos[1]});
		}
		if(CHECK_POS(pos[0] + 1, pos[1]))
		{
			posPossibleList.Add(new int[]{pos[0]+1, pos[1]});
		}
		if(CHECK_POS(pos[0], pos[1] - 1))
		{
			posPossibleList.Add(new int[]{pos[0], pos[1]-1});
		}
		if(CHECK_POS(pos[0], pos[1] + 1))
		{
			posPossibleList.Add(new int[]{pos[0], pos[1]+1});
		}

		if(posPossibleList.Count > 0)
		{
			nextPos = posPossibleList[UnityEngine.Random.Range(0, posPossibleList.Count)];

			TABLE[nextPos[0]][nextPos[1]] = G;
			TABLE[pos[0]][pos[1]] = "X";
			// Pushes the vacated cell so CHECK_POS and ADD_PORTAL can see the most recent trail.
			LINE.Insert(0, pos);

			if(IS_LONE_X(nextPos))
			{
				STEPS[moves + 1] = STEPS[moves + 1] + movesBeforeSpark;
				movesBeforeSpark = 0;
			}
		}
		else
		{
			STEPS[moves + 1] = STEPS[moves + 1] + movesBeforeSpark;
			movesBeforeSpark = 0;
			nextPos = pos;
		}

		if(movesBeforeSpark <= 0)
		{
			moves++;
			if(sparkCount < maxPortals)
			{
			TABLE[nextPos[0]][nextPos[1]] = "X";
				ADD_PORTAL(G);
			}
			else
			{
				END_POSITION(G, nextPos);
				return;
			}
		}
		else
		{
			HINTS[G] += TABLE_TO_STR(nextPos[0], nextPos[1]);
			// Cells the walk passes over become "0" path cells in the saved puzzle unless
			// something already marked them.
			if(TABLE_START[LINE[0][0]][LINE[0][1]] == null)
			{
				TABLE_START[LINE[0][0]][LINE[0][1]] = "0";
			}

			movesBeforeSpark--;
			MOVE(G);
		}
		
	}

	private void ADD_PORTAL(string G)
	{
		CLEAN_LONE_X();
		if(LINE.Count < 1)
		{
			STOP = true;
			return;
		}
		// The portal entry is the last vacated cell. The exit may be any empty cell outside its
		// 3x3 neighbourhood.
		List<int[]> spkPosList = FIND_SPARK_TILE(LINE[0]);
		if(spkPosList.Count < 1)
		{
			STOP = true;
			return;
		}

		int[] spkPos = spkPosList[UnityEngine.Random.Range(0, spkPosList.Count)];

		TABLE_START[LINE[0][0]][LINE[0][1]] = (sparkCount+1) + string.Empty;
		TABLE_START[spkPos[0]][spkPos[1]] = (sparkCount+1) + string.Empty;

		HINTS[G] += TABLE_TO_STR(LINE[0][0], LINE[0][1]);
		HINTS[G] += TABLE_TO_STR(spkPos[0], spkPos[1]);

		TABLE[spkPos[0]][spkPos[1]] = G;
		// Starts a fresh trail from the exit and loads the next segment's length.
		LINE = new List<int[]> ();
		movesBeforeSpark = STEPS[moves];

		sparkCount++;
	}

	private List<int[]> FIND_SPARK_TILE(int[] P)
	{
		List<int[]> list = new List<int[]>();
		for(int i=0; i<rows; i++)
		{
			for(int j=0; j<rows; j++)
			{
				if(TABLE[i][j] == null)
				{
					if(!DIST_IS_ONE(P, new int[]{i, j}))
					{
						list.Add(new int[]{i, j});
					}
				}
			}
		}

		return list;
	}

	private void END_POSITION(string G, int[] POS)
	{
		TABLE[POS[0]][POS[1]] = G.ToLower();
		TABLE_START[POS[0]][POS[1]] = G.ToLower();

		HINTS[G] += TABLE_TO_STR(POS[0], POS[1]);

		gemEnded++;
		
		if(LINE.Count>0)
		{
			if(TABLE_START[LINE[0][0]][LINE[0][1]] == null)
			{
				TABLE_START[LINE[0][0]][LINE[0][1]] = "0";
			}
		}

		LINE = new List<int[]> ();
		
		// THE_END runs only after the last gem has ended.
		if(gemEnded == numberOfGems)
		{
			THE_END();
		}
	}

	/// <summary>
	/// Fills every unset cell with "X" and rejects the board if X count exceeds
	/// floor(tiles*maxXTiles), e.g. 20 at 0.2. It also rejects the board unless each portal number
	/// and each gem letter appear exactly twice. Otherwise it serializes the board and appends it,
	/// quoted and comma-terminated, to FINAL.
	/// </summary>
	private void THE_END()
	{
		int countX = 0;
		for(int i=0; i<rows; i++)
		{
			for(int j=0; j<rows; j++)
			{
				if(TABLE_START[i][j] == null)
				{
					TABLE_START[i][j] = "X";
				}

				if(TABLE_START[i][j] == "X")
				{
					countX++;
				}
			}
		}

		if(countX > Mathf.FloorToInt(tiles * maxXTiles))
		{
			return;
		}

		if(!CHECK_SPARKS())
		{
			return;
		}
		if(!CHECK_GEMS())
		{
			return;
		}

		LOG_TABLE(true);
		if(!FINAL_TEST(LEVEL.ToString()))
		{
			return;
		}

		FINAL.Append("\"" + LEVEL.ToString() + "\"" + ",\n");
		SUCCESS_COUNT++;
	}

	private bool CHECK_GEMS()
	{
		int[] gemCount = new int[numberOfGems];
		for(int i=0; i<numberOfGems; i++)
		{
			gemCount[i] = 0;
		}

		for(int i=0; i<rows; i++)
		{
			for(int j=0; j<rows; j++)
			{
				for(int k=0; k<numberOfGems; k++)
				{
					if(TABLE_START[i][j] == gemCodes[k] || TABLE_START[i][j] == gemCodes[k].ToLower())
					{
						gemCount[k]++;
					}
				}
			}
		}

		for(int i=0; i<gemCount.Length; i++)
		{
			if(gemCount[i] != 2)
			{
				return false;
			}
		}

		return true;
	}

	private bool CHECK_SPARKS()
	{
		int[] sparkCount = new int[maxPortals];
		for(int i=0; i<maxPortals; i++)
		{
			sparkCount[i] = 0;
		}

		for(int i=0; i<rows; i++)
		{
			for(int j=0; j<rows; j++)
			{
				for(int k=0; k<maxPortals; k++)
				{
					if(TABLE_START[i][j] == (k+1).ToString())
					{
						sparkCount[k]++;
					}
				}
			}
		}

		for(int i=0; i<maxPortals; i++)
		{
			if(sparkCount[i] != 2)
			{
				SPARK_FAIL_COUNT++;
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Replays each gem's hint as two-digit cell indices, so "37" is row 3, col 7. The first cell
	/// must hold the gem letter, the last its lowercase form, and every cell between must be a
	/// digit. Every cell not on some route must already be "X". The board is then reduced to an
	/// X/G/Y pattern and rejected if any stored level has the same pattern.
	/// </summary>
	private bool FINAL_TEST(string F)
	{
		string tables = CORE.SPLIT (F, " | ")[0];
		string str = string.Empty;
		string str2;
		
		string[] hints = CORE.SPLIT(CORE.SPLIT(F, " | ")[1], "-");

		TEST_TABLE.Clear();
		TEST_TABLE2.Clear();

		TEST_TABLE = new List<string>();
		TEST_TABLE2 = new List<string>();

		for(int i=0; i<tables.Length; i++)
		{
			TEST_TABLE.Add(tables[i].ToString());
			TEST_TABLE2.Add(tables[i].ToString());
		}

		int tempInt;
		int t;
		for(int i=0; i<hints.Length; i++)
		{
			for(int j=0; j<hints[i].Length/2; j++)
			{
				t = int.Parse(hints[i][j*2].ToString() + hints[i][j*2+1].ToString());

				TEST_TABLE2[t] = "X";

				if(j==0 && TEST_TABLE[t] != gemCodes[i])
				{
					return false;
				}
				if(j==(hints[i].Length/2-1) && TEST_TABLE[t] != gemCodes[i].ToLower())
				{
					return false;
				}

				if(j>0 && j<(hints[i].Length/2-1) && !int.TryParse(TEST_TABLE[t], out tempInt))
				{
					return false;
				}
			}
		}

		for(int i=0; i<TEST_TABLE2.Count; i++)
		{
			if(TEST_TABLE2[i] != "X")
			{
				return false;
			}
		}

		for(int i=0; i<tables.Length; i++)
		{
			if(tables[i].ToString() == "0" || tables[i].ToString() == "X")
			{
				str += "X";
			}
			else if(gemCodes.Contains(tables[i].ToString().ToUpper()))
			{
				str += "G";
			}
			else if(int.TryParse(tables[i].ToString(), out tempInt))
			{
				str += "Y";
			}
		}

		for(int i=0; i<CORE.LEVELS.Count; i++)
		{
			str2 = CORE.SPLIT(CORE.LEVELS[i], " | ")[0];
			string temp = string.Empty;
			
			for(int j=0; j<str2.Length; j++)
			{
				if(str2[j].ToString() == "0" || str2[j].ToString() == "X")
				{
					temp += "X";
				}
				else if(gemCodes.Contains(str2[j].ToString().ToUpper()))
				{
					temp += "G";
				}
				else if(int.TryParse(str2[j].ToString(), out tempInt))
				{
					temp += "Y";
				}
			}

			if(temp == str)
			{
				Debug.Log("SIMILAR FOUND!!");
				return false;
			}
		}

		CORE.LEVELS.Add(LEVEL.ToString());

		return true;
	}

	private string TABLE_TO_STR(int R, int C)
	{
		// Encodes cell (R,C) as R*rows+C, zero-padded to two digits; (0,5) becomes "05".
		string str = string.Empty + (R * rows + C);
		if(str.Length < 2)
		{
			str = "0" + str;
		}
		// Returns empty when the code equals the previous one returned, so a cell is not logged
		// twice in a row.
		if(LAST_HINT != str)
		{
			LAST_HINT = str;
			return str;
		}
		else
		{
			return string.Empty;
		}
	}

	private void LOG_TABLE(bool ST = false)
	{
		string B = string.Empty;
		List<string[]> TABLE_TEMP = TABLE;
		if(ST)
		{
			TABLE_TEMP = TABLE_START;
		}
		
		// Output is the grid rows concatenated, then " | ", then each gem's hint joined by "-".
		LEVEL.Remove(0, LEVEL.Length);

		for(int i=0; i<TABLE_TEMP.Count; i++)
		{
			for(int j=0; j<TABLE_TEMP.Count; j++)
			{
				B+= TABLE_TEMP[i][j];
			}

			LEVEL.Append(B);
			B = string.Empty;
		}

		string tempHintStr = " | ";
		for(int i=0; i<numberOfGems; i++)
		{
			tempHintStr += HINTS[gemCodes[i]];
			if(i<numberOfGems-1)
			{
				tempHintStr += "-";
			}
		}

		LEVEL.Append(tempHintStr);
	}

	private int[] SEARCH(string S)
	{
		for(int i=0; i<rows; i++)
		{
			for(int j=0; j<rows; j++)
			{
				if(TABLE[i][j] == S)
				{
					return new int[]{i, j};
				}
			}
		}

		return null;
	}

	private bool DIST_IS_ONE(int[] P1, int[] P2)
	{
		// True for the same cell or any of its eight neighbours.
		if(Mathf.Abs(P1[0] - P2[0]) < 2 && Mathf.Abs(P1[1] - P2[1]) < 2)
		{
			return true;
		}

		return false;
	}

	private bool CHECK_POS(int P1, int P2)
	{
		if(P1 < 0 || P2 < 0 || P1 > rows-1 || P2 > rows-1)
		{
			return false;
		}

		if(TABLE[P1][P2] != null)
		{
			return false;
		}

		// Rejects a cell touching both of the last two vacated cells. With trail (4,4) then (5,4)
		// and the gem at (5,5), cell (4,5) is refused, so the path cannot fold back beside itself.
		if(LINE.Count > 1)
		{
			int[] p1 = LINE[0];
			int[] p2 = LINE[1];

			if(DIST_IS_ONE(new int[]{P1, P2}, p1) && DIST_IS_ONE(new int[]{P1, P2}, p2))
			{
				return false;
			}
		}

		return true;
	}
	
	/// <summary>
	/// Seals empty cells whose four sides are all X or board edge, marking them blocked in both
	/// boards.
	/// </summary>
	private void CLEAN_LONE_X()
	{
		for(int i=0; i<rows; i++)
		{
			for(int j=0; j<rows; j++)
			{
				if(TABLE[i][j] == null)
				{
					if(IS_LONE_X(new int[]{i, j}))
					{
						TABLE[i][j] = "X";
						TABLE_START[i][j] = "X";
					}
				}
			}
		}
	}

	private bool IS_LONE_X(int[] P)
	{
		int row = P[0];
		int col = P[1];

		int count = 0;

		// Off-board sides count as walls, so corner (0,0) with X at (1,0) and (0,1) is enclosed.
		if(row - 1 < 0 || TABLE[row - 1][col] == "X")
		{
			count++;
		}
		if(row + 1 > rows-1 || TABLE[row + 1][col] == "X")
		{
			count++;
		}
		if(col - 1 < 0 || TABLE[row][col - 1] == "X")
		{
			count++;
		}
		if(col + 1 > rows-1 || TABLE[row][col + 1] == "X")
		{
			count++;
		}

		if(count > 3)
		{
			return true;
		}

		return false;
	}
}

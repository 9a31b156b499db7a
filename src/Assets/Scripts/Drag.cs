/*
 * Drags a gem across the board. DOWN picks up the gem on the pressed tile. ENTER moves the gem one
 * orthogonal step into an empty tile, through a portal to its partner, or onto its matching spark.
 * UP releases the gem and saves an undo step if it moved. PRESSED, GEM and MOVED carry each drag
 * between these calls.
 */
using UnityEngine;

public class Drag : MonoBehaviour {

	Core CORE;
	public GameObject FIREWORKS;

	[HideInInspector] public bool PRESSED = false;
	Gem GEM;
	bool MOVED;

	public void DOWN(Tile T)
	{
		if (CORE == null)
		{
			CORE = GameObject.Find("! CORE !").GetComponent<Core>();
		}

		// A gem whose tile's ORIG_ID equals its lowercased ID sits on its own spark, so it cannot
		// be picked up.
		if (PRESSED || CORE.LOCK || CORE.slowMotionSpeed < 1.0f || T.GEM == null || T.ORIG_ID == T.GEM.ID.ToLower())
		{
			return;
		}

		PRESSED = true;
		MOVED = false;
		GEM = T.GEM;
		GEM.PING();
		CORE.GAME.TOUCH_EFFECT.transform.position = GEM.gemPosition;
		CORE.GAME.TOUCH_EFFECT.Play();
		CORE.SHARED.AUDIO.playSound("chimesLoop", 1, 1, true);
	}

	public void ENTER(Tile T)
	{
		// The move is taken only at Manhattan distance 1. From (2,3), the tile (2,4) passes, while
		// (3,4) gives 2 and is ignored.
		if (!PRESSED || Mathf.Abs(T.TABLE_ID[0] - GEM.TABLE_ID[0]) + Mathf.Abs(T.TABLE_ID[1] - GEM.TABLE_ID[1]) != 1)
		{
			return;
		}

		Tile FROM = CORE.GAME.TABLE[GEM.TABLE_ID[0]][GEM.TABLE_ID[1]];
		Tile TO = T;

		if (T.ID == "0")
		{
			MOVE(FROM, T);
		}
		else if (T.PORTAL != null && T.ID == T.ORIG_ID)
		{
			// The partner is the other portal tile with the same ID.
			TO = CORE.GAME.TILES.Find(P => P != T && P.PORTAL != null && P.ID == T.ID);
			MOVE(FROM, TO);
			T.DROP();
			T.PORTAL.gameObject.SetActive(false);
			TO.PORTAL.gameObject.SetActive(false);
			PLAY(CORE.GAME.PORTAL_ANIM1, T.transform.position);
			PLAY(CORE.GAME.PORTAL_ANIM2, TO.transform.position);
			CORE.GAMECOLORCHANGER.changeColor(T.PORTAL.GetComponent<ParticleSystem>().startColor);
		}
		else if (T.SPARK != null && T.ID == GEM.ID.ToLower())
		{
			MOVE(FROM, T);
			CORE.SET_CHILDREN(T.SPARK.gameObject, false);
			CORE.SET_CHILDREN(GEM.gameObject, false);
			PLAY(CORE.GAME.GEMPLOSION, T.transform.position);
			CORE.SHAKE(5);
			CORE.SHARED.AUDIO.playSound("explosion" + Random.Range(1, 9));
			UP();

			// The level completes only once no spark tile still keeps its original ID, meaning
			// every spark has been covered.
			for (int i = 0; i < CORE.GAME.TILES.Count; i++)
			{
				if (CORE.GAME.TILES[i].SPARK != null && CORE.GAME.TILES[i].ID == CORE.GAME.TILES[i].ORIG_ID)
				{
					return;
				}
			}

			CORE.SLOWMO();
			CORE.FIREWORKS = CORE.FX(FIREWORKS, T.transform);
			CORE.SHARED.AUDIO.playSound("fireworks");
			CORE.LEVEL_COMPLETE.OPEN();
		}
	}

	void MOVE(Tile FROM, Tile TO)
	{
		if (CORE.GAME.HINT_ACTIVE)
		{
			CORE.GAME.CLEAN_HINT_LINES();
		}

		MOVED = true;
		FROM.GEM = null;
		FROM.DROP();
		TO.ID = GEM.ID;
		TO.GEM = GEM;
		GEM.TABLE_ID = TO.TABLE_ID;
		Vector3 P = TO.origTilePosition;
		P.y = GEM.gemPosition.y;
		GEM.gemPosition = P;
		GEM.transform.position = P;
	}

	void PLAY(ParticleSystem P, Vector3 POS)
	{
		P.transform.position = POS;
		P.Clear();
		P.Play();
	}

	public void UP()
	{
		if (!PRESSED)
		{
			return;
		}

		PRESSED = false;
		CORE.SHARED.AUDIO.stopSoundLoop();

		if (MOVED)
		{
			CORE.GAME.UNDO_SAVE();
		}
	}
}

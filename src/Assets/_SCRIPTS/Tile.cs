/*
 * Holds one board cell's state: an ID, an optional gem, portal or spark, and its grid index.
 * DISABLE and DROP mark the cell "X"; DROP also hands it to physics and schedules DEACTIVATE.
 * RESET restores the original ID, transform, gem scale and markers. Mouse events go to CORE's
 * Drag.
 */
using UnityEngine;

public class Tile : MonoBehaviour 
{
	public string ID = "0";
	public string ORIG_ID = "0";
	public bool DROPPED = false;
	public Vector3 origTilePosition;
	public int[] TABLE_ID = new int[2];
	public Gem GEM;
	public Transform PORTAL;
	public Transform SPARK;
	Rigidbody RB;
	Core CORE;

	public void init(string E, Transform T, string D)
	{
		switch (E)
		{
		case "GEM" : GEM = T.GetComponent<Gem>(); break;
		case "PORTAL" : PORTAL = T; break;
		case "SPARK" : SPARK = T; break;
		}
		ID = D;
		ORIG_ID = D;
	}

	public void DISABLE()
	{
		// A tile that is already "X" is left untouched, so repeated calls do nothing.
		if (ID == "X") return;
		ID = "X"; 
		DROPPED = true;
		gameObject.SetActive(false);
	}

	public void DROP()
	{
		if (RB == null)
			RB = GetComponent<Rigidbody>();

		ID = "X"; 
		DROPPED = true;
		RB.useGravity = true;
		RB.isKinematic = false;
		
		float X = Random.Range(0.1f,1f);
		float Y = Random.Range(1f,2.5f);
		float Z = Random.Range(0.1f,1f);

		// The impulse always points up, between 1 and 2.5, with small positive X and Z.
		RB.AddForce(X,Y,Z,ForceMode.Impulse);			
		Invoke("DEACTIVATE",4f);
	}

	public void DEACTIVATE()
	{
		// While the tile is above y -1 it shrinks over 2 s and is checked again 4 s later; once
		// below that height it is hidden.
		if (transform.position.y > -1)
		{
			iTween.ScaleTo(gameObject, iTween.Hash(
				"name","tileScale"+TABLE_ID[0]+TABLE_ID[1],
				"scale",Vector3.zero,
				"time",2f,
				"easeType","linear"
			));
			Invoke("DEACTIVATE",4f);
			return;
		}
		gameObject.SetActive(false);
	}

	public void RESET()
	{
		if (RB == null)
			RB = GetComponent<Rigidbody>();

		ID = ORIG_ID; 
		DROPPED = false;
		gameObject.SetActive(true);
		RB.useGravity = false;
		RB.isKinematic = true;

		// The tween name comes from the grid index, e.g. [2,3] gives "tileScale23", the same name
		// DEACTIVATE used.
		iTween.StopByName("tileScale"+TABLE_ID[0]+TABLE_ID[1]);
		transform.localScale = Vector3.one;
		transform.eulerAngles = new Vector3(270f,0f,0f);
		transform.position = origTilePosition;
		if (GEM != null) 
		{
			iTween.StopByName("scaleGem");
			GEM.transform.localScale = GEM.origScale;
		}

		CancelInvoke("DEACTIVATE");

		// The portal and spark come back only on tiles without a gem.
		if (PORTAL != null && GEM == null) PORTAL.gameObject.SetActive(true);
		if (SPARK != null && GEM == null) SPARK.gameObject.SetActive(true);
	}

	void OnMouseDown()
	{
		DRAG().DOWN(this);
	}

	void OnMouseEnter()
	{
		DRAG().ENTER(this);
	}

	void OnMouseUp()
	{
		DRAG().UP();
	}

	Drag DRAG()
	{
		if (CORE == null)
			CORE = GameObject.Find("! CORE !").GetComponent<Core>();
		return CORE.DRAG;
	}
}

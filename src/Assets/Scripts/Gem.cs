/*
 * Holds a gem's position, ID, two-entry table index, drag tiles, base scale and colour. PING pops
 * the gem to 1.25 times its size.
 */
using UnityEngine;
using System.Collections.Generic;


public class Gem : MonoBehaviour {

    public Vector3 gemPosition;

    public string ID = string.Empty;

    public int[] TABLE_ID = new int[2];

    public List<Tile> dragTiles = new List<Tile>();

    public Vector3 origScale;

    public Color color;

    public void PING()
    {
        iTween.StopByName("scaleGem");
        // origScale must be set before PING is called; a zero origScale would tween the gem down
        // to nothing.
        this.gameObject.transform.localScale = origScale * 1.25f;

        iTween.ScaleTo(this.gameObject, iTween.Hash("name", "scaleGem", "delay", 0.02f, "scale", origScale, "time", 0.3f, "easeType", "easeOutQuart"));
    }
}

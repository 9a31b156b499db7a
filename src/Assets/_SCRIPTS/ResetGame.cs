/*
 * Shows a confirm-reset panel under the shared CORE.LOCK. OPEN plays its sound before checking
 * slowMotionSpeed, so the panel can stay closed after the sound. YES resets the game, then closes
 * without the close sound.
 */
using UnityEngine;

public class ResetGame : MonoBehaviour 
{
	private Core CORE;

	// Use this for initialization
	public void OPEN()
	{
		if (CORE == null)
			CORE = GameObject.Find("! CORE !").GetComponent<Core>();
		if (CORE.DRAG != null && CORE.DRAG.PRESSED) return;
		if (CORE.LOCK) return;

		CORE.SHARED.AUDIO.playSound("open"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);
		if (CORE.slowMotionSpeed < 1f) return;

		gameObject.SetActive(true);
		CORE.LOCK = true;
	}		

	public void CLOSE(bool A=true)
	{
		if (A) CORE.SHARED.AUDIO.playSound("close"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);

		gameObject.SetActive(false);
		CORE.LOCK = false;
	}

	public void YES()
	{
		CORE.SHARED.AUDIO.playSound("chimes"+Random.Range(1,6),0.1f,1,false);
		CORE.GAME.RESET();
		CLOSE(false);
	}
}

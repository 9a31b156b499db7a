/*
 * Shows a statistics panel: the nine text fields are filled from CORE.SHARED before the scale-in
 * tween. It does nothing while CORE.LOCK is held, then takes the lock until CLOSE.
 */
using UnityEngine;

public class Stats : MonoBehaviour 
{
	private Core CORE;
	public UnityEngine.UI.Text BEGINNER, NOVICE, INTERMEDIATE, ADVANCED, EXPERT, MASTER, TOTAL, HINTS, HINTS_USED;

	public void OPEN()
	{
		if (CORE == null)
			CORE = GameObject.Find("! CORE !").GetComponent<Core>();
		if (CORE.LOCK) return;

		SET_STATS();

		CORE.SHARED.AUDIO.playSound("open"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);
		gameObject.transform.localScale = Vector3.zero;
		// This tween has no name, unlike those in Options and PlayLevels, so CLOSE cannot stop it
		// by name.
		iTween.ScaleTo(gameObject, iTween.Hash(
			"scale",Vector3.one,
			"time",0.3f,
			"easeType","easeOutQuart"
		));
		
		gameObject.SetActive(true);
		CORE.LOCK = true;
	}

	void SET_STATS()
	{
		BEGINNER.text = ""+CORE.SHARED.BEGINNER_STATS();
		NOVICE.text = ""+CORE.SHARED.NOVICE_STATS();
		INTERMEDIATE.text = ""+CORE.SHARED.INTERMEDIATE_STATS();
		ADVANCED.text = ""+CORE.SHARED.ADVANCED_STATS();
		EXPERT.text = ""+CORE.SHARED.EXPERT_STATS();
		MASTER.text = ""+CORE.SHARED.MASTER_STATS();
		TOTAL.text = ""+CORE.SHARED.LEVELS_COMPLETED();
		HINTS.text = ""+CORE.SHARED.HINTS;
		HINTS_USED.text = ""+CORE.SHARED.HINTS_USED;
	}

	public void CLOSE(bool A=true)
	{
		if (A) CORE.SHARED.AUDIO.playSound("close"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);
		gameObject.SetActive(false);
		CORE.LOCK = false;
	}
}

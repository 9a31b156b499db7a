/*
 * Runs the options panel: OPEN refuses while a drag is held or another panel holds CORE.LOCK, then
 * copies the four shared flags into the toggles, scales the panel in from zero and takes the lock.
 * Each toggle handler writes its value back to CORE.SHARED, and music and colour changes also act
 * at once on audio or the colour changers. CLOSE packs the four flags into a string, saves it only
 * when it differs from the stored copy, and releases the lock.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class Options : MonoBehaviour 
{
	private Core CORE;

	public UnityEngine.UI.Toggle SOUNDS_TOGGLE, MUSIC_TOGGLE, COLOR_TOGGLE, CLOUD_TOGGLE;

	// Use this for initialization
	void Start () 
	{
	}

	public void OPEN()
	{
		if (CORE == null)
			CORE = GameObject.Find("! CORE !").GetComponent<Core>();
		// Nothing happens while a drag is in progress or while CORE.LOCK is held; CLOSE is what
		// clears the lock.
		if (CORE.DRAG != null && CORE.DRAG.PRESSED) return;
		if (CORE.LOCK) return;

		// The scale starts at zero so the tween grows the panel to full size; CLOSE stops the
		// tween by the same name.
		gameObject.transform.localScale = Vector3.zero;
		CORE.SHARED.AUDIO.playSound("open"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);
		iTween.ScaleTo(gameObject, iTween.Hash(
			"name","optionsScale",
			"scale",Vector3.one,
			"time",0.3f,
			"easeType","easeOutQuart"
		));

		// The toggles are filled before the panel is activated, so they show the current shared
		// values on the first visible frame.
		SET_OPTIONS();
		
		gameObject.SetActive(true);
		CORE.LOCK = true;
	}

	void SET_OPTIONS()
	{
		SOUNDS_TOGGLE.isOn = CORE.SHARED.SOUNDS_ON;
		MUSIC_TOGGLE.isOn = CORE.SHARED.MUSIC_ON;
		COLOR_TOGGLE.isOn = CORE.SHARED.COLOR_CHANGE;
		CLOUD_TOGGLE.isOn = CORE.SHARED.CLOUD_SYNC;
	}

	public void SOUND_CHANGE(UnityEngine.UI.Toggle T)
	{
		// No sound plays while the panel is inactive, so setting isOn on a hidden panel stays
		// silent.
		if (gameObject.activeInHierarchy) CORE.SHARED.AUDIO.playSound("toggle",1,0.9f+Random.Range(0f,0.3f),false);

		CORE.SHARED.SOUNDS_ON = T.isOn;
	}

	public void MUSIC_CHANGE(UnityEngine.UI.Toggle T)
	{		
		if (gameObject.activeInHierarchy) CORE.SHARED.AUDIO.playSound("toggle",1,0.9f+Random.Range(0f,0.3f),false);

		CORE.SHARED.MUSIC_ON = T.isOn;

		if (!T.isOn) CORE.SHARED.AUDIO.MUTE_MUSIC();
		else CORE.SHARED.AUDIO.RESUME_MUSIC();
	}

	public void COLOR_CHANGE(UnityEngine.UI.Toggle T)
	{
		if (gameObject.activeInHierarchy) CORE.SHARED.AUDIO.playSound("toggle",1,0.9f+Random.Range(0f,0.3f),false);

		CORE.SHARED.COLOR_CHANGE = T.isOn;

		if (!T.isOn && CORE.GAMECOLORCHANGER != null) CORE.GAMECOLORCHANGER.RESET();
		if (CORE.MENUCOLORCHANGER != null) CORE.MENUCOLORCHANGER.changeColor();
	}

	public void CLOUD_CHANGE(UnityEngine.UI.Toggle T)
	{
		if (gameObject.activeInHierarchy) CORE.SHARED.AUDIO.playSound("toggle",1,0.9f+Random.Range(0f,0.3f),false);

		CORE.SHARED.CLOUD_SYNC = T.isOn;
	}

	string boolToString(bool B)
	{
		return B ? "1" : "0";
	}

	public void CLOSE(bool A=true)
	{
		if (A) CORE.SHARED.AUDIO.playSound("close"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);

		// One character per flag in a fixed order, e.g. sounds on, music off, colour on, cloud off
		// gives "1010".
		string S = boolToString(CORE.SHARED.SOUNDS_ON)+boolToString(CORE.SHARED.MUSIC_ON)+boolToString(CORE.SHARED.COLOR_CHANGE)+boolToString(CORE.SHARED.CLOUD_SYNC);
		// Closing without any change writes nothing to disk.
		if ((ObscuredString)S != CORE.SHARED.OPTIONS_SAVE)
		{
			CORE.SHARED.OPTIONS_SAVE = S;
			ES2.Save(S,"skyspark.sav?tag=OPTIONS&encrypt=true&password=OPTIONS_PASSWORD");
		}

		iTween.StopByName("optionsScale");
		gameObject.SetActive(false);
		CORE.LOCK = false;
	}
}

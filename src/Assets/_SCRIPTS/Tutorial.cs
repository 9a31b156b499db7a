/*
 * Runs a three-step tutorial. init shows the step 1 labels. NEXT relabels for step 2 when COUNT is
 * 0, otherwise for step 3, where it also takes CORE.LOCK until GOT_IT clears it. It then fades
 * out. FADE_DONE increments COUNT and builds LEVELS[COUNT].
 */
using UnityEngine;

public class Tutorial : MonoBehaviour 
{
	private Core CORE;
	private Color CLR;
	public UnityEngine.UI.Text TEXT;
	public GameObject CENTER, BUTTON_LABELS, ARROW1, ARROW2;
	[HideInInspector]
	public string[] LEVELS = { "XXXXXXXXXXA000aXXXXXXXXXX | 1011121314",
							   "XXXXX1000aXXXXX1000AXXXXX | 19181716150506070809",
							   "20bAaCXX010XX00000c0200B1 | 0308131419240904-23222120000102-051015161718" };
	[HideInInspector]
	public int COUNT = 0;

	// Use this for initialization
	public void init()
	{
		if (CORE == null)
			CORE = GameObject.Find("! CORE !").GetComponent<Core>();
		
		CORE.GAME.BOTTOM_TEXT.text = "tutorial    -    1   of   3";
		ARROW1.SetActive(false);
		ARROW2.SetActive(false);

		CORE.LEVEL_COMPLETE.TEXT.fontSize = 40;
		CORE.LEVEL_COMPLETE.PACK_TEXT.text = "tutorial";
		CORE.LEVEL_COMPLETE.TEXT.text = "level  1  of  3\ncompleted";

		gameObject.SetActive(true);
		CORE.GAME.LEVEL_TEXT.text = "1    /    3";
	}

	public void NEXT()
	{
		if (COUNT == 0)
		{
			CORE.GAME.LEVEL_TEXT.text = "2    /    3";
			CORE.GAME.BOTTOM_TEXT.text = "tutorial    -    2   of   3";
			CORE.LEVEL_COMPLETE.TEXT.text = "level  2  of  3\ncompleted";
			TEXT.text = "drag  the  gem  to  the\nportal  then  to  the  spark";
		}
		else
		{
			// The lock keeps other panels closed until GOT_IT releases it.
			CORE.LOCK = true;
			CORE.GAME.LEVEL_TEXT.text = "3    /    3";
			CORE.GAME.BOTTOM_TEXT.text = "tutorial    -    3   of   3";
			CORE.LEVEL_COMPLETE.TEXT.text = "level  3  of  3\ncompleted";
			TEXT.gameObject.SetActive(false);
			CENTER.gameObject.SetActive(true);
			BUTTON_LABELS.gameObject.SetActive(true);
		}
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(10,15),1,0.9f+Random.Range(0f,0.3f),false);
		FADE();
	}

	public void GOT_IT()
	{
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(10,15),1,0.9f+Random.Range(0f,0.3f),false);
		gameObject.SetActive(false);
		CORE.LOCK = false;
	}

	public void FADE()
	{
		// The load background is shown fully opaque at once, with no fade-in stage.
		CLR = new Color(1,1,1);
		CORE.LOADBG.color = CLR;
		CORE.LOADBG.gameObject.SetActive(true);
		CORE.SHADOW.gameObject.SetActive(true);

		CLR = new Color(0f,0f,0f,0f);
		iTween.ValueTo(CORE.SHADOW.gameObject, iTween.Hash("from",0f,"to",0.5f,"time",0.5f,"easetype","linear","onupdate","FADING","onupdatetarget",gameObject,"oncomplete","FADE_DONE","oncompletetarget",gameObject));
	}

	void FADING(float A)
	{
		CLR.a = A;
		CORE.OUTLINE.effectColor = CORE.SHADOW.effectColor = CLR;
	}

	void FADE_DONE()
	{
		iTween.Stop();
		CORE.SET_COLORS(Color.white);
		COUNT++;
		// COUNT rises before the lookup, so the first NEXT builds LEVELS[1] and the second
		// LEVELS[2]; only two NEXT calls have a level to build.
		CORE.GAME.BUILD(LEVELS[COUNT]);
		CORE.FADE();
	}
}

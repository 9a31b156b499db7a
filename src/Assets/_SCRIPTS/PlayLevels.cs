/*
 * Drives a three-stage level picker: a difficulty pack, then a gem count, then a page of 25
 * numbered levels. CHOSEN and PACK build up the selection between stages. Before MAX_LEVEL is
 * read, CORE.DATA is set from a " - " split of "difficulty - gems - 1". Picking a level starts a
 * two-stage iTween fade, FADE then FADE2 then FADE_DONE. The last callback stores the level string
 * and pack label in CORE.SHARED and loads the Game scene.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class PlayLevels : MonoBehaviour 
{
	private Core CORE;

	public UnityEngine.UI.Text backSmall, backLarge, back5x5;
	public RectTransform[] smallButtons, largeButtons;
	public GameObject PUZZLE_PACKS, GEM_PACKS, LEVELS_5x5;

	private string CHOSEN;
	private string PACK;
	private int CHOSEN_LEVEL;

	//3x3
	private float[] G3 = {90f,-30f,-150f};

	//4x4
	private float[] G4 = {90f,-15f,-120f,-225f};

	//5x5
	private float[] G5 = {110f,22f,-66f,-154f,-242f};

	//6x6
	private float[] G6 = {160f,80f,0f,-80f,-160f,-240f};

	/// <summary>
	/// DIF and GN share an index, so a difficulty name maps to a gem-button count, e.g.
	/// "intermediate" is index 2 and gives 5.
	/// </summary>
	private List<string> DIF = new List<string>() {"beginner","novice","intermediate","advanced","expert","master"};
	private int[] GN = {3,4,5,6,6,6};

	public UnityEngine.UI.Text pageText;
	public LevelButtons LB;
	/// <summary>
	/// With 25 levels per page, 200 pages cover levels 1 to 5000; PAGE stays within 1..MAX_PAGES.
	/// </summary>
	private int PAGE = 1, MAX_PAGES = 200;
	/// <summary>
	/// Both fade stages share this colour; it starts as transparent white for the background and
	/// FADE2 replaces it with black.
	/// </summary>
	private Color CLR = new Color(1,1,1,0);

	public void OPEN()
	{
		if (CORE == null)
			CORE = GameObject.Find("! CORE !").GetComponent<Core>();
		if (CORE.LOCK) return;

		CORE.SHARED.AUDIO.playSound("open"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);
		gameObject.transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash(
			"name","PlayLevelsScale",
			"scale",Vector3.one,
			"time",0.3f,
			"easeType","easeOutQuart"
		));
		
		gameObject.SetActive(true);
		CORE.LOCK = true;
	}

	public void CLOSE(bool A=true)
	{
		if (A) CORE.SHARED.AUDIO.playSound("close"+Random.Range(1,4),1,0.9f+Random.Range(0f,0.3f),false);

		iTween.StopByName("PlayLevelsScale");
		gameObject.SetActive(false);
		CORE.LOCK = false;
	}

	public void BACK_TO_PACK()
	{
		GEM_PACKS.SetActive(false);
		PUZZLE_PACKS.SetActive(true);
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(1,10),1,0.9f+Random.Range(0f,0.3f),false);
	}

	public void PACK_CHOSEN(UnityEngine.UI.Text T)
	{
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(10,15),1,0.9f+Random.Range(0f,0.3f),false);
		PUZZLE_PACKS.SetActive(false);

		CHOSEN = T.text;
		// The button text must match a DIF entry exactly, because IndexOf gives -1 for any other
		// text.
		SET_GEM_BUTTONS(GN[DIF.IndexOf(CHOSEN)]);

		GEM_PACKS.SetActive(true);
	}

	void LEVEL_DONE(RectTransform T)
	{
		// The first character of the button's name is the gem count. CORE.DATA is pointed at that
		// pack so MAX_LEVEL reports its progress. For example, a MAX_LEVEL of 12 shows "11  /
		// 5000".
		CORE.DATA = CORE.SPLIT(CHOSEN+" - "+T.name[0].ToString()+" - 1"," - ");
		T.FindChild("Text Right").GetComponent<UnityEngine.UI.Text>().text = (CORE.MAX_LEVEL()-1)+"  /  5000";
	}

	/// <summary>
	/// Counts below 5 use the large button set and higher counts use the small set. Counts 3 and 5
	/// hide button 0 and lay out buttons 1..N; counts 4 and 6 use buttons 0..N-1. Only the 6-gem
	/// layout uses the small back label.
	/// </summary>
	void SET_GEM_BUTTONS(int N)
	{
		//3 GEMS
		if (N < 5)
		{
			if (N == 3)
			{
				for (int i = 1; i < 4; i++)
				{
					// Button i takes offset G3[i-1], so button 1 sits at y 90 and button 3 at y
					// -150.
					largeButtons[i].anchoredPosition = new Vector2(0f,G3[i-1]);
					LEVEL_DONE(largeButtons[i]);
				}
				largeButtons[0].gameObject.SetActive(false);
			}
			//4 GEMS
			else
			{
				for (int i = 0; i < 4; i++)
				{
					largeButtons[i].anchoredPosition = new Vector2(0f,G4[i]);
					LEVEL_DONE(largeButtons[i]);
				}
				largeButtons[0].gameObject.SetActive(true);
			}
			backSmall.transform.parent.gameObject.SetActive(false);
			backLarge.transform.parent.gameObject.SetActive(true);
			backLarge.text = CHOSEN;
			smallButtons[0].parent.gameObject.SetActive(false);
			largeButtons[0].parent.gameObject.SetActive(true);
		}
		else
		{
			//5 GEMS
			if (N == 5)
			{
				for (int i = 1; i < 6; i++)
				{
					smallButtons[i].anchoredPosition = new Vector2(0f,G5[i-1]);
					LEVEL_DONE(smallButtons[i]);
				}
				smallButtons[0].gameObject.SetActive(false);
				backSmall.transform.parent.gameObject.SetActive(false);
				backLarge.transform.parent.gameObject.SetActive(true);
				backLarge.text = CHOSEN;
			}
			//6 GEMS
			else
			{
				for (int i = 0; i < 6; i++)
				{
					smallButtons[i].anchoredPosition = new Vector2(0f,G6[i]);
					LEVEL_DONE(smallButtons[i]);
				}
				smallButtons[0].gameObject.SetActive(true);
				backSmall.transform.parent.gameObject.SetActive(true);
				backSmall.text = CHOSEN;
				backLarge.transform.parent.gameObject.SetActive(false);
			}
			smallButtons[0].parent.gameObject.SetActive(true);
			largeButtons[0].parent.gameObject.SetActive(false);
		}
	}

	public void BACK_TO_GEMS()
	{
		LEVELS_5x5.SetActive(false);
		GEM_PACKS.SetActive(true);
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(1,10),1,0.9f+Random.Range(0f,0.3f),false);
	}

	public void GEMS_CHOSEN(UnityEngine.UI.Text T)
	{
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(10,15),1,0.9f+Random.Range(0f,0.3f),false);

		string G = T.text[0].ToString();
		PACK = G;
		back5x5.text = CHOSEN+" - "+G+" "+(G == "1" ? "gem" : "gems");

		CORE.DATA = CORE.SPLIT(CHOSEN+" - "+PACK+" - 1"," - ");
		// The grid opens on the page holding the highest reached level. Integer division runs
		// before FloorToInt: MAX_LEVEL 25 gives 24/25 = 0, which is page 1, and 26 gives page 2.
		PAGE = 1+Mathf.FloorToInt((CORE.MAX_LEVEL()-1)/25);
		if (PAGE > MAX_PAGES) PAGE = MAX_PAGES;
		UPDATE_LEVEL_BUTTONS();

		GEM_PACKS.SetActive(false);
		LEVELS_5x5.SetActive(true);
	}

	public void NEXT_PAGE()
	{
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(10,15),0.5f,0.9f+Random.Range(0f,0.3f),false);
		PAGE++;
		// Paging wraps around, so page 200 goes to page 1 and, in PREV_PAGE, page 1 goes to page
		// 200.
		if (PAGE > MAX_PAGES) PAGE = 1;
		UPDATE_LEVEL_BUTTONS();
	}

	public void PREV_PAGE()
	{
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(10,15),0.5f,0.9f+Random.Range(0f,0.3f),false);
		PAGE--;
		if (PAGE < 1) PAGE = MAX_PAGES;
		UPDATE_LEVEL_BUTTONS();
	}

	void UPDATE_LEVEL_BUTTONS()
	{
		int maxLevel = CORE.MAX_LEVEL(), level;

		pageText.text = PAGE+" / "+MAX_PAGES;

		for (int i = 0; i < LB.TEXT.Length; i++)
		{
			UnityEngine.UI.Text T = LB.TEXT[i];
			// Slot i on a page shows (PAGE-1)*25+i+1, e.g. page 3, slot 0 is 51. Four-digit
			// numbers get the smaller font.
			T.text = ""+((PAGE-1)*25+i+1);
			T.fontSize = T.text.Length > 3 ? 30 : 38;

			level = int.Parse(LB.TEXT[i].text);
			// Levels up to maxLevel are clickable and the ones below it show a check. maxLevel
			// itself stays clickable without a check.
			if (level <= maxLevel)
			{
				LB.CHECK[i].gameObject.SetActive(true);
				LB.BUTTON[i].interactable = true;
			}
			else
			{
				LB.CHECK[i].gameObject.SetActive(false);
				LB.BUTTON[i].interactable = false;
			}
			if (level == maxLevel)
			{
				LB.CHECK[i].gameObject.SetActive(false);
			}
		}
	}

	public void LEVEL_CHOSEN(UnityEngine.UI.Text T)
	{
		CHOSEN_LEVEL = int.Parse(T.text);

		FADE();
		CORE.SHARED.AUDIO.playSound("chimes"+Random.Range(1,6),0.25f,1,false);
		CORE.SHARED.AUDIO.playSound("gem"+Random.Range(10,15),1,0.9f+Random.Range(0f,0.3f),false);
	}

	public void FADE()
	{
		CORE.LOADBG.color = CLR;
		CORE.LOADBG.gameObject.SetActive(true);
		// The load background fades from alpha 0 to 1 over 0.5 s, with FADING applying each step.
		// FADE2 then runs on completion.
		iTween.ValueTo(CORE.LOADBG.gameObject, iTween.Hash("from",0,"to",1f,"time",0.5f,"easetype","linear","onupdate","FADING","onupdatetarget",gameObject,"oncomplete","FADE2","oncompletetarget",gameObject));
	}

	public void FADE2()
	{
		CORE.SHADOW.gameObject.SetActive(true);
		CLR = new Color(0f,0f,0f,0f);
		// The outline and shadow fade to half-alpha black; FADE_DONE then runs.
		iTween.ValueTo(CORE.SHADOW.gameObject, iTween.Hash("from",0f,"to",0.5f,"time",0.5f,"easetype","linear","onupdate","FADING2","onupdatetarget",gameObject,"oncomplete","FADE_DONE","oncompletetarget",gameObject));
	}

	void FADING(float A)
	{
		CLR.a = A;
		CORE.LOADBG.color = CLR;
	}

	void FADING2(float A)
	{
		CLR.a = A;
		CORE.OUTLINE.effectColor = CORE.SHADOW.effectColor = CLR;
	}

	void FADE_DONE()
	{
		// The GET_LEVEL key joins difficulty and gem count with no separator, e.g. "novice4". The
		// PACK label uses " - ", e.g. "novice - 4 - 37".
		string S = CORE.GET_LEVEL(CHOSEN+PACK,CHOSEN_LEVEL);
		CORE.SHARED.CHOSEN_LEVEL = S;
		CORE.SHARED.PACK = CHOSEN+" - "+PACK+" - "+CHOSEN_LEVEL;
		Resources.UnloadUnusedAssets();
		// All running tweens are stopped before the scene changes.
		iTween.Stop();
		Application.LoadLevel("Game");
	}
}

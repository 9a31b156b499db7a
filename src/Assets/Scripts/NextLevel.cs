/*
 * Confirms moving to the previous or next level and then loads it inside the current scene. init
 * enables or disables the two arrows based on the current level in CORE.DATA[2]. PREV_LEVEL and
 * NEXT_LEVEL set LEVEL_TO_LOAD, fill in the prompt and take CORE.LOCK. LOAD_LEVEL runs FADE, which
 * tweens the shadow in and then calls FADE_DONE to fetch and load the level and release the lock.
 * LevelComplete also calls LOAD_LEVEL directly after setting LEVEL_TO_LOAD.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class NextLevel : MonoBehaviour {

    Core CORE;
    private Color CLR;
    public Text TEXT;
    public Text PACK_TEXT;
    public int LEVEL_TO_LOAD;
    public Button ARROW1;
    public Button ARROW2;

    public void init()
    {
        if (CORE == null)
        {
            CORE = GameObject.Find("! CORE !").GetComponent<Core>();
        }

        ARROW1.interactable = true;
        ARROW2.interactable = true;

        // The previous arrow is disabled only on level 1, where 1 - 1 = 0 is below 1.
        LEVEL_TO_LOAD = int.Parse(CORE.DATA[2]) - 1;

        if (LEVEL_TO_LOAD < 1)
        {
            ARROW1.interactable = false;
        }

        // After init, LEVEL_TO_LOAD holds the level after the current one.
        LEVEL_TO_LOAD = int.Parse(CORE.DATA[2]) + 1;

        // Example: on level 12 with MAX_LEVEL() 12, 13 is greater than 12, so the next arrow is
        // disabled.
        if (LEVEL_TO_LOAD > CORE.MAX_LEVEL() || LEVEL_TO_LOAD > 5000)
        {
            ARROW2.interactable = false;
        }
    }

    public void PREV_LEVEL()
    {
        if (CORE == null)
        {
            CORE = GameObject.Find("! CORE !").GetComponent<Core>();
        }

        if (CORE.DRAG != null && CORE.DRAG.PRESSED)
        {
            return;
        }

        if (CORE.LOCK)
        {
            return;
        }

        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 1, 0.9f + Random.Range(0.0f, 0.3f));

        // The sound above plays even if this returns early on level 1.
        LEVEL_TO_LOAD = int.Parse(CORE.DATA[2]) - 1;

        if (LEVEL_TO_LOAD < 1)
        {
            return;
        }

        PACK_TEXT.text = CORE.DATA[0] + " - " + CORE.DATA[1] + " gem";

        TEXT.text = "load level <color=#FFF9F4>" + LEVEL_TO_LOAD + "</color> ?";


        this.gameObject.SetActive(true);

        CORE.LOCK = true;
    }

    public void NEXT_LEVEL()
    {
        if (CORE == null)
        {
            CORE = GameObject.Find("! CORE !").GetComponent<Core>();
        }

        if (CORE.DRAG != null && CORE.DRAG.PRESSED)
        {
            return;
        }

        if (CORE.LOCK)
        {
            return;
        }

        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 1, 0.9f + Random.Range(0.0f, 0.3f));

        
 
        // Only the 5000 cap is checked here; the MAX_LEVEL limit comes from ARROW2 being disabled
        // in init.
        LEVEL_TO_LOAD = int.Parse(CORE.DATA[2]) + 1;

        if (LEVEL_TO_LOAD > 5000)
        {
            return;
        }
      
        PACK_TEXT.text = CORE.DATA[0] + " - " + CORE.DATA[1] + " gem";

        TEXT.text = "load level <color=#FFF6F0>" + LEVEL_TO_LOAD + "</color> ?";

        this.gameObject.SetActive(true);

        CORE.LOCK = true;
    }

    public void LOAD_LEVEL()
    {
        if (CORE == null)
        {
            CORE = GameObject.Find("! CORE !").GetComponent<Core>();
        }

        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 1, 0.9f + Random.Range(0.0f, 0.3f));

        FADE();
    }

    public void CLOSE(bool S = true)
    {
        if (S)
        {
            CORE.SHARED.AUDIO.playSound("close" + Random.Range(1, 4), 1, 0.9f + Random.Range(0.0f, 0.3f));
        }

        this.gameObject.SetActive(false);

        CORE.LOCK = false;
    }

    public void FADE()
    {
        // The load backdrop turns opaque white at once, without the timed backdrop fade that the
        // other panels use.
        CLR = new Color(1f, 1f, 1f);
        CORE.LOADBG.color = CLR;
        CORE.LOADBG.gameObject.SetActive(true);
        CORE.SHADOW.gameObject.SetActive(true);

        CLR = new Color(0, 0, 0, 0);
        iTween.ValueTo(CORE.SHADOW.gameObject, iTween.Hash("from", 0f, "to", 0.5f, "time", 0.5f, "easetype", "linear", "onupdate", "FADING", "onupdatetarget", this.gameObject, "oncomplete", "FADE_DONE", "oncompletetarget", this.gameObject));
    }

    void FADING(float A)
    {
        CLR.a = A;
        CORE.OUTLINE.effectColor = CORE.SHADOW.effectColor = CLR;
    }

    void FADE_DONE()
    {
        string[] T = CORE.DATA;

        string DIFFICULTY = T[0];
        string GEMS = T[1];

        // The level is fetched by the difficulty and gem strings joined together, plus the level
        // number.
        string LEVEL = CORE.GET_LEVEL(DIFFICULTY + GEMS, LEVEL_TO_LOAD);

        CORE.SHARED.CHOSEN_LEVEL = LEVEL;
        // For example, difficulty "A", gems "5" and level 8 give "A - 5 - 8".
        CORE.SHARED.PACK = DIFFICULTY + " - " + GEMS + " - " + LEVEL_TO_LOAD;

        Resources.UnloadUnusedAssets();

        // Stops every running tween before the colours reset and the new level loads in this
        // scene.
        iTween.Stop();
        CORE.SET_COLORS(Color.white);
        CORE.LOAD_LEVEL(CORE.SHARED.CHOSEN_LEVEL);
        CORE.FADE();

        // Closes without sound and clears CORE.LOCK, which PREV_LEVEL or NEXT_LEVEL had set.
        CLOSE(false);
    }


}

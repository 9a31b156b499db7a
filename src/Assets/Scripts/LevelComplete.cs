/*
 * Handles the level-complete popup. OPEN reads the current level from CORE.DATA, unlocks the next
 * level when this was the highest level reached, submits the score and scales the panel in. The
 * next-level button either advances the tutorial or hands LEVEL_TO_LOAD to the NextLevel panel NL.
 * Going back to the menu runs the same two-stage fade chain as the back-to-menu panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelComplete : MonoBehaviour {

    Core CORE;
    public Button NEXT_BUTTON;
    public Text TEXT;
    public Text PACK_TEXT;
    int LEVEL_TO_LOAD;
    Color CLR = new Color(1, 1, 1, 0);
    public NextLevel NL;

    public void OPEN()
    {
        if (CORE == null)
        {
            CORE = GameObject.Find("! CORE !").GetComponent<Core>();
        }

        if (CORE.SHARED.TUTORIAL)
        {
            // In tutorial mode the next button is disabled once TUTORIAL.COUNT is above 1.
            if (CORE.TUTORIAL.COUNT > 1)
            {
                NEXT_BUTTON.interactable = false;
            }
        }

        CORE.SHARED.AUDIO.playSound("levelComplete", 0.3f, 0.9f + Random.Range(0.0f, 0.3f));

        if (!CORE.SHARED.TUTORIAL)
        {
            // CORE.DATA[2] is the finished level as a string. For example, "12" gives
            // LEVEL_TO_LOAD 13.
            LEVEL_TO_LOAD = int.Parse(CORE.DATA[2]) + 1;

            PACK_TEXT.text = CORE.DATA[0] + "  -  " + CORE.DATA[1] + "  gem";

            TEXT.text = "level <color=#FFF9F4>" + CORE.DATA[2] + "</color>\ncompleted";

            if (LEVEL_TO_LOAD > 5000)
            {
                NEXT_BUTTON.interactable = false;
            }

            // Only the first clear of the highest level unlocks more. If MAX_LEVEL() is 12 and
            // level 12 is cleared, then 13 - 1 == 12, so the maximum advances and hints are
            // granted. Replaying level 5 changes nothing.
            if(CORE.MAX_LEVEL() == LEVEL_TO_LOAD - 1)
            {
                CORE.ADD_MAX_LEVEL();
                CORE.SHARED.RANDOM_HINTS();
            }
            // The score is submitted on every non-tutorial completion, not only when a new level
            // unlocks.
            CORE.SHARED.WEB.SUBMIT_SCORE(CORE.SHARED.GET_SCORE());
        }


        // Starting at zero scale lets the tween pop the panel open to full size over 0.3 seconds.
        this.transform.localScale = Vector3.zero;
        iTween.ScaleTo(this.gameObject, iTween.Hash("scale", Vector3.one, "time", 0.3f, "easeType", "easeOutQuart"));

        Color C = CORE.WHITEBG.color;
        C.a = 0.4f;
        CORE.WHITEBG.color = C;

        this.gameObject.SetActive(true);

        CORE.LOCK = true;
    }

    public void NEXT_LEVEL()
    {
        // CLOSE runs first so that CORE.LOCK is clear before the next screen is shown.
        CLOSE();

        CLEAN_FIREWORKS();

        if (CORE.SHARED.TUTORIAL)
        {
            CORE.TUTORIAL.NEXT();
        }
        else
        {
            NL.LEVEL_TO_LOAD = LEVEL_TO_LOAD;
            NL.gameObject.SetActive(true);
            // Calls LOAD_LEVEL directly, which goes straight to the fade and skips NL's lock and
            // drag checks.
            NL.LOAD_LEVEL();
        }

    }

    public void CLOSE()
    {
        this.gameObject.SetActive(false);

        CORE.LOCK = false;

        CORE.WHITEBG.gameObject.SetActive(false);
    }

    void CLEAN_FIREWORKS()
    {
        if (CORE.FIREWORKS != null)
        {
            Destroy(CORE.FIREWORKS);
        }
    }

    public void BACK_TO_MENU()
    {
        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 1, 0.9f + Random.Range(0.0f, 0.3f));

        CLEAN_FIREWORKS();

        FADE();
    }

    public void FADE()
    {
        CORE.LOADBG.color = CLR;
        CORE.LOADBG.gameObject.SetActive(true);

        iTween.ValueTo(CORE.LOADBG.gameObject, iTween.Hash("from", 0, "to", 1f, "time", 0.5f, "easetype", "linear", "onupdate", "FADING", "onupdatetarget", this.gameObject, "oncomplete", "FADE2", "oncompletetarget", this.gameObject));
    }

    public void FADE2()
    {
        CORE.SHADOW.gameObject.SetActive(true);
        CLR = new Color(0, 0, 0, 0);
        iTween.ValueTo(CORE.SHADOW.gameObject, iTween.Hash("from", 0f, "to", 0.5f, "time", 0.5f, "easetype", "linear", "onupdate", "FADING2", "onupdatetarget", this.gameObject, "oncomplete", "FADE_DONE", "oncompletetarget", this.gameObject));
    }

    void FADE_DONE()
    {
        iTween.Stop();
        Application.LoadLevel("Menu");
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
}

/*
 * Shows the hints panel and sends each button's choice to CORE.GAME, locking the shared CORE.LOCK
 * flag while the panel is open. OPEN works out which controls are available, and each action
 * closes the panel without the close sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hints : MonoBehaviour {

    Core CORE;
    public Text HINTS_TEXT;
    public GameObject SHOW_LAST_HINT;
    public Button USE_HINT_BUTTON;

    public void OPEN()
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

        CORE.SHARED.AUDIO.playSound("open" + Random.Range(1, 4), 1, 0.9f + Random.Range(0.0f, 0.3f));

        // The "last hint" option appears only when CORE.GAME.PATH is non-null and holds at least
        // one entry.
        SHOW_LAST_HINT.SetActive(CORE.GAME.PATH != null && CORE.GAME.PATH.Length > 0);

        // With a hint count of 0 or less the button is disabled. Tutorial mode, handled below,
        // enables it again whatever the count.
        USE_HINT_BUTTON.interactable= (CORE.SHARED.HINTS < 1) ? false: true;

        if (CORE.SHARED.TUTORIAL)
        {
            HINTS_TEXT.fontSize = 30;
            HINTS_TEXT.text = "free in tutorial";
            USE_HINT_BUTTON.interactable = true;
        }
        else
        {
            HINTS_TEXT.text = CORE.SHARED.HINTS.ToString();
        }

        CORE.WHITEBG.gameObject.SetActive(true);
        this.gameObject.SetActive(true);

        CORE.LOCK = true;
    }

    public void USE_HINT()
    {
        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 0.5f, 0.9f + Random.Range(0.0f, 0.3f));
        
        CORE.GAME.HINT();

        // Passes false so the close sound does not play over the hint sound.
        CLOSE(false);
    }

    public void GET_HINTS()
    {
        CORE.APP_STORE();
    }

    public void LAST_HINT()
    {
        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 1, 0.9f + Random.Range(0.0f, 0.3f));

        CORE.GAME.SHOW_LAST_HINT();

        CLOSE(false);
    }

    /// <summary>
    /// A chooses whether the close sound plays. The backdrop and the lock are reset in every case.
    /// </summary>
    public void CLOSE(bool A = true)
    {
        if (A)
        {
            CORE.SHARED.AUDIO.playSound("close" + Random.Range(1, 4), 1, 0.9f + Random.Range(0.0f, 0.3f));
        }

        CORE.WHITEBG.gameObject.SetActive(false);
        this.gameObject.SetActive(false);

        CORE.LOCK = false;
    }
}

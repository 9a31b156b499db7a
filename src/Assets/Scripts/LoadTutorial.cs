/*
 * Shows a confirmation panel for starting the tutorial. Confirming sets the shared tutorial flag
 * and fades out to the "Game" scene. OPEN checks only CORE.LOCK, not drag state, and no white
 * backdrop is shown. The fade runs as a chain of iTween callbacks: FADE tweens the load backdrop
 * from transparent to opaque white, FADE2 tweens the outline and shadow alpha from 0 to 0.5 in
 * black, and FADE_DONE stops all tweens and loads the scene.
 */
using UnityEngine;

public class LoadTutorial : MonoBehaviour
{

    Core CORE;
    Color CLR = new Color(1, 1, 1, 0);

    public void OPEN()
    {
        if (CORE == null)
        {
            CORE = GameObject.Find("! CORE !").GetComponent<Core>();
        }

        if (CORE.LOCK)
        {
            return;
        }

        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 1, 0.9f + Random.Range(0.0f, 0.3f));

        this.gameObject.SetActive(true);

        CORE.LOCK = true;
    }

    public void CLOSE()
    {
        CORE.SHARED.AUDIO.playSound("close" + Random.Range(1, 4), 1, 0.9f + Random.Range(0.0f, 0.3f));

        this.gameObject.SetActive(false);

        CORE.LOCK = false;
    }

    public void LOAD_TUTORIAL()
    {
        CORE.SHARED.AUDIO.playSound("gem" + Random.Range(10, 15), 1, 0.9f + Random.Range(0.0f, 0.3f));

        // Set before the fade starts, so the flag is already true when FADE_DONE loads the "Game"
        // scene.
        CORE.SHARED.TUTORIAL = true;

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
        // CLR is replaced here, so FADING2 works in black while FADING earlier worked in white.
        CLR = new Color(0, 0, 0, 0);
        iTween.ValueTo(CORE.SHADOW.gameObject, iTween.Hash("from", 0f, "to", 0.5f, "time", 0.5f, "easetype", "linear", "onupdate", "FADING2", "onupdatetarget", this.gameObject, "oncomplete", "FADE_DONE", "oncompletetarget", this.gameObject));
    }

    void FADE_DONE()
    {
        iTween.Stop();
        Application.LoadLevel("Game");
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

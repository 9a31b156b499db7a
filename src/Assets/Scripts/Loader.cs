/*
 * Runs the startup screen. It initialises SHARED, fades the outline and shadow in, and switches to
 * the "Menu" scene two seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loader : MonoBehaviour {

    public Shadow SHADOW;
    public Outline OUTLINE;
    Color CLR = Color.black;
    public Shared SHARED;

    void Start()
    {
        Invoke("LoadMenu", 2f);

        SHARED.init();

        FADE();
    }

    void LoadMenu()
    {
        Application.LoadLevel("Menu");
    }

    void FADING(float A)
    {
        // Scales the tween's 0 to 1 range down to 0 to 0.5 alpha; for example, A = 0.6 gives alpha
        // 0.3.
        CLR.a = A * 0.5f;
        OUTLINE.effectColor = SHADOW.effectColor = CLR;
    }

    public void FADE()
    {
        iTween.ValueTo(SHADOW.gameObject, iTween.Hash("from", 0.0f, "to", 1.0f, "time", 1f, "easetype", "linear", "onupdate", "FADING", "onupdatetarget", this.gameObject));
    }
}

/*
 * Cycles the menu through a palette of hex colours. Each step tweens this object for five seconds
 * toward the next palette entry, and updateColor copies LIGHT's colour to the materials, texts,
 * fog and particle lights. When a step finishes, colorChangeFinished moves the index forward and
 * starts the next step.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuColorChanger : MonoBehaviour
{

    Core CORE;
    private string[] COLORS = new string[] { "FF0000", "FF0077", "DD00FF", "4440FF", "42AEFF", "00FF5A", "88FF00", "FFFF00", "FFAA00", "B88A66"};
    public Material[] MAT;
    public Light LIGHT;
    public GameObject SHIELD;
    public ParticleSystem FOG;

    public ColorParticles CP;

    int COUNT = 0;

    public GameObject[] TEXT;

    void Start()
    {
        CORE = GameObject.Find("! CORE !").GetComponent<Core>();

        // Replaces the second material slot with the shield renderer's own material, so the
        // shield's colour changes too.
        MAT[1] = SHIELD.GetComponent<Renderer>().material;

        CORE.RNG_STR(COLORS);

        // Starts from the last palette entry, so the first tween, to index 0, moves away from it.
        LIGHT.color = CORE.HexToColor(COLORS[COLORS.Length - 1]);

        updateColor();

        changeColor();
    }

    public void changeColor()
    {
        // When SHARED is null the check is skipped and the cycle runs anyway.
        if (CORE.SHARED != null)
        {
            if (!CORE.SHARED.COLOR_CHANGE)
            {
                return;
            }
        }

        iTween.StopByName("menuColorChanger");

        iTween.ColorTo(this.gameObject, iTween.Hash("name","menuColorChanger", "color", CORE.HexToColor(COLORS[COUNT]),"delay",0.1f, "time", 5f, "easeType", "linear", "onupdate", "updateColor", "onupdatetarget", this.gameObject, "oncomplete", "colorChangeFinished", "oncompletetarget", this.gameObject));
    }

    private void updateColor()
    {
        for (int i = 0; i < MAT.Length; i++)
        {
            MAT[i].color = LIGHT.color;
        }

        for (int i = 0; i < TEXT.Length; i++)
        {
            TEXT[i].GetComponent<Text>().color = LIGHT.color;
        }

        FOG.startColor = LIGHT.color;

        CP.init(LIGHT.color);
    }

    void colorChangeFinished()
    {
        COUNT++;

        // With ten entries, finishing index 9 makes COUNT 10, which wraps to 0 and passes the
        // palette to CORE.RNG_STR again.
        if (COUNT > COLORS.Length - 1)
        {
            COUNT = 0;
            CORE.RNG_STR(COLORS);
        }

        changeColor();
    }
}

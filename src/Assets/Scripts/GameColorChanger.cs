/*
 * Tweens a colour onto this object, then copies LIGHT's colour to the listed images and texts on
 * every tween update. Once a tween finishes on a non-white colour, colorChangeFinished starts
 * another tween back to white after a delay of 2 to 4 seconds. Both tweens share the name
 * "gameColorChange", so starting one stops the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameColorChanger : MonoBehaviour {

    Core CORE;
    public Light LIGHT;
    public Image[] IMAGES;
    public Text[] TEXT;
    Color CLR;

    void colorChangeFinished()
    {
        if (LIGHT.color == Color.white)
        {
            return;
        }
        // Stops the loop once the light is back at white; otherwise the call returns the light to
        // white after a random delay.
        changeColor(Color.white, Random.Range(2.0f, 4.0f));
    }

    public void RESET()
    {
        iTween.StopByName("gameColorChange");
        LIGHT.color = Color.white;
        updateColor();
    }

    public void changeColor(Color COLOR, float D = 0.5f)
    {
        if (CORE == null)
        {
            CORE = GameObject.Find("! CORE !").GetComponent<Core>();
        }

        if (!CORE.SHARED.COLOR_CHANGE)
        {
            return;
        }

        // Cancels any running tween with this name, so a new colour always replaces a colour
        // change that is still under way.
        iTween.StopByName("gameColorChange");

        iTween.ColorTo(this.gameObject, iTween.Hash("delay", D, "name", "gameColorChange", "color", COLOR, "time", 2f, "easeType", "linear", "onupdate", "updateColor", "onupdatetarget", this.gameObject, "oncomplete", "colorChangeFinished", "oncompletetarget", this.gameObject));
    }

    public void updateColor()
    {

        for (int i = 0; i < IMAGES.Length; i++)
        {
            // CLR is reloaded on every pass so that an alpha set for one image does not carry over
            // to the next.
            CLR = LIGHT.color;

            switch (IMAGES[i].gameObject.name)
            {
                case "Back To Menu":

                    CLR.a = 0.9f;

                    break;

                case "Reset Game":

                    CLR.a = 0.9f;

                    break;

                case "Next Level":

                    CLR.a = 0.9f;

                    break;

                // The backdrop keeps its own alpha and takes only the hue. Images with other names
                // take the light's alpha unchanged.
                case "White BG":

                    CLR.a = IMAGES[i].color.a;
                    break;
            }

            IMAGES[i].color = CLR;
        }



        for (int i = 0; i < TEXT.Length; i++)
        {
            TEXT[i].color = LIGHT.color;
        }
    }    
}

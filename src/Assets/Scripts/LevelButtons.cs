/*
 * Inspector-set arrays of buttons, labels and check images; holds no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtons : MonoBehaviour {

    public Button[] BUTTON;
    public Text[] TEXT;
    public Image[] CHECK;
}

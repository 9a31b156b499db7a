/*
 * Rocks the object about its x axis at one degree per second. Direction flips in the 20–40 band
 * and again in the 320–340 band, giving roughly −20 to 20 degrees.
 */
using UnityEngine;

public class LogoRotation : MonoBehaviour {

    private Vector3 V = Vector3.right;

    void Update()
    {
        if (this.transform.eulerAngles.x > 20 && this.transform.eulerAngles.x < 40)
        {
            V = Vector3.left;
        }

        if (this.transform.eulerAngles.x < 340 && this.transform.eulerAngles.x > 320)
        {
            V = Vector3.right;
        }

        this.transform.Rotate(V * Time.deltaTime * 1f);

    }
}

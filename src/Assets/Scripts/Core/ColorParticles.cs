/*
 * Applies one colour to every particle system start colour and every light listed in the two
 * inspector-set arrays.
 */
using UnityEngine;

public class ColorParticles : MonoBehaviour {

    public ParticleSystem[] FX;
    public Light[] LIGHTS;

    public void init(Color C)
    {
        for (int i = 0; i < FX.Length; i++)
        {
            FX[i].startColor = C;
        }

        for (int i = 0; i < LIGHTS.Length; i++)
        {
            LIGHTS[i].color = C;
        }
    }
}

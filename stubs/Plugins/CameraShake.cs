// Stand-in for Thinksquirrel's CameraShake: Shake moves its object about its rest place, decaying, for the shakes
// asked; CancelShake puts it back.
using UnityEngine;

namespace Thinksquirrel.Utilities
{
	public class CameraShake : MonoBehaviour
	{
		public enum ShakeType { CameraMatrix, LocalPosition }

		public ShakeType shakeType;
		Vector3 rest, amount;
		int shakes;
		float strength, fade;

		/// <summary>
		/// Rotation, speed, the GUI modifier, the time-scale flag and the shake type are ignored
		/// here; only localPosition moves.
		/// </summary>
		public void Shake(ShakeType type, int numberOfShakes, Vector3 shakeAmount, Vector3 rotationAmount, float distance, float speed, float decay, float guiShakeModifier, bool multiplyByTimeScale)
		{
			CancelShake();
			rest = transform.localPosition;
			amount = shakeAmount + Vector3.one * distance;
			shakes = numberOfShakes;
			strength = 1f;
			fade = decay;
		}

		public void CancelShake()
		{
			if (shakes == 0) return;
			shakes = 0;
			transform.localPosition = rest;
		}

		void Update()
		{
			if (shakes == 0) return;
			strength *= 1f - fade;
			transform.localPosition = rest + Vector3.Scale(amount, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * strength;
			if (strength < 0.05f && --shakes > 0) strength = 1f;
			if (shakes == 0) transform.localPosition = rest;
		}
	}
}

/*
 * Dims the Light on this GameObject linearly to zero over life seconds. When killAfterLife is set,
 * it then destroys the object.
 */
using UnityEngine;

namespace PolygonArsenal {
	public class PolygonLightFade : MonoBehaviour {
		Light li;
		private float initIntensity;
		[Header("Seconds to dim the light")]
		public float life = 0.2f;
		public bool killAfterLife = true;
		void Start () {
			if (gameObject.GetComponent<Light>()) {
				li = gameObject.GetComponent<Light> ();
				initIntensity = li.intensity;
			} else {
				print ("No light object found on " + gameObject.name);
			}

		}
		void Update () {
			if (gameObject.GetComponent<Light>()) {
				// Take intensity 2, life 0.2 and a deltaTime of 0.02. Each frame removes 0.2, so
				// intensity reaches zero after about 10 frames, or 0.2 s.
				li.intensity -= initIntensity * (Time.deltaTime/life);
				if (killAfterLife) {
					// The comparison is <= because the last step usually overshoots below zero.
					if (li.intensity <= 0) {
						Destroy (gameObject);
					}
				}
			}
		}
	}
}

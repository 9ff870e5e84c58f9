/*
 * Spins the transform each frame by rotateVector, in degrees per second, around either local or
 * world axes.
 */
using UnityEngine;

namespace PolygonArsenal
{
	public class PolygonRotation : MonoBehaviour {
		public enum spaceEnum
		{
			Local,
			World
		}
		public spaceEnum rotateSpace;
		[Header("Rotate axises by degrees per second")]
		public Vector3 rotateVector = Vector3.zero;
		void Start () {
		
		}
		void Update () {
			if (rotateSpace == spaceEnum.Local) {
				// Scaling by deltaTime keeps the rate independent of frame rate. For example,
				// (0,90,0) turns a quarter turn per second.
				transform.Rotate (rotateVector * Time.deltaTime);
			}
			if (rotateSpace == spaceEnum.World) {
				transform.Rotate (rotateVector * Time.deltaTime, Space.World);
			}
		}
	}
}

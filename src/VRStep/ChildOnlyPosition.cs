/*
 * Keeps the world offset from locParent measured in Start, following its position but not its
 * rotation or scale.
 */
using UnityEngine;

namespace VRStep{
	public class ChildOnlyPosition : MonoBehaviour {
		public Transform locParent;
		private Vector3 offset;

		void Start () {
			offset = transform.position - locParent.position;
		}
		
		void Update () {
			if (locParent != null) {
				transform.position = locParent.position + offset;
			}
		}
	}
}

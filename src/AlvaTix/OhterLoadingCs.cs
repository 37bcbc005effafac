/*
 * Spinner whose callers show and hide its whole object; while its Loading child is active it turns
 * two degrees each frame.
 */
using UnityEngine;

namespace AlvaTix {
	public class OhterLoadingCs : MonoBehaviour {
		int iTimes;
		public Transform loading;

		void Start () {
			loading = transform.Find ("Loading");
		}
		public void doShow(){
			this.gameObject.SetActive (true);
		}
		public void doHide(){
			this.gameObject.SetActive (false);
		}
		void Update () {
			if (loading != null && loading.gameObject.activeSelf) {
				loading.localEulerAngles = new Vector3(0,0,loading.localEulerAngles.z-2);
			}
		}
	}
}

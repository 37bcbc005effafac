/*
 * Loading spinner that appears after half a second and rotates while visible. It counts one-second
 * ticks and disconnects the network when the count reaches five, or ten when a recharge is
 * pending.
 */
using UnityEngine;

namespace AlvaTix {
	/// <summary>
	/// Loading cs.
	/// </summary>
	public class LoadingCs : MonoBehaviour {
		int iTimes;
		int iEndTimes = 5;
		Transform loading;
		void Start () {
			Invoke ("doShow", 0.5f);
			InvokeRepeating("checkLoadingTime",1,1);
			loading = transform.Find ("Loading");
			if(AppDelegate.sharedApplication().bDoReChange){  // 解决断线重连时，短线超时时间10秒
				iEndTimes = 10;
			}
		}
		void doShow(){
			loading.gameObject.SetActive (true);
		}
		void Update () {
			if (loading != null && loading.gameObject.activeSelf) {
				loading.localEulerAngles = new Vector3(0,0,loading.localEulerAngles.z-2);
			}
		}
		void checkLoadingTime(){
			iTimes++;
			// Uses equality, so the disconnect fires only once.
			if(iTimes == iEndTimes){
				AppFacade.netMgr.disConnect ();
			}
		}
	}
}

/*
 * Moves this object vertically to a target local y in 20 equal per-frame steps. It can also first
 * show an up or down indicator, chosen by comparing the new target with the previous one. doAnimTo
 * sets the step size and the frame count, and Update then applies one step each frame until the
 * count runs out.
 */
using UnityEngine;
using DG.Tweening;
using AlvaTix;

public class AnimBySelf : MonoBehaviour
{
    float iPosY;
    float iSpeed;
    /// <summary>
    /// Holds the last target passed to doAnimTo and starts at 60, so the first test call compares
    /// against 60.
    /// </summary>
    float iToPosY = 60;
    int iAnimTimes;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (iAnimTimes > 0)
        {
            // One step per frame: moving from y 0 to a target of 60 adds 3 each frame, reaching 60
            // after 20 frames. z is reset to 0 on every step.
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + iSpeed , 0f);
            iAnimTimes--;

        }

    }

    public void doAnimTo(float iPoY,bool bTest=false)
    {
        //转换动画,该当播放向上还是向下的动画.
        if (bTest==true)
        {
            // An unchanged target leaves both indicators as they are, but the movement below still
            // restarts.
            if (iPoY != iToPosY)
            {
                if(iPoY> iToPosY)
                {
                    //UP
                    transform.Find("up").gameObject.SetActive(true);
                    transform.Find("down").gameObject.SetActive(false);
                    transform.GetComponent<Animator>().Play("anim");
                }else if(iPoY< iToPosY)
                {
                    //down
                    transform.Find("up").gameObject.SetActive(false);
                    transform.Find("down").gameObject.SetActive(true);
                    transform.GetComponent<Animator>().Play("anim");
                }
            }
        }

        iPosY = transform.localPosition.y;
        iAnimTimes = 20;
        // The step is measured from the current position, so a call made mid-move starts a fresh
        // 20 frames from wherever the object is.
        iSpeed = (iPoY - iPosY) / 20;
        iToPosY = iPoY;
    }
}

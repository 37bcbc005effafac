/*
 * Stores links to other AiMapCs points, two int arrays, and the local position scaled by 10000 as
 * integers.
 */
using UnityEngine;

namespace AlvaTix
{
	public class AiMapCs : MonoBehaviour {

		public AiMapCs[] arrPoint;
		public int[] arrQuanzhong1;
		public int[] arrQuanzhong2;
		public int iPosX;
		public int iPosY;

		public void initPointArray()
		{
			iPosX= GameItemCs.castFloatToInt(transform.localPosition.x*10000f);
			iPosY= GameItemCs.castFloatToInt(transform.localPosition.y*10000f);
		}
	}
}

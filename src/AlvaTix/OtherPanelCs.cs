/*
 * Controls a result panel with a win effect, a lose effect and a background. showWinOrLose puts
 * both effects back at their base position and unit scale and shows only the one for the outcome.
 * showHero turns the background on and starts a 20-step countdown, during which FixedUpdate moves
 * both effects upward and shrinks them. The quit button clears the panel through doRest, then
 * calls showResultTrue on the MainGameManager found on "MainGame".
 */
using UnityEngine;
namespace AlvaTix
{
	public class OtherPanelCs :MonoBehaviour {
	
		/// <summary>
		/// Remaining FixedUpdate steps of the hero animation: showHero sets it to 20, it counts
		/// down to 0, and at 0 the effects are left alone.
		/// </summary>
		private int ishowHeroAnim;


		// Use this for initialization
		void Start ()
	   {
		
		EventTriggerListener.Get(transform.Find ("bg/quit").gameObject).onClick = doButton;

	}
	
	void doButton(GameObject go)
	{

        
		// The panel is hidden before the main game is told to show the result, so the effects are
		// off before that call runs.
		doRest();
          
		    GameObject.Find ("MainGame").GetComponent<MainGameManager>().showResultTrue();



	}
	void FixedUpdate()
	{

		if (ishowHeroAnim >0)
		{
			ishowHeroAnim--;
			
			
			// The offset grows by 4 per step: at 19 the y is 10+1*4=14, and at 0 it is 10+20*4=90.
			// LoseEffect below goes from -8 to 68 in the same way.
			transform.Find("WinEffect").localPosition = new Vector3(-1.45f,10+(20-ishowHeroAnim)*4,0);

			transform.Find("LoseEffect").localPosition=new Vector3(1,-12+(20-ishowHeroAnim)*4,0);
		   	
			// The scale falls 0.01 per step, from 0.99 (y 1.01) at 19 to 0.8 (y 0.82) at 0, so y
			// always stays 0.02 larger than x and z.
			transform.Find("WinEffect").localScale =new Vector3(0.8f+0.01f*ishowHeroAnim,0.82f+0.01f*ishowHeroAnim,0.8f+0.01f*ishowHeroAnim);
			transform.Find("LoseEffect").localScale=new Vector3(0.8f+0.01f*ishowHeroAnim,0.82f+0.01f*ishowHeroAnim,0.8f+0.01f*ishowHeroAnim);
		   	
		}

		

	}
	public void showWinOrLose(bool bWin)
	  {
		  transform.Find("bg").gameObject.SetActive(false);
		// These are the same base values the FixedUpdate formulas give when the step term
		// (20-ishowHeroAnim) is zero.
		transform.Find("WinEffect").localPosition = new Vector3(-1.45f,10,0);
		
		transform.Find("LoseEffect").localPosition=new Vector3(1,-12,0);
		  transform.Find("WinEffect").localScale=new Vector3(1,1,1);
		  transform.Find("LoseEffect").localScale=new Vector3(1,1,1);
		   transform.Find("WinEffect/guang/guang").gameObject.SetActive(true);
	     // This camera sits under a separate object named "OtherPanel", found by a scene-wide
	     // search, not under this transform.
	     GameObject.Find("OtherPanel").transform.Find("Camera").gameObject.SetActive(true);
           if (bWin) 
		   {
				transform.Find("WinEffect").gameObject.SetActive(true);
				 transform.Find("LoseEffect").gameObject.SetActive(false);
				
		   }
		   else
		   {
			    transform.Find("LoseEffect").gameObject.SetActive(true);
				transform.Find("WinEffect").gameObject.SetActive(false);
			
		   }

	}
	public void showHero()
	{
		 transform.Find("bg").gameObject.SetActive(true);
		ishowHeroAnim=20;
		
	  transform.Find ("WinEffect/guang/guang").gameObject.SetActive(false);
		
	}

	public void doRest()
	{
		transform.Find("WinEffect").gameObject.SetActive(false);
		
		transform.Find("LoseEffect").gameObject.SetActive(false);
		transform.Find("bg").gameObject.SetActive(false);
	}

	}
}

/*
 * Drives a settings panel whose two toggles save music and sound on/off to the PlayerPrefs keys
 * Set1 and Set2 and pass the choice to the music manager, and whose buttons close the panel. Start
 * hooks the toggle listeners before it restores the saved states. So whenever a saved state
 * differs from a toggle's current state, the listener fires and reapplies it to the music manager.
 * initSetting, called by the code that opens the panel, picks the in-game or menu button layout
 * and stores the game manager that the in-game quit button ends.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix
{
    public class SettingManager : MonoBehaviour
    {
        /// <summary>
        /// Set only by initSetting and used only by the in-game Quit button.
        /// </summary>
        MainGameManager mainGameManager;
        bool bInGame;
        TopPanelManager manager;

        // Use this for initialization
        void Start ()
        {
            Toggle musicToggle=transform.Find("Toggle1").GetComponent<Toggle>();
			musicToggle.onValueChanged.AddListener((value) => {doToggleButton(musicToggle.gameObject,value);});
            
            Toggle soundToggle=transform.Find("Toggle2").GetComponent<Toggle>();
            soundToggle.onValueChanged.AddListener((value) => {doToggleButton(soundToggle.gameObject,value);});

            EventTriggerListener.Get(transform.Find("Quit").gameObject).onClick=doButton;
            EventTriggerListener.Get(transform.Find("queren").gameObject).onClick=doButton;
            EventTriggerListener.Get(transform.Find("Quit2").gameObject).onClick=doButton;

            // GetInt returns 0 for a missing key, so before anything is saved both toggles start
            // off.
            int musicSet=PlayerPrefs.GetInt("Set1");
            int soundSet=PlayerPrefs.GetInt("Set2");
            if(musicSet==0)
            {
                musicToggle.isOn=false;
            }
            else
            {
                musicToggle.isOn=true;
            }
            if(soundSet==0)
            {
                soundToggle.isOn=false;
            }
            else
            {
                soundToggle.isOn=true;
            }

            gameObject.name = "SettingPanel";
        }

        /// <summary>
        /// In game, "queren" and a moved, relabelled "Quit" are shown and "Quit2" is hidden.
        /// Outside a game, only "Quit2" is shown.
        /// </summary>
        public void initSetting(MainGameManager main,bool bInGame)
        {
            mainGameManager=main;
            this.bInGame=bInGame;
            if(bInGame)
            {
                transform.Find("queren").gameObject.SetActive(true);
                transform.Find("Quit2").gameObject.SetActive(false);
                transform.Find("Quit").transform.localPosition = new Vector3(-86, -111, 0);
                transform.Find("Quit/Text").gameObject.GetComponent<Text>().text = "退出战斗";
            } else {
                transform.Find("queren").gameObject.SetActive(false);
                transform.Find("Quit").gameObject.SetActive(false);
                transform.Find("Quit2").gameObject.SetActive(true);
            }
        }

		private void doToggleButton(GameObject go,bool value)
		{
			// The tag is read from the object name after its first six characters: "Toggle1" gives
			// 1 and "Toggle2" gives 2.
			int tag = int.Parse (go.name.Substring (6));
			if (value) {
                if (tag == 1)
                {
                    PlayerPrefs.SetInt("Set1", 1);
                    // Music on saves 1 and starts the BGM track. Turning it off below stops it
                    // with the same call.
                    AppFacade.musicMgr.PlayBacksound("BGM", true);
                } else if (tag == 2)
                {
                    PlayerPrefs.SetInt("Set2", 1);
                    // The sound switch is mirrored in the music manager's KEY_2 as the same 1 or 0
                    // that is saved.
                    AppFacade.musicMgr.KEY_2 = 1;
                }
			} else {
                if (tag == 1)
                {
                    PlayerPrefs.SetInt("Set1", 0);
                    AppFacade.musicMgr.PlayBacksound("BGM", false);
                } else if (tag == 2)
                {
                    PlayerPrefs.SetInt("Set2", 0);
                    AppFacade.musicMgr.KEY_2 = 0;
                }
			}
		}
		
		private void doButton(GameObject go)
		{
            Debug.LogError("进入了点击");
			// In game, "queren" only closes the panel, and "Quit" ends the match through doGameEnd
			// and then doTrueEnd before closing. Any other name does nothing. Outside a game,
			// every hooked button closes the panel.
			if (bInGame) {
				if (go.name.Equals ("queren")) {
					Destroy (gameObject);
				} else if (go.name.Equals ("Quit")) {
					mainGameManager.doGameEnd ();
                    mainGameManager.doTrueEnd();
					Destroy (gameObject);
				}
			} else {
				Destroy (gameObject);
			}
		}
		// Update is called once per frame
		void Update ()
		{
		
		}
    }
}

/*
 * Runs a dialog that offers either login or registration. It is opened either from the login
 * screen through initByLogin or in game through initByGame, and whichever manager was passed
 * receives the reminders, loading display and credentials. iSelcect picks the path for the Sure
 * button: 1 checks the fields in doLogin and sends the request in doSubDenglu. 2 checks the fields
 * in valReg, then sends a registration (doSubReg) or a completion update (doBuquan). Each request
 * is written into a NetBitStream and sent through AppFacade.netMgr, and no reply is handled in
 * this class.
 */
using UnityEngine;
using UnityEngine.UI;
namespace AlvaTix
{
	public class RegManager : MonoBehaviour {


		/// <summary>
		/// Set only by initByLogin and null otherwise, so the methods below test it to find out
		/// which context opened the dialog.
		/// </summary>
		private LoginManager loginManager;

		private TopPanelManager topManager;

		void Start() {

			EventTriggerListener.Get(transform.Find("Sure").gameObject).onClick = doButton;
			EventTriggerListener.Get(transform.Find("Cancel").gameObject).onClick = doButton;

		}

		/// <summary>
		/// With Cancel, the dialog is only hidden when it was opened in game; when it was opened
		/// from the login screen it is destroyed.
		/// </summary>
		public void doButton(GameObject go)
		{
			
			if(go.name.Equals("Sure"))
			{
			   if(iSelcect == 1)
				{
					doLogin();
				}
				else
				{
					valReg();
				}
			}
			else if(go.name.Equals("Cancel"))
			{
				if(topManager != null)
				{
					gameObject.SetActive(false);
				}
				else
				{
					Destroy(gameObject);
				}
			}

		}

		/// <summary>
		/// 1 means the login tab and 2 the register tab. The default of 1 holds until a toggle or
		/// initByGame changes it.
		/// </summary>
		private int iSelcect = 1;

		private void doToggleButton(GameObject go,bool value)
		{
			// Expects toggle names of the form "Toggle" plus a digit, for example "Toggle2"
			// becomes 2. Any name whose tail is not a byte number makes byte.Parse throw.
			byte toggleNum = byte.Parse(go.name.Substring(6));
			// Only a toggle switching on acts here; a toggle switching off changes nothing.
			if(value)
			{
				if(toggleNum == 1)
				{
					transform.Find("Login").gameObject.SetActive(true);
					transform.Find("Zhuce").gameObject.SetActive(false);

					transform.Find("Toggle/Label1").gameObject.SetActive(true);
					transform.Find("Toggle/Label2").gameObject.SetActive(false);
				
					iSelcect = 1;
				}
				else if(toggleNum == 2)
					{
						transform.Find("Login").gameObject.SetActive(false);
						transform.Find("Zhuce").gameObject.SetActive(true);
						
						transform.Find("Toggle/Label1").gameObject.SetActive(false);
						transform.Find("Toggle/Label2").gameObject.SetActive(true);
						iSelcect = 2;
					}

			}
		}

		void Update()
	   {
		
	   }

		public void initByLogin(LoginManager loginManager)
		{
			this.loginManager = loginManager;

			Transform tfToggle = transform.Find("Toggle");
			for(int i=0;i<2;i++)
			{
				Transform tfToggleI = tfToggle.Find("Toggle" + (i+1));
				
				
				Toggle toggle = tfToggleI.GetComponent<Toggle>();
				// tfToggleI is declared inside the loop, so each listener captures its own toggle
				// rather than the last one.
				toggle.onValueChanged.AddListener((value)=>{
					doToggleButton(tfToggleI.gameObject,value);
				});
				// A stored value of 1 opens the login tab. Any other value opens the register tab,
				// including the 0 that GetInt returns when the key is missing.
				if(PlayerPrefs.GetInt("B_FIRST_OPEN") ==1)
				{
					if(i ==0)
					{
						toggle.isOn = true;
						// Called directly as well, so the tab is applied even when isOn was
						// already true and no change event fires.
						doToggleButton(tfToggleI.gameObject,true);
					}
				}
				else
				{
					if(i ==1)
					{
						toggle.isOn = true;
						doToggleButton(tfToggleI.gameObject,true);
					}
				}
			}

		

		}

		public void initByGame(TopPanelManager topManager)
		{
			this.topManager = topManager;
			// Toggles are not wired on this path, so in game the dialog stays on registration.
			iSelcect = 2;
		}

		public void valReg()
		{
			string shenfen = transform.Find ("Zhuce/shenfen").GetComponent<InputField> ().text;
			string name = transform.Find ("Zhuce/Name").GetComponent<InputField> ().text;
			
			string username = transform.Find ("Zhuce/Account").GetComponent<InputField> ().text;
			string password = transform.Find ("Zhuce/Password").GetComponent<InputField> ().text;
			string password2 = transform.Find ("Zhuce/PasswordAgain").GetComponent<InputField> ().text;
			// The checks run in order and only the first failure is reported. Account and password
			// must each be at least 6 characters long.
			if (username.Equals("") || username.Length < 6) {
				doShowRemind("账号长度为6-10");
			 } 
			else if (password.Equals("") || password.Length < 6) {
				doShowRemind("密码长度为6-10");
			} 
			else if(!password.Equals(password2))
			{
				doShowRemind ("两次输入密码不同");
			}
			else if(name.Equals("")||!valName(name))
			{
				doShowRemind ("姓名格式错误");
			}
			else if(shenfen.Equals("")||!valShenfen(shenfen))
			{
				doShowRemind ("身份证验证错误");
			}
			else
			{

				// If both managers are set, both branches run.
				if(loginManager != null)
				{
					loginManager.sUserName = username;
					loginManager.sPassword = password;
					doSubReg (  );
				}

				if(topManager != null)
				{
					topManager.sUserName = username;
					topManager.sPassword = password;
					doBuquan ();
				}
			}
		} 

		public void doLogin()
		{
			string password = transform.Find ("Login/Password").GetComponent<InputField> ().text;
			string username = transform.Find ("Login/Account").GetComponent<InputField> ().text;
			
			// There is no null check on loginManager here, so this path needs the dialog to have
			// come from initByLogin. The credentials are stored before they are validated.
			loginManager.sUserName = username;
			loginManager.sPassword = password;

			if (username.Equals("") || username.Length < 6) {
				doShowRemind("账号长度为6-10");
				
			} 
			else if (password.Equals("") || password.Length < 6) {
				doShowRemind("密码长度为6-10");
			}
			else
			{
				doSubDenglu();
			}
			


		}

		/// <summary>
		/// If neither manager is set, the message is dropped.
		/// </summary>
		public void doShowRemind(string s)
		{

			if (loginManager != null) {
				loginManager.doShowRemind (s);
			} 
			else if(topManager != null)
			{
					topManager.addRemindDialog(s);
			}			
		}

		public bool valName(string sName)
		{
			return true;
		}

		public bool valShenfen(string idNumber)
		{
			// 18 digits: the first 17 must parse and be at least 10^16, so the first digit cannot
			// be 0. The whole string must also parse once x or X is replaced by 0.
			if (idNumber.Length == 18)
			{
				long idValue = 0;
				if (long.TryParse(idNumber.Remove(17), out idValue) == false || idValue < System.Math.Pow(10, 16) || long.TryParse(idNumber.Replace('x', '0').Replace('X', '0') , out idValue) == false)
				{
					return false;//数字验证
				}
				string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
				// The first two digits must appear as an entry in the x-separated code list.
				if (address.IndexOf(idNumber.Remove(2)) == -1)
				{
					return false;//省份验证
				}
				// Digits 6 to 13 hold YYYYMMDD. The dash is inserted at index 6 first so that
				// index 4 still points to the right place, for example "19900101" becomes
				// "199001-01" and then "1990-01-01".
				string birth = idNumber.Substring(6, 8).Insert(6, "-").Insert(4, "-");
				System.DateTime time = new System.DateTime () ;
				if (System.DateTime.TryParse(birth, out time) == false)
				{
					return false;//生日验证
				}
				string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
				string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
				char[] Ai = idNumber.Remove(17).ToCharArray();
				int sum = 0;
				for (int i = 0; i < 17; i++)
				{
					// Each of the first 17 digits is multiplied by its weight in Wi, and the
					// products are summed.
					sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
				}
				int remainder = -1;
				System.Math.DivRem(sum, 11, out remainder);
				// The remainder of the sum divided by 11 (0 to 10) indexes arrVarifyCode, for
				// example 0 gives "1" and 2 gives "x". The last character is lowercased so that
				// "X" also matches.
				if (arrVarifyCode[remainder] != idNumber.Substring(17, 1).ToLower())
				{
					return false;//校验码验证
				}
				return true;//符合GB11643-1999标准
			}
			else if (idNumber.Length == 15)
			{
				long idValue = 0;
				if (long.TryParse(idNumber, out idValue) == false || idValue < System.Math.Pow(10, 14))
				{
					return false;//数字验证
				}
				string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
				if (address.IndexOf(idNumber.Remove(2)) == -1)
				{
					return false;//省份验证
				}
				// 15-digit numbers carry a two-digit year, so "19" is put in front, for example
				// "800101" becomes "80-01-01" and then "1980-01-01". This form has no check digit.
				string birth = "19" + idNumber.Substring(6, 6).Insert(4, "-").Insert(2, "-");
				System.DateTime time = new System.DateTime () ;
				if ( System.DateTime.TryParse(birth, out time) == false)
				{
					return false;//生日验证
				}
				return true;//符合15位身份证标准
			}
			else
			{
				return false;
			}

		}
		public void doSubDenglu()
		{
			string password = transform.Find ("Login/Password").GetComponent<InputField> ().text;
			string username = transform.Find ("Login/Account").GetComponent<InputField> ().text;
			if(loginManager!= null)
			{
				// iAction 1 tells loginManager that the pending request is a login.
				loginManager.iAction =1;
				loginManager.doAddLoading ();
			}
			
			if(topManager!= null)
			{
				topManager.doAddLoading();
			}
			NetBitStream nb = new NetBitStream ();
			// The field order is message id, version byte, username, password and a ushort server
			// version. The reader on the other end must expect this order.
			nb.BeginWrite ((ushort)MsgID.EN_X_LOGIN_C2S_REQ);
			nb.WriteByte((byte)UpdateTools.APP_VERSION_CONTROL);
			nb.WriteString (username);
			nb.WriteString (password);
			ushort versionControl =GameUtils.getSerVersion();
			nb.WriteUShort (versionControl);
			AppFacade.netMgr.Send (nb);

		}
		
		public void doSubReg()
		{
			string shenfen = transform.Find ("Zhuce/shenfen").GetComponent<InputField> ().text;
			string name = transform.Find ("Zhuce/Name").GetComponent<InputField> ().text;
			
			string username = transform.Find ("Zhuce/Account").GetComponent<InputField> ().text;
			string password = transform.Find ("Zhuce/Password").GetComponent<InputField> ().text;

			if(loginManager!= null)
			{
				// iAction 2 marks a registration. The layout is the login layout with the ID
				// number and then the name inserted before the trailing version.
				loginManager.iAction =2;
				loginManager.doAddLoading ();
			}
			
			if(topManager!= null)
			{
				topManager.doAddLoading();
			}

			NetBitStream nb = new NetBitStream ();
			nb.BeginWrite ((ushort)MsgID.EN_X_REGISTER_C2S_REQ);
			nb.WriteByte((byte)UpdateTools.APP_VERSION_CONTROL);
			nb.WriteString (username);
			nb.WriteString (password);
			nb.WriteString (shenfen);
			nb.WriteString (name);
			ushort versionControl =GameUtils.getSerVersion();
			nb.WriteUShort (versionControl);

			AppFacade.netMgr.Send (nb);

		}
		
		public void doBuquan()
		{
			string shenfen = transform.Find ("Zhuce/shenfen").GetComponent<InputField> ().text;
			string name = transform.Find ("Zhuce/Name").GetComponent<InputField> ().text;
			
			string username = transform.Find ("Zhuce/Account").GetComponent<InputField> ().text;
			string password = transform.Find ("Zhuce/Password").GetComponent<InputField> ().text;
			if(topManager!= null)
			{
				topManager.doAddLoading();
			}
			NetBitStream nb = new NetBitStream ();
			// This update has no version byte and no trailing version, and only topManager shows
			// loading for it.
			nb.BeginWrite ((ushort)MsgID.EN_X_LOGIN_REGISTER_UPDATE_C2S_REQ);
			nb.WriteString (username);
			nb.WriteString (password);
			nb.WriteString (shenfen);
			nb.WriteString (name);
			AppFacade.netMgr.Send (nb);
			
		}

	}

}

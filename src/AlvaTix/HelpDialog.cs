/*
 * Shows a text dialog and hides it, along with its P_Effect child, either on demand or after a
 * delay through MonoBehaviour.Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

namespace AlvaTix {
    public class HelpDialog : MonoBehaviour {
        public void initHelpDialog(string s, int iTimes) {
            transform.Find("txt").GetComponent<UnityEngine.UI.Text>().text = s;
            gameObject.SetActive(true);
            // An iTimes of 0 leaves the dialog open until doEnd is called.
            if (iTimes != 0) {
                Invoke("doEnd", iTimes);
            }
        }

        [IFix.Core.IDTag(0)]//要对成员方法作为入口进行Invoke特殊处理，需要为其定义该标记，参数与成员方法一一对应。
        void doEnd() {
            gameObject.SetActive(false);
            transform.Find("P_Effect").gameObject.SetActive(false);
        }

        [IFix.Core.IDTag(1)]
        public void doEnd(int iTimes) {
            // 0 closes at once, and any other value schedules the close after iTimes seconds.
            if (iTimes == 0) {
                doEnd();
            }else {
                Invoke("doEnd", iTimes);
            }
        }
    }
}

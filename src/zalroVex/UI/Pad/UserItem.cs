/*
 * List row for one user. init stores the user, shows the display name and a label from type[0],
 * and builds the GameObject name from the type parts. The row handles selection across its
 * siblings itself. The delete button either shows a prompt or sends OnClickDelUserButton to the
 * parent object given in init.
 */
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Data;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class UserItem : MonoBehaviour
    {
        public Text text1Label;
        public Text nameLabel;
        public GameObject hightLight;
        public GameObject delObject;
        public GameObject parentObjet;

        public UserInfo info = null;
        public string userid = null;
        /// <summary>
        /// 编辑模式，标签属性变化的刷新操作
        /// </summary>
        public void OnEditTypeChange()
        {
            // Re-reads the user by ID from DataManager so the row reflects edits; if the user is
            // not found, the row is left unchanged.
            UserInfo mt_info = Singleton<DataManager>.Instance.usersData.GetUserInfoByID(info.userBaseInfo.syncVersion.id);
            if (mt_info != null)
                refresh(mt_info);
        }

        public void init(GameObject _parentObjet, UserInfo _info, string[] type, bool isShow)
        {
            parentObjet = _parentObjet;
            info = _info;
            userid = _info.userBaseInfo.syncVersion.id;
            nameLabel.text = info.userBaseInfo.getCurrentLanguageShowName();
            // type needs at least four entries, and type[0] must be non-null because it is
            // upper-cased before the empty check.
            text1Label.text = type[0].ToUpper();
            text1Label.gameObject.SetActive(isShow);
            // Example: type {"a","b","c","d"} with isShow true gives the name a_b__0000_c_d. An
            // empty type[0] becomes ZZ, and isShow false gives 0001.
            if (!string.IsNullOrEmpty(type[0]))
                this.gameObject.name = string.Format("{0}_{1}__{2:D4}_{3}_{4}", type[0], type[1], isShow ? 0 : 1, type[2], type[3]);
            else
                this.gameObject.name = string.Format("{0}_{1}__{2:D4}_{3}_{4}", "ZZ", type[1], isShow ? 0 : 1, type[2], type[3]);
        }

        public void refresh(UserInfo _info)
        {
            info = _info;
            nameLabel.text = info.userBaseInfo.getCurrentLanguageShowName();
        }
        public void OnMouseOver()
        {


        }

        public void OnMouseOver2()
        {

        }

        public void OnClickDelButton()
        {
            Debug.Log("dfdf" + Time.time);
            // While a user is being added, deletion is blocked with prompt 5037. Otherwise the
            // parent handles the delete, and a parent without that method is ignored.
            if (MonoSingleton<UserContext>.Instance.CurrentUserEditType == UserEditEnum.Add)
            {
                Singleton<PromptManager>.Instance.ShowPrompt(5037);
            }
            else
            {
                parentObjet.SendMessage("OnClickDelUserButton", this.gameObject, SendMessageOptions.DontRequireReceiver);
            }
        }

        public void OnSelected()
        {
            MonoSingleton<UserContext>.Instance.EidtUser = info;
        }


        /// <summary>
        /// 选中
        /// </summary>
        public void itemSelect()
        {
            hightLight.gameObject.SetActive(true);
            delObject.SetActive(true);

            // Selected rows show the label in white; itemDeSelect sets it back to RGB (31, 181,
            // 172).
            text1Label.color = new Color(1f, 1f, 1f);
        }

        /// <summary>
        /// 取消选中状态
        /// </summary>
        public void itemDeSelect()
        {
            hightLight.gameObject.SetActive(false);
            delObject.SetActive(false);

            text1Label.color = new Color(31f / 255f, 181f / 255f, 172f / 255f);
        }

        public void setHighLight()
        {
            // Siblings are matched by GameObject name, so rows with identical names are all
            // highlighted together. Every sibling must carry a UserItem.
            Transform trans = this.gameObject.transform.parent;
            foreach (Transform tran in trans)
            {
                if (tran.gameObject.name == this.gameObject.name)
                {
                    tran.gameObject.GetComponent<UserItem>().itemSelect();
                }
                else
                {
                    tran.gameObject.GetComponent<UserItem>().itemDeSelect();
                }
            }
        }
    }


}

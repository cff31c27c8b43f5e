/*
 * Shows one user as either the header or a list row, with name, email and summed height. In list
 * mode it enables the button, colours the labels and renames its GameObject to an initials-based
 * key used for sorting.
 */
using Client.Skin;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class SelectUserListItem : MonoBehaviour
    {
        /// <summary>
        /// Reads the email back from the label, so callers match users by the text that setContent
        /// wrote.
        /// </summary>
        public string Email
        {
            get
            {
                return this.emailLabel.text;
            }
        }

        [SerializeField]
        private Text nameLabel;
        [SerializeField]
        private Text emailLabel;
        [SerializeField]
        private Text heightLabel;
        [SerializeField]
        private GameObject line;
        /// <summary>
        /// Disables UISkinColor before applying a fixed colour of RGB 30, 181, 172.
        /// </summary>
        public void SetHighLight()
        {
            this.nameLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
            this.nameLabel.color = new Color(30.0f / 255.0f, 0xb5 / 255.0f, 0xAC / 255.0f);
        }
        /// <summary>
        /// The line is shown when either flag is true. The button is disabled first and enabled
        /// again only in list mode.
        /// </summary>
        public void setContent(Data.UserInfo userinfo, bool isList = false, bool isCurrentUser = false)
        {
            if (!isList && !isCurrentUser)
            {
                line.SetActive(false);
            }
            else
            {
                line.SetActive(true);
            }

            base.gameObject.GetComponent<Button>().interactable = false;
            nameLabel.text = userinfo.userBaseInfo.getCurrentLanguageShowName();

            if (userinfo.userBaseInfo.userType == UserType.Demo || userinfo.userBaseInfo.userType == UserType.Coach)
            {
                // Demo and Coach users show a localized placeholder instead of their own name.
                nameLabel.text = Client.Language.LocalLanguage.instance.GetValue("SwingPage.Center.NoPlayer", "Error Language!"); ;
            }
            emailLabel.text = userinfo.userBaseInfo.email;
            heightLabel.text = getHeight(userinfo).ToString();

            if (isList)
            {
                if (isCurrentUser)
                {
                    this.nameLabel.gameObject.GetComponent<UISkinColor>().enabled = false;
                    this.nameLabel.color = new Color(30.0f / 255.0f, 0xb5/255.0f, 0xAC/255.0f);
                }
                this.emailLabel.color = Color.white;
                this.heightLabel.color = Color.white;
                base.gameObject.GetComponent<Button>().interactable = true; 
                // Indices 0 to 3 of the returned array are used. For example, {"AB","x","y","z"}
                // becomes "AB_x__0001_y_z", because {2:D4} pads the value 1 to four digits.
                string[] arr = userinfo.userBaseInfo.GetInitialsNameType();
                if (!string.IsNullOrEmpty(arr[0]))
                {
                    this.name = string.Format("{0}_{1}__{2:D4}_{3}_{4}", new object[] { arr[0], arr[1], 1, arr[2], arr[3] });
                }
                else
                {
                    // An empty first element is replaced by "ZZ".
                    this.name = string.Format("{0}_{1}__{2:D4}_{3}_{4}", new object[] { "ZZ", arr[1], arr[1], arr[2], arr[3] });
                }
            }
        }
        /// <summary>
        /// Adds six body measures. For example, 20+10+60+45+45+3 gives 183.
        /// </summary>
        public float getHeight(Data.UserInfo userinfo)
        {
            return userinfo.bodyInfo.head + userinfo.bodyInfo.neck + userinfo.bodyInfo.body + userinfo.bodyInfo.upperLeg + userinfo.bodyInfo.lowerLeg + userinfo.bodyInfo.heelHeight;
        }
    }
}

/*
 * Shows or hides the loading overlay by switching its own game object active or inactive.
 */
using Client.Utils;
using UnityEngine;
public class LoadingPanel : MonoBehaviour
{
        public void Show()
        {
                base.gameObject.SetActive(true);
        }

        public void Hide()
        {
                base.gameObject.SetActive(false);
        }
}

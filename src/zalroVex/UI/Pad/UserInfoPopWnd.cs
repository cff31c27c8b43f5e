/*
 * Popup picker used by UserInfoEditorVB for birthday, height, weight and HDCP values. Each
 * initializePopWnd overload instantiates one prefab copy per option under parent. It fills the
 * copy's ValueI and ValueM text children, names it after its key or index, and records which list
 * it belongs to in gridType. Clicking an item parses that name back into a number and sends it,
 * together with gridType, to UserEditInfo.SetBodyOptionValue. Either click handler then destroys
 * the items and hides the window, so the next open starts with an empty grid.
 */
using Client.Utils;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 生日框
    /// </summary>
    public class UserInfoPopWnd : MonoBehaviour
    {
        [SerializeField]
        private GameObject prefab;
        [SerializeField]
        private Transform parent;
        [SerializeField]
        private Image bgImage;
        [SerializeField]
        private Text title;
        // userInfoEditor 里传过来的值，用于设置值
        [SerializeField]
        private UserInfoEditorVB UserEditInfo;

        //1代表生日二级菜单框
        int gridType = -1;

        /// <summary>
        /// Holds the number parsed from the clicked item's name; -1 means no valid pick.
        /// </summary>
        int currentItem = -1;

        /// <summary>
        /// Each time the window is enabled, the backdrop fades toward 0.8 alpha over one second.
        /// OnClikSelectItem(GameObject) resets the alpha to zero before hiding, so the fade starts
        /// from transparent again.
        /// </summary>
        private void OnEnable()
        {
            //打开后背景色 渐变处理
            bgImage.DOFade(0.8f, 1f);
        }
        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// 生日 字典
        /// </summary>
        /// <param name="dic"></param>
        public void initializePopWnd(Dictionary<int, string> dic)
        {
            // Items are named after the dictionary keys, so a click sends back the key rather than
            // the position. Every item shows the age unit.
            foreach (KeyValuePair<int, string> v in dic)
            {
                GameObject obj = GameObject.Instantiate(prefab);
                getGameObjec_Object<Text>(obj, "ValueI").text = v.Value;
                getGameObjec_Object<Text>(obj, "ValueM").text = UserInfoEditorVB.CurrentLanguage_AgeUnit;
                obj.transform.SetParent(parent);
                obj.transform.localScale = Vector3.one;
                obj.gameObject.name = v.Key + string.Empty;
                obj.SetActive(true);
            }
            title.text = UserInfoEditorVB.CurrentLanguage_AgeTitle;
            // gridType 1 marks this as the birthday list for SetBodyOptionValue.
            gridType = 1;
            parent.gameObject.GetComponent<GridLayoutGroup>().spacing = new Vector2(20, 50);
        }

        /// <summary>
        /// 身高 体重
        /// </summary>
        /// <param name="listI"></param>
        /// <param name="listM"></param>
        public void initializePopWnd(List<string> listI, List<string> listM, int kn)
        {
            // A null or empty value list returns before anything is built and leaves the title and
            // gridType unchanged.
            if (null == listI)
                return;

            if (listI.Count <= 0)
                return;

            // With two or more units, each item takes the unit at its own index, so listM must be
            // at least as long as listI. With exactly one unit, every item shares it. With none,
            // no items are built, but the title and gridType below are still set.
            if (listM.Count > 1)        //每个控件1个单位
            {
                for (int i = 0; i < listI.Count; i++)
                {
                    GameObject obj = GameObject.Instantiate(prefab);
                    getGameObjec_Object<Text>(obj, "ValueI").text = listI[i];
                    getGameObjec_Object<Text>(obj, "ValueM").text = listM[i];
                    obj.transform.SetParent(parent);
                    obj.transform.localScale = Vector3.one;
                    // Items are named by index, so a click reports the item's position in listI.
                    obj.gameObject.name = i + string.Empty;
                    obj.SetActive(true);
                    // For every list except kn 4, the value text is moved to (0, -40, 0).
                    if (kn != 4)         //HDCP不调位置
                        getGameObjec_Object<Text>(obj, "ValueI").rectTransform.anchoredPosition3D = new Vector3(0, -40, 0);
                }
            }
            else if (listM.Count == 1)// 都用一个单位
            {
                for (int i = 0; i < listI.Count; i++)
                {
                    GameObject obj = GameObject.Instantiate(prefab);
                    getGameObjec_Object<Text>(obj, "ValueI").text = listI[i];
                    getGameObjec_Object<Text>(obj, "ValueM").text = listM[0];
                    obj.transform.SetParent(parent);
                    obj.transform.localScale = Vector3.one;
                    obj.gameObject.name = i + string.Empty;
                    obj.SetActive(true);
                    if (kn != 4)
                        getGameObjec_Object<Text>(obj, "ValueI").rectTransform.anchoredPosition3D = new Vector3(0, -40, 0);
                }
            }

            // kn values 1 to 4 select the age, height, weight or HDCP title, all with the same
            // grid spacing. Any other kn leaves the title unchanged but is still stored as
            // gridType.
            if (kn == 1)
            {
                title.text = UserInfoEditorVB.CurrentLanguage_AgeTitle;
                parent.gameObject.GetComponent<GridLayoutGroup>().spacing = new Vector2(20, 50);
            }
            else if (kn == 2)
            {
                title.text = UserInfoEditorVB.CurrentLanguage_HeightTitle;
                parent.gameObject.GetComponent<GridLayoutGroup>().spacing = new Vector2(20, 50);
            }
            else if (kn == 3)
            {
                title.text = UserInfoEditorVB.CurrentLanguage_WeightTitle;
                parent.gameObject.GetComponent<GridLayoutGroup>().spacing = new Vector2(20, 50);
            }
            else if (kn == 4)
            {
                title.text = UserInfoEditorVB.CurrentLanguage_HDCPTitle;
                parent.gameObject.GetComponent<GridLayoutGroup>().spacing = new Vector2(20, 50);
            }
            gridType = kn;
        }

        /// <summary>
        /// 点击时把选项的值传回去显示
        /// </summary>
        public void OnClikSelectItem(GameObject go)
        {
            try
            {
                // Example: an item named "3" sends (gridType, 3). A name that is not an integer
                // gives -1, and nothing is sent.
                currentItem = int.Parse(go.name);
            }catch(Exception)
            {
                currentItem = -1;
            }
            if (currentItem != -1)
                UserEditInfo.SetBodyOptionValue(gridType, currentItem);

            bgImage.color = new Color(31f / 255f, 34f / 255f, 43f / 255f, 0);
            destroyAllChild(parent);
            
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// 点击其他取消框
        /// </summary>
        public void OnClikSelectItem()
        {
            // The cancel path clears and hides the window without calling back the editor and
            // without resetting the backdrop colour.
            destroyAllChild(parent);
            this.gameObject.SetActive(false);
        }

        #region private fuction
        /// <summary>
        /// 根据选项的索引获得不同的list列表里的数据
        /// </summary>
        /// <param name="list"></param>
        /// <param name="num"></param>
        /// <returns></returns>
        private string getStrConByList(List<string> list, int num)
        {
            string showStr = string.Empty;
            // An out-of-range index, including any index on an empty list, returns the text "error
            // num" instead of throwing.
            if (num < 0 || num > list.Count - 1)
            {
                return "error num";
            }

            return list[num];
        }


        /// <summary>
        /// 获得本类下某个游戏物体的组件子物体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        private T getGameObjec_Object<T>(GameObject go, string name)
        {
            // Looks up a direct child by name, so the prefab needs children named ValueI and
            // ValueM.
            return go.transform.FindChild(name).transform.gameObject.GetComponent<T>();
        }

        /// <summary>
        /// 销毁一个游戏物体下的所有子物体
        /// </summary>
        /// <param name="parent"></param>
        private void destroyAllChild(Transform parent)
        {
            // Unity defers Destroy to the end of the frame, so the old items remain children until
            // then.
            foreach (Transform trans in parent)
            {
                UnityEngine.Object.Destroy(trans.gameObject);
            }
        }
        #endregion
    }
}

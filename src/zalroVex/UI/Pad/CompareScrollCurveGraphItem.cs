/*
 * A comparison card holding two curve widgets stacked in a vertical layout, one for each swing
 * record. LoadGraphItem must run first, because it creates both widgets from one resource and
 * parents them under grip. Until then items is null and every other method does nothing;
 * afterwards each method forwards to the widgets. The up and down click handlers publish a
 * neighbouring card index to GraphContext.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.TableConversion;
using zalroVex.Data;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class CompareScrollCurveGraphItem : MonoBehaviour
    {
        /// <summary>
        /// The two widgets built by LoadGraphItem.
        /// </summary>
        public ScrollCurveImageGraphItem[] items;
        /// <summary>
        /// The card's position in sorted order, set by initUI and read by the click handlers.
        /// </summary>
        public int orderNumber;

        public VerticalLayoutGroup grip;

        public void LoadGraphItem()
        {
            // アイテムにWidgetを二枚ビルド
            items = new ScrollCurveImageGraphItem[2];
            // Both slots come from the same resource and differ only by the _0 and _1 name
            // suffixes.
            items[0] = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_ScrollVerticelImageGraphItem).GetComponent<ScrollCurveImageGraphItem>();
            items[0].gameObject.name = this.gameObject.name + "_0";
            items[1] = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_ScrollVerticelImageGraphItem).GetComponent<ScrollCurveImageGraphItem>();
            items[1].gameObject.name = this.gameObject.name + "_1";

            grip.GetComponent<RectTransform>().AddChildRecTransform(items[0].GetComponent<RectTransform>());
            grip.GetComponent<RectTransform>().AddChildRecTransform(items[1].GetComponent<RectTransform>());
        } 

        /// <summary>
        /// Each widget gets its array index, 0 or 1, as the first argument to its own initUI.
        /// </summary>
        public void initUI(int _orderNumber, MT_Data_Graph _graphGrap, GraphGridType _graphGridType, GraphType type)
        {
            this.orderNumber = _orderNumber;
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];
                    item.initUI(index, _graphGrap, _graphGridType, type);
                }
            }
        }

        public void SetinitArg(bool isInit)
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];
                    item.SetInitArg(isInit);
                }
            }
        }

        public void init(MT_Data_Graph tableData, GraphGridType isVerticl, GraphType type)
        {	
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];
                    item.init(tableData, isVerticl, type);
                }
            }
        }

        public void SetGraphWidgetArg(bool isInit)
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];
                    item.SetInitGraphWidgetArg(isInit);
                }
            }
        }

        public void initGraphWidget()
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];
                    item.initGraphWidget();
                }
            }
        }

        /// <summary>
        /// The loading indicator is shown exactly on those widgets whose graph widget is not yet
        /// initialised.
        /// </summary>
        public void SetLoaingVis()
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];
                    if (item.IsInitedWidget())
                    {
                        item.loadingUI.gameObject.SetActive(false);
                    }
                    else
                    {
                        item.loadingUI.gameObject.SetActive(true);
                    }

                }
            }
        }

        /// <summary>
        /// Widgets are chosen by their own orderNumber matching the slot argument, not by their
        /// array index.
        /// </summary>
        public void UpdateCurve(int orderNumber, SwingClubData data)
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];

                    if (item.orderNumber == orderNumber)
                    {
                        item.UpdateGraph(data);
                    }
                }
            }
        }

        public void RefreashCamreaSettings()
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];
                    item.RefreashCamreaSettings();
                }
            }
        }


        /// <summary>
        /// Skips null slots and clears each remaining widget.
        /// </summary>
        public void Clear()
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];

                    if (item != null)
                    {
                        item.Clear();
                    }

                }
            }
        }

        /// <summary>
        /// Tears down the widgets and hides their loading indicators; the card object remains, so
        /// callers rebuild it afterwards with init and initGraphWidget.
        /// </summary>
        public void Destroy()
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[index];

                    if (item != null)
                    {
                        item.Destroy();
                        item.loadingUI.gameObject.SetActive(false);
                    }

                }
            }
        }

        /// <summary>
        /// Sends the progress to the widget at index peopleid, which must be 0 or 1 for a loaded
        /// card.
        /// </summary>
        public void UpdatePlayProgress(int peopleid, int progressIndex)
        {
            if (items != null && items.Length > 0)
            {
                for (int index =0; index < items.Length; index++)
                {
                    var item = items[peopleid];
                    item.UpdatePlayProgress(progressIndex);
                }
            }
        }

        /// <summary>
        /// Publishes the previous card index, floored at 0: an orderNumber of 0 or 1 gives 0, and 3
        /// gives 2.
        /// </summary>
        public void OnClickUpItem()
        {
            int numb = (orderNumber-1 <= 0) ? 0 : orderNumber-1;
            MonoSingleton<GraphContext>.Instance.SelectCompareOrderNumber = numb;
        }

        /// <summary>
        /// Publishes the next index with no upper bound applied here; an orderNumber of 4 gives 5
        /// whatever the card count.
        /// </summary>
        public void OnClickDownItem()
        {
            int numb = (orderNumber+1);
            MonoSingleton<GraphContext>.Instance.SelectCompareOrderNumber = numb;
        }
    }
}

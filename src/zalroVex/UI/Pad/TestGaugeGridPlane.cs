/*
 * Shows a chosen number of grid line objects over a gauge plot, doubling that number and taking a
 * taller planeHeight in compare mode; both plane images start hidden.
 */
using zalroVex.Graph;
using Client.Language;
using Client.TableConversion;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

namespace zalroVex.UI.Pad
{
    public class TestGaugeGridPlane : MonoBehaviour
    {
        public Image leftPlane;
        public Image rightPlane;
        public bool isCompare= false;
        public GameObject[] lineObjects;

        public int showCount = 3;
        public int planeHeight = 335;
        void Start()
        {
            leftPlane.gameObject.SetActive(false);
            rightPlane.gameObject.SetActive(false);
        }

        /// <summary>
        /// Lines with an index below showCount are shown and the rest hidden. Example: count 3 with
        /// isCompare gives planeHeight 687 and six lines; without it, 335 and three. A count past
        /// the array's length shows every line.
        /// </summary>
        public void ShowGrid(int count ,bool isCompare)
        {
            this.showCount = count;
            this.isCompare = isCompare;
            if (this.isCompare)
                planeHeight = 687;
            else
                planeHeight = 335;
            if (this.isCompare) {
                this.showCount = showCount * 2;
            }
            for (int i = 0; i < lineObjects.Length; i++)
            {
                if (i < showCount)
                {
                    lineObjects[i].gameObject.SetActive(true);
                }
                else
                    lineObjects[i].gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Plain data holder for one PDF threshold marker: an index matched against swing indices, a
 * display name, a color and an over-peak flag.
 */
using UnityEngine;

using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace PritaTix.client
{
    public class PDFThresholdItem
    {
        /// <summary>
        /// 索引值用来同SwingIndex对应对比的，单位为半个swing。
        /// </summary>
        public int index = -1;
        public XColor  xColor = XColor.FromArgb(0,0,0);
        public string name = "Item";
        /// <summary>
        /// Defaults to true; only the three-argument constructor changes it.
        /// </summary>
        public bool isOverPeak = true;
        public PDFThresholdItem(int index, string name)
        {
            this.index = index;
            this.name = name;
        }

        public PDFThresholdItem(int index, string name, bool isOverPeak)
        {
            this.index = index;
            this.name = name;
            this.isOverPeak = isOverPeak;
        }
    }

}

/*
 * Shows one curve's legend entry: a color swatch, optional left and right overlays and a text
 * label of the form "title: value". init stores the curve data and sets the colors, Clear resets
 * the label to zero, and SetVisColor recolors the swatch for the current skin. The RefeashValue
 * overloads write a live value, and for a few curve indices they choose the wording and precision
 * themselves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Graph;
using Client.Skin;
using Client.Language;

namespace zalroVex.UI.Pad
{
	public class GraphYValueColorItem : MonoBehaviour
	{
		public Image colorSprite;
		public Text valueLabel;
		public Image LeftOverlay;
		public Image RightOverlay;
		public MT_Data_GraphCurve data; // 存储数据注意内存泄露！！！！！
		/// <summary>
		/// index is not read. A null _data keeps the fallback color (255, 142, 59), and both
		/// overlays copy whatever color the swatch gets.
		/// </summary>
		public void init(int index, MT_Data_GraphCurve _data)
		{
			data = _data;
			if (colorSprite != null)
			{
				
				Color color = new Color(255.0f / 255.0f, 142.0f / 255.0f, 59.0f / 255.0f, 1);
				if (_data != null)
				{
					color = GraphUtils.GetCurveColor(_data.Color);
				}
				colorSprite.color = color;
				if(LeftOverlay != null)
				{
					LeftOverlay.color = color;
				}
				if(RightOverlay != null)
				{
					RightOverlay.color = color;
				}

			}
			if (valueLabel != null)
			{
				valueLabel.text =  MT_Data_Extension.GetLocalizedCurveTitle(_data) + ": 0";
			}
		}

		#region Control func

		/// <summary>
		/// 重置数据
		/// </summary>
		public void Clear()
		{
			if (valueLabel != null)
			{
				valueLabel.text = MT_Data_Extension.GetLocalizedCurveTitle(data) + ": 0";
			}	
		}


		/// <summary>
		/// Runs only when colorSprite exists. Under the Normal skin it also sets the label alpha to
		/// 0.5 through the label's UISkinColor, which must be present.
		/// </summary>
		public void SetVisColor()
		{
			if (colorSprite != null)
			{
				if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
				{
					valueLabel.GetComponent<UISkinColor>().SetAlpha(0.5f);
					colorSprite.color = new Color(60.0f / 255.0f, 120.0f / 255.0f, 128.0f / 255.0f, 1);
                }
                else
                {
					colorSprite.color = new Color(220.0f / 255.0f, 220.0f / 255.0f, 220.0f / 255.0f, 1);
				}
			}
		}

		/// <summary>
		/// 刷新数值
		/// </summary>
		/// <param name="value">Value.</param>
		public void RefeashValue(float value)
		{
			if (data.Index == 61)
			{
				valueLabel.text = string.Format("{0}: {1:F0}",
				                                value >= 0 ? LanguageCommon.GetValue("TableGraph.GraphCurve.Title.Supination", "Error Language!") : LanguageCommon.GetValue("TableGraph.GraphCurve.Title.Pronation", "Error Language!"),
				                                Mathf.Abs(value));
			}
			else if (data.Index == 62)
			{
				valueLabel.text = string.Format("{0}: {1:F0}",
				                                value >= 0 ? LanguageCommon.GetValue("TableGraph.GraphCurve.Title.UlnarDev", "Error Language!") : LanguageCommon.GetValue("TableGraph.GraphCurve.Title.RadialDev", "Error Language!"),
				                                Mathf.Abs(value));
			}
			else if (data.Index == 63)
			{
				valueLabel.text = string.Format("{0}: {1:F0}",
				                                value >= 0 ? LanguageCommon.GetValue("TableGraph.GraphCurve.Title.Flexion", "Error Language!") : LanguageCommon.GetValue("TableGraph.GraphCurve.Title.Extension", "Error Language!"),
				                                Mathf.Abs(value));
			}
            else if (data.Index == 19 || data.Index == 21 || data.Index == 22 || data.Index == 23 || data.Index == 24 || data.Index == 25 || data.Index == 54 || data.Index == 55 || data.Index == 56)
            {
                valueLabel.text = string.Format("{0}: {1:F1}", MT_Data_Extension.GetLocalizedCurveTitle(data), value);
            }
            else
			{
				valueLabel.text = string.Format("{0}: {1:F0}", MT_Data_Extension.GetLocalizedCurveTitle(data), value);
			}
		}

		/// <summary>
		/// 刷新带显示位数的数值
		/// </summary>
		/// <param name="value">Value.</param>
		/// <param name="format">Format.</param>
		public void RefeashValue(float value, string format)
		{
			if (valueLabel != null)
			{
				valueLabel.text = MT_Data_Extension.GetLocalizedCurveTitle(data) + ":" + value.ToString(format);
			}
		}
		#endregion
	}
}

/*
 * Turns a gauge value into a left, center or right name using the LeftRange and CenterRange bounds
 * of a MT_Data_TestGaugeIndex row.
 */
using Client.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using zalroVex.Graph;

namespace zalroVex.Utls
{
	public class UIUtils
	{
		/// 通过值得大小，返回具体范围，例如左右或者中，左脑角度90,中间60-120,右边120 （方便以后编辑计划直接替换数值来判断）
		public static string ScreenValueRangeStr(float value, MT_Data_TestGaugeIndex gaugeTabData)
		{
			string str = string.Empty;
			// Below LeftRange[1] is left, inside the inclusive CenterRange is center, and anything
			// else, including any gap between the ranges, is right.
			if (value < gaugeTabData.LeftRange[1])
			{
				str = gaugeTabData.GetLocalizedTestGaugeLeftName();
			}
			else if (value >= gaugeTabData.CenterRange[0] && value <= gaugeTabData.CenterRange[1])
			{
				str = gaugeTabData.GetLocalizedTestGaugeCenterName();
			}
			else
			{
				str = gaugeTabData.GetLocalizedTestGaugeRightName();
			}

			return str;
		}

		public static string ScreenValueSymbol(float value, MT_Data_TestGaugeIndex gaugeTabData)
		{
			string symbol = string.Empty;
			// Truncates toward zero before classifying and formatting, so 130.7 becomes 130 and
			// prints as the right name, 130 and the unit.
			value = (int) value;
			if (value < gaugeTabData.LeftRange[1])
			{
				symbol = gaugeTabData.GetLocalizedTestGaugeLeftName();
			}
			else if (value >= gaugeTabData.CenterRange[0] && value <= gaugeTabData.CenterRange[1])
			{
				symbol = gaugeTabData.GetLocalizedTestGaugeCenterName();
			}
			else
			{
				symbol = gaugeTabData.GetLocalizedTestGaugeRightName();
			}

			return $"{symbol}{Mathf.Abs(value):0}{gaugeTabData.Unitsymbol}";
		}
	}
}

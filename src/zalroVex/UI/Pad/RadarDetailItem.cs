/*
 * Holds one radar readout cell: Text labels for title, value and unit, plus the slot numbers
 * RadarDataShow uses to page its strip. The FlightScopeDataItem overloads turn a raw reading into
 * display text. The title is localised, and the number is converted and formatted by its value
 * type using settings on the shared RadarMonitor. Zero-like results become a dash placeholder. The
 * ref-string overload runs the same conversion but returns strings instead of writing labels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    public class RadarDetailItem : MonoBehaviour
    {
        /// <summary>
        /// 数据title
        /// </summary>
        [SerializeField]
		private Text title;

        /// <summary>
        /// 数据值
        /// </summary>
        [SerializeField]
		private Text value;

        /// <summary>
        /// 数据值单位
        /// </summary>
        [SerializeField]
		private Text unit;

		/// <summary>
		/// PosNum is the cell's current slot relative to the visible window and changes as the
		/// strip pages; PosNumOriginal is its creation index, used to reset it.
		/// </summary>
		public int PosNum;
		public int PosNumOriginal;
		public RadarDataShow radarShow;

        // The engine makes components through a parameterless constructor.
        public RadarDetailItem()
        {
        }

        /// <summary>
        /// 构造参数
        /// </summary>
        public RadarDetailItem(string title, string value, string unit)
        {
            SetContent(title, value, unit);
        }

        /// <summary>
        /// 数据title
        /// </summary>
        public string Title
        {
            get { return title.text; }
        }

        /// <summary>
        /// 数据值
        /// </summary>
        public string Value
        {
            get { return value.text; }
        }

        /// <summary>
        /// 数据值单位
        /// </summary>
        public string Unit
        {
            get { return unit.text; }
        }

        /// <summary>
        /// 设置内容
        /// </summary>
        public void SetContent(string title, string value, string unit)
        {
            this.title.text = title;
            this.value.text = value;
            this.unit.text = unit;
        }

		public void setContent(RadarDetailItem r)
		{
			// Copies all three label texts from another cell.
			this.title.text = r.title.text;
			this.value.text = r.value.text;
			this.unit.text = r.unit.text;
		}

		public void setContent(string title)
		{
			// Sets only the title; RadarDataShow uses this for the placeholder name.
			this.title.text = title;
		}

		public void ChangeRadarLanguage(ref string input)
		{
			// Leaves input untouched for English; otherwise known English labels are replaced with
			// their localised text.
			if (Client.Language.LocalLanguage.instance.CurrentLanguage == EnumLanguage.English)
			{
				return;
			}
			ConvertChn( ref input);

		}
		private void ConvertChn(ref string input)
		{
			// Several aliases share one key, e.g. "Club Speed" and "Clubhead Speed"; a label with
			// no match comes back unchanged.
			if (input == "Clubhead Speed" || input == "Club Speed")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.ClubheadSpeed", "Error Language!");
			}
			else if (input == "Carry")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.Carry", "Error Language!");
			}
			else if (input == "Smash")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.Smash", "Error Language!");
			}
			else if (input == "Club Path")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.ClubPath", "Error Language!");
			}
			else if (input == "Face to Path")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.FaceToPath", "Error Language!");
			}
			else if (input == "Trajectory")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.Trajectory", "Error Language!");
			}
			else if (input == "Ball Speed")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.BallSpeed", "Error Language!");
			}
			else if (input == "AOA")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.AOA", "Error Language!");
			}
			else if (input == "Vertical Launch" || input == "Launch Angle")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.VerticalLaunch", "Error Language!");
			}
			else if (input == "Horizontal Launch" || input == "Launch Direction")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.HorizontalLaunch", "Error Language!");
			}
			else if (input == "VSP" || input == "Swing Plane")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.VSP", "Error Language!");
			}
			else if (input == "HSP" || input == "Swing Direction")
			{
				input = Client.Language.LocalLanguage.instance.GetValue("RadarUI.Cap.HSP", "Error Language!");
			}
		}


		public void setContent(FlightScopeDataItem r, bool isMetric,bool isPDF = false)
		{
			title.text = r.title;
			// Trimmed first so that padded titles still match the labels ConvertChn compares
			// against.
			string titleText = title.text.Trim();
			ChangeRadarLanguage(ref titleText);
			title.text = titleText;

            // Default text uses RadarMonitor's unitStr as a format string; the type-specific
            // branches below overwrite it.
            value .text = r.value.ToString(Client.Utils.MonoSingleton<RadarMonitor>.Instance.unitStr);
			unit.text = r.unitStr;

            // Angle sits outside the else-if chain, so it only changes the unit and keeps the
            // default formatted value.
            if (r.radarDataValueType == RadarDataValueType.Angle)
            {
                unit.text = "deg";
            }
			if (r.radarDataValueType == RadarDataValueType.Length)
			{
				
				// Divides by yardPerM and keeps one decimal: a value of 100 with yardPerM 2 shows
				// "50.0".
				value.text = (r.value *( 1/Client.Utils.MonoSingleton<RadarMonitor>.Instance.yardPerM )).ToString("0.0");
				unit.text = Client.Utils.MonoSingleton<RadarMonitor>.Instance.CarryUnit;
			}
			else if (r.radarDataValueType == RadarDataValueType.Speed)
			{
				// Multiplied by both ratioSpeed and msPerKph, then formatted with unitStr.
				value.text = (r.value * Client.Utils.MonoSingleton<RadarMonitor>.Instance.ratioSpeed * Client.Utils.MonoSingleton<RadarMonitor>.Instance.msPerKph).ToString(Client.Utils.MonoSingleton<RadarMonitor>.Instance.unitStr);
				unit.text = Client.Utils.MonoSingleton<RadarMonitor>.Instance.RadarSpeedUnit;
			}
			else if (r.radarDataValueType == RadarDataValueType.Text)
			{
				// Text readings take their value from unitStr, not value, with "/" turned into
				// spaces before GetTrajectText.
				value.text = r.unitStr.Replace("/"," ");
				value.text = RadarMonitor.GetTrajectText(value.text);
				unit.text = string.Empty;
			}
			else if (r.radarDataValueType == RadarDataValueType.Ratio)
			{
				value.text = r.value.ToString("0.00");
				unit.text = string.Empty;
			}

			// Only these exact strings count as empty, so the check depends on the formats above:
			// "0.0" comes from Length and "0.00" from Ratio.
			if (value.text == "0.0" || value.text == "0" || value.text == "0.00"||value.text == "Unknown")
			{
				value.text = "- -";
			}
			// For PDF output the three labels keep separate text with size tags. On screen the
			// unit is folded into the value string, e.g. "<size=24>50.0</size><size=16> " plus the
			// unit, and the unit label is hidden.
			if (isPDF)
			{
				value.text = "<size=24><color=white>" + value.text + "</color></size>";
				title.text = "<size=16> " + title.text + "</size>";
				unit.text = "<size=16> " + unit.text + "</size>";
			}
			else
			{
				value.text = "<size=24>" + value.text + "</size>" + "<size=16> " + unit.text + "</size>";
				unit.gameObject.SetActive(false); 
			}
		}

		public void setContent(FlightScopeDataItem r,ref string title,ref string value, ref string unit)
		{
			// Same conversion as the label overload but written to the ref strings. The title is
			// localised without trimming, and no rich-text tags are added.
			title = r.title;
			ChangeRadarLanguage(ref title);

            value = r.value.ToString(Client.Utils.MonoSingleton<RadarMonitor>.Instance.unitStr);
			unit = r.unitStr;

            if (r.radarDataValueType == RadarDataValueType.Angle)
			{
				unit  = "deg";
			}
			if (r.radarDataValueType == RadarDataValueType.Length)
			{

				value = (r.value * (1 / Client.Utils.MonoSingleton<RadarMonitor>.Instance.yardPerM)).ToString("0.0");
				unit = Client.Utils.MonoSingleton<RadarMonitor>.Instance.CarryUnit;
			}
			else if (r.radarDataValueType == RadarDataValueType.Speed)
			{
				value = (r.value * Client.Utils.MonoSingleton<RadarMonitor>.Instance.ratioSpeed * Client.Utils.MonoSingleton<RadarMonitor>.Instance.msPerKph).ToString(Client.Utils.MonoSingleton<RadarMonitor>.Instance.unitStr);
				unit = Client.Utils.MonoSingleton<RadarMonitor>.Instance.RadarSpeedUnit;
			}
			else if (r.radarDataValueType == RadarDataValueType.Text)
			{
				value = r.unitStr.Replace("/", " ");
				value = RadarMonitor.GetTrajectText(value);
				unit = string.Empty;
			}
			else if (r.radarDataValueType == RadarDataValueType.Ratio)
			{
				value = r.value.ToString("0.00");
				unit = string.Empty;
			}

			if (value == "0.0" || value == "0" || value == "0.00" || value == "Unknown")
			{
				value =  "- -";
			}
		}
    }
}

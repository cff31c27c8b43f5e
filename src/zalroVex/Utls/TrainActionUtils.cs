/*
 * Validates integer text typed into training-plan fields against float limits, showing prompt 5048
 * and returning false when a value is out of range or cannot be parsed, and true otherwise.
 */
using System;
using Client.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
namespace zalroVex.Utls
{
	public class TrainActionUtils
	{
		/// <summary>
		/// Checks both values only when bSign is false; with bSign true it returns true without
		/// parsing. Example: "12" with limits 0 to 10 fails, and so does "1.5", which int.Parse
		/// rejects.
		/// </summary>
		public static bool PromptTrainInputOutRangeMessage(string minValue, string maxValue, bool bSign, float lowerLimit, float upperLimit)
		{
			//指标训练中创建计划和编辑计划的提权框判断（范围）
			if (!bSign)
			{
				try
				{
					int minValueInt = int.Parse(minValue);
					int maxValueInt = int.Parse(maxValue);

					if (maxValueInt > upperLimit || minValueInt > upperLimit || maxValueInt < lowerLimit || minValueInt < lowerLimit)
					{
						//超出范围
						Singleton<PromptManager>.Instance.ShowPrompt(5048);
						return false;
					}
				}
				catch (Exception e)
				{
					//输入有误
					Singleton<PromptManager>.Instance.ShowPrompt(5048);
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Both branches run the same check, so the result does not depend on bSign; both bounds
		/// are inclusive.
		/// </summary>
		public static bool PromptTrainInputOutRangeMessage(string value, bool bSign, float lowerLimit, float upperLimit)
		{
			//指标计划的模板件，创建计划和编辑计划框的判断
			if (bSign)
			{
				try
				{
					int valueInt = int.Parse(value);
					if (valueInt < lowerLimit || valueInt > upperLimit)
					{
						Singleton<PromptManager>.Instance.ShowPrompt(5048);
						return false;
					}
				}
				catch (Exception e)
				{
					Singleton<PromptManager>.Instance.ShowPrompt(5048);
					return false;
				}
			}
			else
			{
				try
				{
					int valueInt = int.Parse(value);
					if (valueInt < lowerLimit || valueInt > upperLimit)
					{
						Singleton<PromptManager>.Instance.ShowPrompt(5048);
						return false;
					}
				}
				catch (Exception e)
				{
					Singleton<PromptManager>.Instance.ShowPrompt(5048);
					return false;
				}
			}

			return true;
		}
	}
}

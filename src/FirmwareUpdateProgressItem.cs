/*
 * Shows one line of firmware update progress: a text label and a check mark that is visible once
 * the step is finished. Each method colours the label from the skin under an in-progress, finished
 * or success key, and leaves the colour as it is when the skin has no entry for that key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Client.Skin;
public class FirmwareUpdateProgressItem : MonoBehaviour {

    public Text label;
    public Image check;

    public void showText(string str, bool isChecked = false)
    {
        label.text = str;
        check.gameObject.SetActive(isChecked);

		string key = isChecked ? "FirmwareUpd.TxtProgressFin": "FirmwareUpd.TxtInProgres";
        List<float> l = SkinManager.instance.GetValue(key);
        if (l != null)
        {
            // Skin values are 0–255 RGBA components, so 255, 128, 0, 255 becomes (1, 0.502, 0, 1).
            label.color = new Color(l[0] / 255f, l[1] / 255f, l[2] / 255f, l[3] / 255f);
        }
    }

    public void setFinish()
    {
        this.check.gameObject.SetActive(true);

		string key =  "FirmwareUpd.TxtProgressFin";
		List<float> l = SkinManager.instance.GetValue(key);
		if (l != null)
		{
			label.color = new Color(l[0] / 255f, l[1] / 255f, l[2] / 255f, l[3] / 255f);
		}
    }

    public void useSuccessFont()
    {
        string key = "FirmwareUpd.TxtSuccess";
        List<float> l = SkinManager.instance.GetValue(key);
        if (l != null)
        {
            label.color = new Color(l[0] / 255f, l[1] / 255f, l[2] / 255f, l[3] / 255f);
        }
    }
}

/*
 * Gates the firmware update window behind a password prompt. onOkClicked compares the input field
 * text with a fixed constant. On a match it closes this window and opens the firmware update hub;
 * otherwise it shows a tip that hides itself after three seconds. Selecting the input asks
 * KeyBoardManager for its keyboard and, on a pad, raises the main panel 150 units; deselecting or
 * closing puts the panel back at zero.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;


public class BackupSensorPasswdController : MonoSingleton<BackupSensorPasswdController>
{
    [SerializeField] private RectTransform MainPain;
    public InputField inputPasswd;
    public Button btnOK;
    public GameObject passWordtip;
    
    private static readonly string PASSWORD = "YOUR_SUPPORT_PASSWORD";

    void Start()
    {
        passWordtip.SetActive(false);
        // Only these two callbacks drive the keyboard and the panel shift, so they must be
        // attached before the user first taps the field.
        EventTriggerListener.Get(inputPasswd.gameObject).onSelect = this.inputSelect;
        EventTriggerListener.Get(inputPasswd.gameObject).onDeSelect = this.inputDeSelect;
    }

    public void inputSelect(GameObject p1)
    {
        KeyBoardManager.instance.callKeyBoardBtn(true, p1);
        if(KeyBoardManager.instance.isPad) MainPain.anchoredPosition3D = new Vector3(0f, 150f, 0f);
    }

    public void inputDeSelect(GameObject p1)
    {
        if(KeyBoardManager.instance.isPad)MainPain.anchoredPosition3D = new Vector3(0f, 0f, 0f);
    }

    private string GetCorrectPassWord()
    {
        return PASSWORD;
    }

    private void CloseWindow()
    {
        Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_BACKUP_SENSOR_PASSWD, SHOW_EFFECT.ZOOM, true);
        KeyBoardManager.instance.callKeyBoardBtn(false,null);
        if(KeyBoardManager.instance.isPad) MainPain.anchoredPosition3D = new Vector3(0f, 0f, 0f);
    }

    private bool CheckPassWd(string inputPass)
    {
        string correctPass = GetCorrectPassWord();
        // This is plain, case-sensitive string equality with no trimming, so leading or trailing
        // spaces make the check fail.
        if (inputPass == correctPass)
            return true;

        return false;
    }

    private void HideTip()
    {
        passWordtip.SetActive(false);
    }

    public void onOkClicked()
    {
        string inputPasswordStr = inputPasswd.text;
        if (CheckPassWd(inputPasswordStr))
        {
            Debug.LogFormat("Passed.");
            // Closing first also hides the keyboard and resets the panel, before the firmware
            // window opens.
            CloseWindow();
            Singleton<ApplicationUI>.Instance.openWindowObject<zalroVex.UI.Pad.FirmwareUpdateHubController>(WINDOWOBJECT_TYPE.IP_FIRMWARE_UPDATE, SHOW_EFFECT.ZOOM, true, false);
        }
        else
        {
            passWordtip.SetActive(true);
            // Invoke finds HideTip by its name as a string, so renaming that method stops the tip
            // from hiding. Repeated failures each queue their own hide, three seconds after their
            // click.
            Invoke("HideTip", 3f);   
        }
    }

    public void onCloseCkicked()
    {
        CloseWindow();
    }
}

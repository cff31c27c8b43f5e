using System.Collections;
using System.IO;
using PritaTix.client;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The help page's software update (HelpPageController creates it with the page's tip, ratio and
/// button): its button asks the server for the newest version, whose answer downloads the installer
/// into the update folder here, in the foreground, with the progress on the page.
/// </summary>
public class SoftWareUpdateComment : MonoBehaviour
{
    public static SoftWareUpdateComment Instance;

    public Text tip;
    public Text ratio;
    public Button OperationBtn;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// The version check answers with the overload below, or with loadFailed.
    /// </summary>
    public void LoadUpadateSoftWareProscenium()
    {
        BgNetManagerSimple.Instances.CheckVersion_DirectLoad();
    }

    public void LoadUpadateSoftWareProscenium(string url, string storePath, string fileName)
    {
        StartCoroutine(Download(url, storePath + "/" + fileName + ".exe"));
    }

    public void loadFailed()
    {
        tip.text = "Update failed";
        ratio.text = string.Empty;
        OperationBtn.interactable = true;
    }

    IEnumerator Download(string url, string file)
    {
        OperationBtn.interactable = false;
        tip.text = "Downloading";
        if (!File.Exists(file))
        {
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                ratio.text = Mathf.RoundToInt(www.progress * 100) + "%";
                yield return null;
            }
            if (!string.IsNullOrEmpty(www.error))
            {
                loadFailed();
                yield break;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, www.bytes);
        }
        ratio.text = "100%";
        tip.text = "Downloaded";
        OperationBtn.interactable = true;
    }
}

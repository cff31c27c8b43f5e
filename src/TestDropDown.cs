/*
 * A test harness that parses a JSON TextAsset into a list of drop-down items when an on-screen
 * button is pressed and logs drop-down change callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

using ALROVO;


/// <summary>
/// Wraps a list in an object because JsonUtility cannot read a bare top-level array; the JSON must
/// look like {"target":[...]}.
/// </summary>
[System.Serializable]
public class Serialization<T>
{
    [SerializeField]
    List<T> target;
    public List<T> ToList() { return target; }

    public Serialization(List<T> target)
    {
        this.target = target;
    }
}

public class TestDropDown : MonoBehaviour
{
    public TextAsset tx1;
    public EDropDown butn;

    List<DropDownListItem> list = new List<DropDownListItem>();
    Serialization<DropDownListItem> s1 = new Serialization<DropDownListItem>(new List<DropDownListItem> { });

    void Start()
    {
    }







    // Update is called once per frame
    void Update()
    {

    }


    private void OnGUI()
    {
        GUILayout.Space(50);
        if (GUILayout.Button("testDropDown"))
        {
            string json = tx1.text;
            // Throws if tx1 is not assigned; malformed JSON is reported by JsonUtility.
            List<DropDownListItem> live = JsonUtility.FromJson<Serialization<DropDownListItem>>(json).ToList();

        }
    }
    public void EDropDownChangeItemCallBack(int EDropDownID, int GropID, string key, bool IsCheck)
    {
        Debug.Log("EDropDownID===" + EDropDownID + "     GropID==" + GropID + "    key==" + key + "    IsCheck==" + IsCheck);
    }
}

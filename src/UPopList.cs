/*
 * Holds a serialized list of name and color pairs plus references to open and close icons, a text
 * field, an icon and a grid layout; Start wires OpenList to the Button on the same GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

[Serializable]
public class PopItem
{
    public string name;
    public Color myColor;
}
public class UPopList : MonoBehaviour
{

    [SerializeField]
    private Image CloseIcon;
    [SerializeField]
    private Image OpenIcon;

    [SerializeField]
    private Text inputField;

    [SerializeField]
    private Image Icon;
    /// <summary>
    /// List of items the market can choose from.
    /// </summary>
    public List<PopItem> list = new List<PopItem>();

    [SerializeField]
    private GridLayoutGroup gird;

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {

        // GetComponent<Button>() needs a Button on this same GameObject, and the listener is added
        // once per Start.
        GetComponent<Button>().onClick.AddListener(OpenList);
       
        foreach (PopItem item in list)
        {
        }

    }
    void Update()
    {
    }
    public void OpenList()
    {

    }
}

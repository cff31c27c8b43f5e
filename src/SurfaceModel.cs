/*
 * Shows a fan of up to 180 child panels under model. Awake indexes the children by the number in
 * their names and init hides them all. SetAngle then places, rotates and scales model and lights
 * as many panels as the angle calls for.
 */
using UnityEngine;
using Com.Torvafen.Utils;

public class SurfaceModel : MonoBehaviour
{
    public Transform model;
    public Transform[] panelArray;
    public float height = 1f;
    public float width = 1f;
    void Awake()
    {
        panelArray = new Transform[180];
        foreach (Transform item in model.transform)
        {
            string[] list = item.name.Split('r');
            if (list.Length > 1)
            {
                string str = list[1]; //pane01  
                int num = -1;
                // On failure TryParse sets num to 0, not -1, so an unparsable name reaches neither
                // branch below and that child is skipped.
                int.TryParse(str, out num);

                if (num != -1)
                {
                    if (num == 1)
                    {
                        panelArray[0] = item;
                    }
                    else if (num > 1)
                    {
                        // Child 2 goes to slot 179 and child 180 to slot 1, so the slots hold
                        // children 1, 180, 179 and so on. A number above 181 gives a negative
                        // index and throws.
                        panelArray[181 - num] = item;
                    }

                }
            }

        }
    }

    public void init()
    {
        for (int i = 0; i < panelArray.Length; i++)
        {
            panelArray[i].gameObject.SetActive(false);
        }
    }

    public void SetAngle(Vector3 orign, Quaternion qua, float width, float angle)
    {
        model.transform.position = orign;
        model.transform.eulerAngles = QuaternionHelper.Quaternion2Euler(qua);
        model.transform.localScale = new Vector3(width, 1, width);
        // One panel per 2 degrees: angle 45 lights 22 panels. An angle below 2 gives 0 and hides
        // every panel.
        int num = Mathf.Max(0, (int)(angle / 2));
        if (num >= 0)
        {
            for (int j = 0; j < 180; j++)
            {
                if (j < num)
                {
                    panelArray[j].gameObject.SetActive(true);
                }
                else
                {
                    panelArray[j].gameObject.SetActive(false);
                }
            }
        }
    }
}

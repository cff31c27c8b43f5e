/*
 * Draws one histogram bar as a stack of cubes. init places five equal cubes one above another,
 * tints a material pair chosen by index, and splits the range from _min to _max into YtitleCount
 * equal bands. UpdateProgress maps a value to its band and shows every cube up to that band at
 * full height. It hides the cubes above and scales the band's own cube to the part of the band the
 * value covers. init must run first, because the other methods read the YValueArray, scale, height
 * and range it stores.
 */
using UnityEngine;
using zalroVex.Utls;

public class HisogramCube : MonoBehaviour
{
    /// <summary>
    /// Cubes ordered bottom to top. init places entries 0 to 4, and the band index from
    /// GetYValueIndex is used directly into this array, so it needs at least YtitleCount entries.
    /// </summary>
    public Transform[] box;
    //The height of each piece of cuboid
    public float height;
    //Location of the bottom center point of the cuboid
    public Vector3 origin;
    //The maximum value of the current ball speed Y axis
    public float maxyValue;
    //The minimum value of the Y axis of the current ball speed
    public float minyValue;
    //Y axis lattice
    public int YtitleCount;
    //Array of scale values on each Y axis
    public float[] YValueArray;
    //Size of the cuboid
    public float scale;

    /// <summary>
    /// Each titleNMat pair holds the two materials that alternate up the stack for one index value.
    /// </summary>
    public Material[] title1Mat = new Material[2];
    public Material[] title2Mat = new Material[2];
    public Material[] title3Mat = new Material[2];
    public Material[] title4Mat = new Material[2];
    public Material[] title5Mat = new Material[2];
    public Material[] title6Mat = new Material[2];
    public Material[] title7Mat = new Material[2];
    public Material[] title8Mat = new Material[2];
    public Material[] title9Mat = new Material[2];
    public Material[] title10Mat = new Material[2];
    public Material[] title11Mat = new Material[2];
    public Material[] title12Mat = new Material[2];
    public Material[] title13Mat = new Material[2];
    public void init(int index, float _height, Vector3 position, float _scale, float _min, float _max,int _ycount)
    {

        origin = position;
        height = _height;
        scale = _scale;
        //Initialize the data of the current cuboid
        minyValue = _min;
        maxyValue = _max;
        //Update the corresponding height and gridding count of the cuboid
        YtitleCount = _ycount;
        //Update the corresponding Y axis value array
        YValueArray = GetYvalueArray();
        // Only index values 0 to 12 assign tilteMats, which the cube setup below reads. Colour is
        // set on the Material assets themselves, so every renderer sharing them takes the same
        // tint.
        Material[] tilteMats = null;

        if (index == 0)
        {
            title1Mat[0].color = Utils.HexToColor(0xEA382FFF);
            title1Mat[1].color = Utils.HexToColor(0xEA382FFF);
            tilteMats = title1Mat;
        }
        else if (index == 1)
        {
            title2Mat[0].color = Utils.HexToColor(0x579C47FF);
            title2Mat[1].color = Utils.HexToColor(0x579C47FF);
            tilteMats = title2Mat;
        }
        else if (index == 2)
        {
            title3Mat[0].color = Utils.HexToColor(0x00AEDBFF);
            title3Mat[1].color = Utils.HexToColor(0x00AEDBFF);
            tilteMats = title3Mat;
        }
        else if (index == 3)
        {
            title4Mat[0].color = Utils.HexToColor(0xFFFF61FF);
            title4Mat[1].color = Utils.HexToColor(0xFFFF61FF);
            tilteMats = title4Mat;
        }
        else if (index == 4)
        {
            title5Mat[0].color = Utils.HexToColor(0x9D09DBFF);
            title5Mat[1].color = Utils.HexToColor(0x9D09DBFF);
            tilteMats = title5Mat;
        }
        else if (index == 5)
        {
            title6Mat[0].color = Utils.HexToColor(0xFF6700FF);
            title6Mat[1].color = Utils.HexToColor(0xFF6700FF);
            tilteMats = title6Mat;
        }
        else if (index == 6)
        {
            title7Mat[0].color = Utils.HexToColor(0x7FD87EFF);
            title7Mat[1].color = Utils.HexToColor(0x7FD87EFF);
            tilteMats = title7Mat;
        }
        else if (index == 7)
        {
            title8Mat[0].color = Utils.HexToColor(0xEDDA1FFF);
            title8Mat[1].color = Utils.HexToColor(0xEDDA1FFF);
            tilteMats = title8Mat;
        }
        else if (index == 8)
        {
            title9Mat[0].color = Utils.HexToColor(0xF79AC9FF);
            title9Mat[1].color = Utils.HexToColor(0xF79AC9FF);
            tilteMats = title9Mat;
        }
        else if (index == 9)
        {
            title10Mat[0].color = Utils.HexToColor(0xFF15FDFF);
            title10Mat[1].color = Utils.HexToColor(0xFF15FDFF);
            tilteMats = title10Mat;
        }
        else if (index == 10)
        {
            title11Mat[0].color = Utils.HexToColor(0x5F7A35FF);
            title11Mat[1].color = Utils.HexToColor(0x5F7A35FF);
            tilteMats = title11Mat;
        }
        else if (index == 11)
        {
            title12Mat[0].color = Utils.HexToColor(0xD17C45FF);
            title12Mat[1].color = Utils.HexToColor(0xD17C45FF);
            tilteMats = title12Mat;
        }
        else if (index == 12)
        {
            title13Mat[0].color = Utils.HexToColor(0x0484A3FF);
            title13Mat[1].color = Utils.HexToColor(0x0484A3FF);
            tilteMats = title13Mat;
        }

        // Each cube sits one height above the one below (offsets 0, height, 2 × height, …), so
        // with height 0.5 the fifth cube is at origin.y + 2. Materials alternate 0, 1, 0, 1, 0 up
        // the stack.
        box[0].localPosition = origin;
        box[0].localScale = new Vector3(scale, height, scale);
        box[0].gameObject.GetComponent<Renderer>().sharedMaterial = tilteMats[0];

        box[1].localPosition = origin + new Vector3(0, height, 0);
        box[1].localScale = new Vector3(scale, height, scale);
        box[1].gameObject.GetComponent<Renderer>().sharedMaterial = tilteMats[1];

        box[2].localPosition = origin + new Vector3(0, height * 2, 0);
        box[2].localScale = new Vector3(scale, height, scale);
        box[2].gameObject.GetComponent<Renderer>().sharedMaterial = tilteMats[0];

        box[3].localPosition = origin + new Vector3(0, height * 3, 0);
        box[3].localScale = new Vector3(scale, height, scale);
        box[3].gameObject.GetComponent<Renderer>().sharedMaterial = tilteMats[1];

        box[4].localPosition = origin + new Vector3(0, height * 4, 0);
        box[4].localScale = new Vector3(scale, height, scale);
        box[4].gameObject.GetComponent<Renderer>().sharedMaterial = tilteMats[0];
    }
    public float[] GetYvalueArray()
    {
        // Holds YtitleCount + 1 evenly spaced band boundaries. For example, min 0, max 100 and
        // count 5 give a step of 20 and the array [0, 20, 40, 60, 80, 100]. YtitleCount must be
        // positive for the step to be finite.
        float[] temArray = new float[YtitleCount + 1];
        float maxValue = maxyValue;
        float minValue = minyValue;
        float _height = (maxValue - minValue) / YtitleCount;
        //Calculating the Y-axis scale value
        for (int i = 0; i <= YtitleCount; i++)
        {
            float value = minValue + _height * i;
            temArray[i] = value;
        }
        return temArray;
    }
    public int GetYValueIndex(float value)
    {
        //Find which cuboid the current ball speed is in
        for (int i = 0; i < YValueArray.Length; i++)
        {
            // The last boundary has no upper neighbour, so only the half-open pairs [a[i], a[i+1])
            // are tested. With the array above, 45 lands in band 2 (40 ≤ 45 < 60).
            if (i < YValueArray.Length - 1)
            {
                float min = YValueArray[i];
                float max = YValueArray[i + 1];
                if (value >= min && value < max)
                {
                    return i;
                }
            }
        }
            // A value below the minimum, equal to or above the maximum, or NaN matches no band and
            // falls back to band 0. With the array above, 100 returns 0.
            return 0;
    }
    /// <summary>
    /// Update the 3D chart representation
    /// </summary>
    /// <param name="value">The height to be displayed this time</param>
    public void UpdateProgress(float value)
    {
        //Calculate the height of the current ball speed
        int index = GetYValueIndex(value);
        //The lower limit of each cuboid
        float minValue = YValueArray[index];
        // Band width, taken from the same range and count as GetYvalueArray.
        float _height = (maxyValue - minyValue) / YtitleCount;
        // The part of the band the value covers, times one full cube height. For 45 in band
        // 40..60: (45 − 40) / 20 = 0.25, so the top cube is 0.25 × height. A value above the range
        // falls back to band 0 and gives more than one height, e.g. 130 gives 6.5 × height.
        float _box_height = (value - minValue) / _height * height;
        //Opening cuboid
        SetBoxVis(index);
        //Update the height of the topmost cuboid
        box[index].localScale = new Vector3(scale, _box_height, scale);
    }
    /// <summary>
    /// Shows cubes 0..index and hides the rest. Cubes below index are reset to full height, while
    /// the cube at index keeps its scale for the caller to set.
    /// </summary>
    public void SetBoxVis(int index)
    {
        for (int i = 0; i < box.Length; i++)
        {
            if (i <= index)
            {
                // The activeSelf checks skip SetActive calls on cubes already in the wanted state.
                if (!box[i].gameObject.activeSelf)
                {
                    box[i].gameObject.SetActive(true);
                }
                if (i != index)
                {
                    box[i].gameObject.transform.localScale = new Vector3(scale, height, scale);
                }
            }
            else
            {
                if (box[i].gameObject.activeSelf)
                {
                    box[i].gameObject.SetActive(false);
                }
            }
        }
    }
}

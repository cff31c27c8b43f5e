/*
 * Shows or hides a coordinate-axis marker on body and club parts of one or two people.
 * showCoordinate reads a part number from the first character of a UI object's name. It toggles
 * the marker for person 1, and for person 2 too when the system is in Compare state. A marker is a
 * child named "coordinate": the first request creates it from the entry's CorretionCoordinate
 * prefab, and later calls only switch it on or off. synchronizationCoordination gives person 2 the
 * markers person 1 already has.
 */
using Client.Utils;
using zalroVex;
using UnityEngine;
namespace zalroVex.UI.Pad
{
public class PeopleShowCoordinate : MonoSingleton<PeopleShowCoordinate>
{
    /// <summary>
    /// Only people1 and people2 are handled by addCoordinate; for None it returns at once.
    /// </summary>
    private enum PeopleType
    {
        None,
        people1,
        people2
    }
    /// <summary>
    /// The numeric values matter: getSequeceNumber casts a digit to this enum, so Head is 1 and
    /// ClubeHead2 is 6.
    /// </summary>
    public enum SkeletonTypeCoordinate
    {
        None,
        Head,
        ClubeHead,
        Spine,
        Hips,
        Back,
        ClubeHead2
    }
    /// <summary>
    /// One marker slot per skeleton part. The object fields are the parents for person 1 and person
    /// 2. offset, scale and rotation (Euler angles) are applied locally to the new marker.
    /// </summary>
    [System.Serializable]
    public class Coordinate
    {
        public PeopleShowCoordinate.SkeletonTypeCoordinate skeletonTypeCoordinate;

        public GameObject CorretionObject1;

        public GameObject CorretionObject2;

        public GameObject CorretionCoordinate;

        public Vector3 offset;

        public Vector3 scale;

        public Vector3 rotation;
    }
    [SerializeField]
    public PeopleShowCoordinate.Coordinate[] coordinates;
    [SerializeField]
    private GameObject coordinatePreb1;
    [SerializeField]
    private GameObject coordinatePreb2;
    [SerializeField]
    private GameObject[] bodyShowItemList1;
    [SerializeField]
    private GameObject[] bodyShowItemList2;
    private GameObject[] bodyShowItemList;
    /// <summary>
    /// The same name is given to every created marker, which is how later calls find an existing
    /// marker instead of making a second one.
    /// </summary>
    private string coordintateIconName = "coordinate";
    private PeopleShowCoordinate.PeopleType peopleType;
    private int people2LyerIndex;
    [SerializeField]
    private Vector3[] offsetPos;
    [ContextMenu("Change Font")]
    public void ResetPosition()
    {
    }
    private void Start()
    {
        // Uses the layer named after the people2 enum value. Unity's NameToLayer gives -1 when no
        // such layer exists.
        this.people2LyerIndex = LayerMask.NameToLayer(PeopleShowCoordinate.PeopleType.people2.ToString());
    }
    public void showCoordinate(GameObject currentObject, bool value)
    {
        // For example, an object named "2..." gives ClubeHead. int.Parse throws if the name does
        // not start with a digit.
        PeopleShowCoordinate.SkeletonTypeCoordinate sequeceNumber = this.getSequeceNumber(currentObject.name);
        this.addCoordinate(PeopleShowCoordinate.PeopleType.people1, sequeceNumber, value);
        if (PeopleMag.It.SystemState == SystemState.Compare)
        {
            this.addCoordinate(PeopleShowCoordinate.PeopleType.people2, sequeceNumber, value);
        }
        // The club head has two markers, so ClubeHead2 is switched together with it, with the same
        // Compare check.
        if (sequeceNumber == PeopleShowCoordinate.SkeletonTypeCoordinate.ClubeHead)
        {
            this.addCoordinate(PeopleShowCoordinate.PeopleType.people1, PeopleShowCoordinate.SkeletonTypeCoordinate.ClubeHead2, value);
            if (PeopleMag.It.SystemState == SystemState.Compare)
            {
                this.addCoordinate(PeopleShowCoordinate.PeopleType.people2, PeopleShowCoordinate.SkeletonTypeCoordinate.ClubeHead2, value);
            }
        }
    }
    private PeopleShowCoordinate.SkeletonTypeCoordinate getSequeceNumber(string name)
    {
        return (PeopleShowCoordinate.SkeletonTypeCoordinate)int.Parse(name.Substring(0, 1));
    }
    private void addCoordinate(PeopleShowCoordinate.PeopleType peopleType, PeopleShowCoordinate.SkeletonTypeCoordinate skeletonType, bool value)
    {
        if (peopleType == PeopleShowCoordinate.PeopleType.people1)
        {
            // An empty coordinates array means nothing can be shown.
            if (this.coordinates.Length == 0)
            {
                return;
            }
            for (int i = 0; i < this.coordinates.Length; i++)
            {
                // Every entry for this part is handled, so several entries can share one skeleton
                // type.
                if (skeletonType == this.coordinates[i].skeletonTypeCoordinate && this.coordinates[i].CorretionObject1 != null)
                {
                    if (this.coordinates[i].CorretionObject1.transform.FindChild(this.coordintateIconName) != null)
                    {
                        this.coordinates[i].CorretionObject1.transform.FindChild(this.coordintateIconName).gameObject.SetActive(value);
                    }
                    else
                    {
                        // When hiding and no marker exists yet, nothing needs creating. This
                        // returns from the whole method, so later matching entries are not
                        // visited.
                        if (!value)
                        {
                            return;
                        }
                        this.singleItem(this.coordinates[i], 1);
                    }
                }
            }
        }
        else
        {
            if (peopleType != PeopleShowCoordinate.PeopleType.people2)
            {
                return;
            }
            if (this.coordinates.Length == 0)
            {
                return;
            }
            for (int j = 0; j < this.coordinates.Length; j++)
            {
                if (skeletonType == this.coordinates[j].skeletonTypeCoordinate && this.coordinates[j].CorretionObject2 != null)
                {
                    if (this.coordinates[j].CorretionObject2.transform.FindChild(this.coordintateIconName) != null)
                    {
                        this.coordinates[j].CorretionObject2.transform.FindChild(this.coordintateIconName).gameObject.SetActive(value);
                    }
                    else
                    {
                        if (!value)
                        {
                            return;
                        }
                        this.singleItem(this.coordinates[j], 2);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Uses per-person arrays indexed directly by enum value instead of the coordinates entries.
    /// Both arrays and offsetPos need at least seven items for ClubeHead2, value 6.
    /// </summary>
    private void addCoordinate1(PeopleShowCoordinate.PeopleType peopleType, PeopleShowCoordinate.SkeletonTypeCoordinate skeletonType, bool value)
    {
        if (peopleType == PeopleShowCoordinate.PeopleType.people1)
        {
            this.bodyShowItemList = this.bodyShowItemList1;
        }
        else
        {
            if (peopleType == PeopleShowCoordinate.PeopleType.people2)
            {
                this.bodyShowItemList = this.bodyShowItemList2;
            }
        }
        // A missing slot in the array means that part has no marker.
        if (this.bodyShowItemList[(int)skeletonType] != null)
        {
            if (this.bodyShowItemList[(int)skeletonType].transform.FindChild(this.coordintateIconName) != null)
            {
                this.bodyShowItemList[(int)skeletonType].transform.FindChild(this.coordintateIconName).gameObject.SetActive(value);
            }
            else
            {
                if (!value)
                {
                    return;
                }
                GameObject gameObject = null;
                // Spine, Hips and Back use the second prefab; Head, both club heads and any other
                // type use the first.
                if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Head)
                {
                    gameObject = (GameObject)UnityEngine.Object.Instantiate(this.coordinatePreb1.gameObject, Vector3.zero, Quaternion.identity);
                }
                else
                {
                    if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Spine || skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Hips || skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Back)
                    {
                        gameObject = (GameObject)UnityEngine.Object.Instantiate(this.coordinatePreb2.gameObject, Vector3.zero, Quaternion.identity);
                    }
                    else
                    {
                        gameObject = (GameObject)UnityEngine.Object.Instantiate(this.coordinatePreb1.gameObject, Vector3.zero, Quaternion.identity);
                    }
                }
                // Assigning parent keeps the world position, so the localPosition set below is
                // what places the marker.
                gameObject.transform.parent = this.bodyShowItemList[(int)skeletonType].transform;
                if (peopleType == PeopleShowCoordinate.PeopleType.people2)
                {
                    // Person 2's marker goes on the people2 layer; only the root object is changed
                    // here, not its children.
                    gameObject.layer = this.people2LyerIndex;
                }
                // Scale stays as the prefab's for Head and both club heads; Spine, Hips and Back
                // shrink to 0.2.
                gameObject.transform.localPosition = this.offsetPos[(int)skeletonType];
                gameObject.name = "coordinate";
                if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Head)
                {
                    gameObject.transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
                }
                if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Hips)
                {
                    gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                }
                if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Back)
                {
                    gameObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                }
                if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.ClubeHead)
                {
                    gameObject.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.ClubeHead2)
                {
                    gameObject.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                }
                if (skeletonType == PeopleShowCoordinate.SkeletonTypeCoordinate.Spine)
                {
                    gameObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
                }
            }
        }
    }
    public void synchronizationCoordination()
    {
        for (int i = 0; i < this.coordinates.Length; i++)
        {
            // Copies person 1's marker state to person 2: person 2 gets a marker when only person
            // 1 has one, and takes over its shown or hidden state. Both objects in every non-null
            // entry must be set, since they are read without a null check.
            if (this.coordinates[i] != null && this.coordinates[i].CorretionObject1.transform.FindChild("coordinate") != null && this.coordinates[i].CorretionObject2.transform.FindChild("coordinate") == null)
            {
                this.singleItem(this.coordinates[i], 2);
                this.coordinates[i].CorretionObject2.transform.FindChild("coordinate").gameObject.SetActive(this.coordinates[i].CorretionObject1.transform.FindChild("coordinate").gameObject.activeSelf);
            }
            // Person 2 keeps no visible marker that person 1 lacks; it is hidden, not destroyed.
            if (this.coordinates[i] != null && this.coordinates[i].CorretionObject1.transform.FindChild("coordinate") == null && this.coordinates[i].CorretionObject2.transform.FindChild("coordinate") != null)
            {
                this.coordinates[i].CorretionObject2.transform.FindChild("coordinate").gameObject.SetActive(false);
            }
        }
    }
    private void singleItem(PeopleShowCoordinate.Coordinate c, int k)
    {
        // Instantiates the entry's prefab.
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(c.CorretionCoordinate);
        // Naming it "coordinate" lets addCoordinate and synchronizationCoordination find it and
        // only toggle it later.
        gameObject.name = "coordinate";
        if (k == 1)
        {
            // Person 1's marker and all its descendants go on layer 10, and person 2's on layer 9,
            // through setLayer.
            gameObject.transform.parent = c.CorretionObject1.transform;
            gameObject.layer = 10;
            this.setLayer(gameObject.transform, 10);
        }
        else
        {
            gameObject.transform.parent = c.CorretionObject2.transform;
            gameObject.layer = 9;
            this.setLayer(gameObject.transform, 9);
        }
        // Set after parenting, so offset, scale and rotation are relative to the person's part
        // object.
        gameObject.transform.localPosition = c.offset;
        gameObject.transform.localScale = c.scale;
        gameObject.transform.localRotation = Quaternion.Euler(c.rotation);
    }
    private void setLayer(Transform P, int k)
    {
        // Recursively sets the layer on every descendant; the root's own layer is set by the
        // caller.
        foreach (Transform transform in P)
        {
            transform.gameObject.layer = k;
            if (transform.childCount >= 1)
            {
                this.setLayer(transform, k);
            }
        }
    }
}
}

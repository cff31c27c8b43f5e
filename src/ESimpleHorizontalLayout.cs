/*
 * Divides this RectTransform's width equally among all its children, inactive ones included, and
 * lines them up from the left edge at full height. It lays them out again whenever the rect's size
 * changes, which keeps the columns matched to the width.
 */
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class ESimpleHorizontalLayout : UIBehaviour 
{
    public RectTransform rect;

    public int child = 1;
    
    protected override void Awake()
    {
        base.Awake();

        if (rect == null)
        {
            rect = gameObject.GetComponent<RectTransform>();
        }
    }
    protected override void Start()
    {
        // Counts every direct child, active or not, and is refreshed before each layout.
        child = transform.childCount;
    }

    protected override void OnRectTransformDimensionsChange()
    {
        ResetLayout();
    }

    void ResetLayout()
    {
        if (rect == null)
        {
            rect = gameObject.GetComponent<RectTransform>();
        }
        // The loop below only runs when there is at least one child, so the division by this count
        // never uses zero.
        child = transform.childCount;
        float width, height,posx;
        width = rect.rect.width;
        height = rect.rect.height;
        posx = 0;
        foreach (RectTransform child in transform)
        {
            // The loop variable hides the field, so this.child means the count. Example: width 300
            // with 3 children gives slots 100 wide at 0, 100 and 200.
            child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, posx, width/ this.child);
            
            child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, 0, height);
            posx+= width / this.child;
        }
    }
}

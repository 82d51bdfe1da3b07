/*
 * Every Update, also in edit mode, splits this RectTransform into columns × rows equal cells. It
 * places each child in child order, left to right and then downward, sized to its cell minus
 * spacing, with the configured anchors and pivot. Add parents a child only while full is false, so
 * callers spawn another grid once one reaches columns × rows children.
 */
using UnityEngine;

/// <summary>
/// Position children inside one to align fullscreen in a grid
/// </summary>
[ExecuteInEditMode]
public class GridUI : EntityTransform
{
    [SerializeField] Vector2 anchorMin;
    [SerializeField] Vector2 anchorMax;
    [SerializeField] Vector2 pivot;     // pivot point of children

    [SerializeField] Vector2 spacing;   // space between children
    [SerializeField] int columns = 4;   // max columns
    [SerializeField] int rows = 4;      // max rows

    public bool full
    {
        get { return childCount >= (columns * rows); }
    }

    private RectTransform rectTransform
    {
        get { return transform as RectTransform; }
    }

    public Rect rect
    {
        get { return rectTransform.rect; }
    }

    public Vector2 cell
    {
        // Example: a 400×200 rect with 4 columns and 4 rows gives 100×50 cells.
        get { return new Vector2(rect.width / columns, rect.height / rows); }
    }

    public Vector2 halveSpace
    {
        get { return new Vector2(spacing.x / 2, spacing.y / 2); }
    }

    #region MonoBehaviour

    private void OnValidate()
    {
        // Kept at 1 or more, so cell never divides by zero.
        columns = Mathf.Max(1, columns);
        rows = Mathf.Max(1, rows);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Update()
    {
        FixSize();
    }

    private void FixSize()
    {
        RectTransform child = null;

        int count = 0;
        // Rows in use, shadowing the field: 5 children in 4 columns gives ceil(1.25) = 2.
        float rows = Mathf.CeilToInt(childCount / (float)columns);
        for (int i = 0; i < rows; i++)
        {
            for (int j = 0; j < columns; j++)
            {
                if(count > childCount - 1) { return;}

                child = GetChild(count) as RectTransform;

                // Child index 5 in 4 columns sits at j = 1, i = 1, so with 100×50 cells it goes to
                // (100, -50).
                child.anchoredPosition = new Vector2(cell.x * j, -cell.y * i);
                child.sizeDelta = new Vector2(cell.x - spacing.x, cell.y - spacing.y);

                child.anchorMin = anchorMin;
                child.anchorMax = anchorMax;
                child.pivot = pivot;
                
                count++;
            }
        }
    }

    #endregion
    
    public bool Add(RectTransform value)
    {
        if(full) { return false; }

        value.SetParent(rectTransform, false);

        return true;
    }
}

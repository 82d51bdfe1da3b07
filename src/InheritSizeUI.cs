using UnityEngine;

/// <summary>
/// Tie the size of rectTransform to the size of size target one
/// </summary>
[ExecuteInEditMode]
public class InheritSizeUI : MonoBehaviour
{
    /// <summary>
    /// Copies sizeTarget's rect size into this RectTransform's sizeDelta every frame, in edit mode
    /// as well.
    /// </summary>
    [SerializeField] RectTransform sizeTarget;

    private RectTransform rectTransform;

    #region MonoBehaviour

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Update()
    {
        ResizeToTarget();
    }

    #endregion

    private void ResizeToTarget()
    {
        if (!sizeTarget) { return; }
        if (!rectTransform) { rectTransform = GetComponent<RectTransform>(); }
        
        // sizeDelta equals the size only when the anchors meet at a point; with stretched anchors
        // it is added to the anchored area.
        rectTransform.sizeDelta = sizeTarget.rect.size;
    }
}

/*
 * A virtual stick fed by UI pointer events. Pointer screen positions become world points on the
 * canvas plane through the UI camera. The knob (top) follows the pointer in the base's (bottom)
 * local space, clamped to distance, and Axis is that offset divided by distance and mapped onto
 * XZ. A press farther than treshold from the base moves the base under the pointer. Release puts
 * the base back where it was on enable and zeroes Axis.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    private Vector3 offset;
    private Vector3 bottomStart;

    [SerializeField] float distance;
    [SerializeField] float treshold;

    [SerializeField] RectTransform top;
    [SerializeField] RectTransform bottom;

    private Camera _camera;
    private Canvas _canvas;

    public Vector3 Axis { get; protected set; }

    #region MonoBehaviour

    private void OnEnable()
    {
        Initialize();
    }

    private void Start()
    {
        _camera = Game.Get<CameraUI>().component;
        _canvas = Game.Get<GameplayUI>().GetComponent<Canvas>();
    }

    #endregion

    #region IPointerDownHandler

    public virtual void OnPointerDown(PointerEventData data)
    {
        Vector3 pointerPosition = data.position;
        // Using the canvas plane distance as depth makes ScreenToWorldPoint land on the canvas.
        pointerPosition.z = _canvas.planeDistance;

        pointerPosition = _camera.ScreenToWorldPoint(pointerPosition);

        float sqrMag = (pointerPosition - bottom.position).sqrMagnitude;
        // Compares the squared threshold radius with the squared length; this local shadows the
        // distance field.
        float distance = treshold * treshold;
        Debug.LogFormat("SqrMag: {0}, distance: {1}", sqrMag, distance);

        if (sqrMag > distance)
        {
            bottom.position = pointerPosition;
            top.localPosition = Vector3.zero;
        }

        offset = top.position - bottom.InverseTransformPoint(pointerPosition);
    }

    #endregion

    #region IPointerUpHandler

    public virtual void OnPointerUp(PointerEventData data)
    {
        bottom.position = bottomStart;
        top.localPosition = Vector3.zero;
        UpdateValue(top.localPosition);
    }

    #endregion

    #region IDragHandler

    public void OnDrag(PointerEventData data)
    {
        Vector3 pointerPosition = data.position;
        pointerPosition.z = _canvas.planeDistance;
        pointerPosition = _camera.ScreenToWorldPoint(pointerPosition);

        Vector3 pointerOffset = (pointerPosition + offset) - bottom.position;

        // With distance 100, a pointer at local (300, 0) puts the knob at (100, 0).
        top.localPosition = Vector3.ClampMagnitude(bottom.InverseTransformPoint(pointerPosition), distance);
        UpdateValue(top.localPosition);
    }

    #endregion

    public void Initialize()
    {
        Axis = Vector3.zero;
        bottomStart = bottom.transform.position;
    }

    public void UpdateValue(Vector3 value)
    {
        // Local (100, 0) with distance 100 gives Axis (1, 0, 0); local (0, 50) gives (0, 0, 0.5).
        Vector3 axis = -value;
        axis /= distance;
        Axis = new Vector3(-axis.x, 0, -axis.y);
    }
}

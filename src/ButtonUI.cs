/*
 * Wraps a UI Button so other code can subscribe plain delegates. A click raises onClick, and
 * holding the pointer down raises onPress once per frame while the button stays interactable.
 * Hovering shows an optional icon, and pressing plays an optional sound through AudioSystem.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonUI : EntityGameObject, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public OnClick onClick;
    public OnClick onPress;

    [SerializeField]
    protected Button buttonComponent;
    [SerializeField]
    protected Image icon;
    [SerializeField]
    protected AudioClip clip;

    public bool interactable
    {
        get { return buttonComponent.interactable; }
        set { buttonComponent.interactable = value; }
    }

    public Button component { get { return buttonComponent; } }

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, filling the reference
    /// from the same GameObject.
    /// </summary>
    void Reset()
    {
        buttonComponent = GetComponent<Button>();
    }

    void Start()
    {
        ActiveIcon(false);
    }

    /// <summary>
    /// The listener is added on enable and removed on disable, so re-enabling never stacks a second
    /// Click subscription.
    /// </summary>
    void OnEnable()
    {
        buttonComponent.onClick.AddListener(Click);
    }

    void OnDisable()
    {
        buttonComponent.onClick.RemoveListener(Click);
    }

    /// <summary>
    /// Repeats every frame while held and interactable, so a held fire button keeps firing.
    /// </summary>
    void Update()
    {
        if (false == press || false == interactable)
            return;

        if (null != onPress)
            onPress();
    }

    private void Click()
    {
        if (null != onClick)
            onClick();
    }

    /// <summary>
    /// Set on pointer down and cleared on pointer up; Update reads it to decide whether to raise
    /// onPress.
    /// </summary>
    private bool press;
    private AudioPoint sfx;

    public void OnPointerEnter(PointerEventData data)
    {
        ActiveIcon(true);
    }

    public void OnPointerExit(PointerEventData data)
    {
        ActiveIcon(false);
    }

    public void OnPointerDown(PointerEventData data)
    {
        press = true;
        if (null == clip)
            return;

        AudioSystem.PlaySFXOneShot(clip);
    }

    public void OnPointerUp(PointerEventData data)
    {
        press = false;
    }

    private void ActiveIcon(bool value)
    {
        if (null == icon)
            return;

        icon.enabled = value;
    }
}

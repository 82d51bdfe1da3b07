/*
 * Panel that opens by activating its GameObject and closes either through an Animator "Close"
 * trigger or by deactivating at once. Each Transition links a ButtonUI to closing this panel and
 * optionally opening another. Transitions are initialized in Awake and bound or unbound with the
 * panel's enable state, after which subclasses get the Awaken, Enabled and Disabled hooks.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class FadePanelUI : EntityGameObject
{
    public Callback onOpen;
    public Callback onClose;

    public delegate void Callback();

    #region FadePanel

    [Header("Fade Panel")]
    [SerializeField]
    [FormerlySerializedAs("anim")]
    protected Animator _fade;
    [SerializeField]
    protected Transition[] transition = new Transition[0];

    [System.Serializable]
    public struct Transition
    {
        [SerializeField]
        private bool fadeClose;
        [SerializeField]
        private ButtonUI button;
        [SerializeField]
        private FadePanelUI target;

        private FadePanelUI owner;
        // One delegate kept for both Bind and Unbind: each use of Close boxes a new copy of the
        // struct, which removal would never match.
        private OnClick close;

        public void Initialize(FadePanelUI owner)
        {
            this.owner = owner;
            // Assigned after owner so the captured copy already knows its panel; Initialize
            // therefore has to run before Bind.
            close = Close;
        }

        public void Bind()
        {
            button.onClick += close;
        }

        public void Unbind()
        {
            button.onClick -= close;
        }

        public void Close()
        {
            if (fadeClose)
                owner.Close();
            else
                owner.CloseInternal();

            if (null == target)
                return;

            target.Open();
        }
    }

    void Awake()
    {
        // Indexing the array calls the method on the stored element itself; a foreach copy would
        // lose the owner and delegate.
        for (int i = 0; i < transition.Length; i++)
            transition[i].Initialize(this);

        Awaken();
    }

    void OnEnable()
    {
        for (int i = 0; i < transition.Length; i++)
            transition[i].Bind();
        Enabled();
    }

    void OnDisable()
    {
        for (int i = 0; i < transition.Length; i++)
            transition[i].Unbind();
        Disabled();
    }

    protected virtual void Awaken() { }
    protected virtual void Enabled() { }
    protected virtual void Disabled() { }

    public void Open()
    {
        if (activeInHierarchy)
            return;

        SetActive(true);

        if (null != onOpen)
            onOpen();
    }

    /// <summary>
    /// Only sets the trigger and raises onClose; the panel stays active until CloseInternal or
    /// SetActive(false) runs.
    /// </summary>
    public void Close()
    {
        if (false == activeInHierarchy)
            return;

        _fade.SetTrigger("Close");
        if (null != onClose)
            onClose();
    }

    public void CloseInternal()
    {
        SetActive(false);
    }
    #endregion
}

/*
 * First-person player controller that, on each unpaused frame, reads standalone or on-screen
 * input, turns the body, moves with head and weapon bob, runs an auto-aim state machine and fires
 * the active weapon. It registers itself with Game, gets GameplayUI and LevelScene from there in
 * Start, and pushes health and ammo to the HUD whenever they change. Start order matters:
 * EntityStart fetches gameplayUI before WeaponStart and RespawnStart use it, and the mobile fire
 * and auto-aim controls are bound lazily in Update once that reference exists.
 */
using UnityEngine;
using UnityEngine.Serialization;
using System;
using System.Collections.Generic;

public class Player : EntityCharacterController
{
    #region Private Values

    /// <summary>
    /// Updated each frame the controller is grounded; Initialize moves the player back here when
    /// revived in mid-air.
    /// </summary>
    private Vector3 lastGroundedPosition;
    #endregion

    #region List Values
    #endregion

    #region Controls

    [Header("Controls")]
    [SerializeField]
    private Controls _controls;
    /// <summary>
    /// True once the mobile fire button and auto-aim toggle are subscribed; cleared on disable so
    /// the next enable rebinds.
    /// </summary>
    private bool controlBind;
    #endregion

    #region UI

    private GameplayUI gameplayUI;
    #endregion

    #region Game Data
    #endregion

    #region Scene
    #endregion

    #region Entity

    [Header("Entity")]
    [SerializeField]
    protected Entity _entity;
    #endregion

    #region Headbob

    [Header("Headbob")]
    [SerializeField]
    private Transform head;
    [SerializeField]
    private HeadBob headbob = new HeadBob();
    #endregion

    #region Animations

    [SerializeField]
    private EntityAnimator _animator;
    #endregion

    #region Respawn

    /// <summary>
    /// Captured in Start and restored by Respawn.
    /// </summary>
    private Vector3 spawnpoint;
    private Quaternion spawnrotation;
    private Quaternion spawnCameraRotation;
    #endregion

    #region Look

    [Header("Look")]

    [SerializeField]
    protected GameCamera _camera;
    [SerializeField]
    protected MouseLook _mouseLook;

    /// <summary>
    /// Cleared while auto-aim is steering, so mouse or stick input no longer turns the body; sway
    /// still follows input.
    /// </summary>
    protected bool _updateRotation = true;

    protected float _rightAxis;
    #endregion

    #region Targeting

    [Header("Targeting")]
    [SerializeField]
    private LayerMask _targetMask;

    /// <summary>
    /// Auto-aim range in world units; searching passes its square, 1000 giving 1,000,000, so
    /// distances can be compared without a square root.
    /// </summary>
    private float _targetDistance = 1000f;

    private Enemy _enemy;
    private Enemy[] _enemies;

    private AutoAimState _autoAimState;

    /// <summary>
    /// Disabled has no case in TargetUpdate, so auto-aim stays idle until the toggle is switched
    /// back on.
    /// </summary>
    public enum AutoAimState
    {
        Searching,
        Targeting,
        Reseting,
        Canceled,
        Disabled
    }
    #endregion

    #region Weapons
    [Header("Weapons")]
    [SerializeField]
    private Transform _weaponParent;
    [SerializeField]
    private WeaponScene _activeWeapon;
    [SerializeField]
    private List<WeaponScene> _equippedWeapons = new List<WeaponScene>();


    [SerializeField]
    [FormerlySerializedAs("headbob2")]
    private HeadBob _weaponBob = new HeadBob();
    [SerializeField]
    private Sway _sway = new Sway();
    #endregion

    #region MonoBehaviour

    void Awake()
    {
        Game.Add(this);
    }

    void OnDestroy()
    {
        Game.Remove(this);
    }

    void OnEnable()
    {
        EntityEnabled();
    }

    void OnDisable()
    {
        EntityDisabled();
        ControlsDisabled();
    }

    void Start()
    {
        ControlsStart();
        EntityStart();
        RotationStart();
        WeaponStart();
        RespawnStart();

        TargetStart();
    }

    void Update()
    {
        // Cursor lock is kept up to date even while paused; everything after the pause check
        // stops.
        _mouseLook.UpdateCursorLock();
        if (Game.pause) return;

        ControlsUpdate();
        RotationUpdate();
        TargetUpdate();
        // Standalone fires every frame the button is held; mobile firing comes from
        // fireButton.onPress, which ButtonUI raises each held frame.
        if (Controls.Standalone == _controls)
            WeaponAction(Input.GetButton("Fire1"));
        Movement();

        if (grounded == true)
            lastGroundedPosition = position;
    }
    #endregion

    public void Initialize()
    {
        entity.Initialize();

        gameplayUI.SetHealth(_entity.healthNormalized, _entity.health);

        // Grounded players keep their spot; an airborne one is put back at lastGroundedPosition.
        if (grounded)
            return;

        position = lastGroundedPosition;
    }

    #region Controls

    private void ControlsStart()
    {
        // Overwrites the serialized value, so the player always starts with mobile controls.
        _controls = Controls.Mobile;
    }

    private void ControlsUpdate()
    {
        // Runs from Update rather than OnEnable because gameplayUI is only fetched in Start; the
        // flag keeps it to one subscription.
        if (controlBind) return;

        gameplayUI.fireButton.onPress += FirePress;
        gameplayUI.autoAimToggle.onValueChanged.AddListener(AutoAimToggle);

        controlBind = true;
    }

    private void ControlsDisabled()
    {
        gameplayUI.fireButton.onPress -= FirePress;
        gameplayUI.autoAimToggle.onValueChanged.RemoveListener(AutoAimToggle);

        controlBind = false;
    }

    private void FirePress()
    {
        WeaponAction(true);
    }
    #endregion

    #region Entity

    public Entity entity { get { return _entity; } }

    private void EntityStart()
    {
        gameplayUI = Game.Get<GameplayUI>();
        gameplayUI.SetHealth(_entity.healthNormalized, _entity.health);
    }

    private void EntityEnabled()
    {
        _entity.onHit += OnHit;
        _entity.onKilled += OnKilled;
    }

    private void EntityDisabled()
    {
        _entity.onHit -= OnHit;
        _entity.onKilled -= OnKilled;
    }

    private void OnHit()
    {
        gameplayUI.SetHealth(_entity.healthNormalized, _entity.health);
    }

    /// <summary>
    /// Closes the main panel immediately, without the fade, and shows the death panel, whose
    /// Enabled pauses the game.
    /// </summary>
    private void OnKilled()
    {
        GameplayUI ui = Game.Get<GameplayUI>();
        ui.mainUI.CloseInternal();
        ui.deadUI.SetActive(true);
    }
    #endregion

    #region Movement

    private void Movement()
    {
        Vector3 translation = Vector3.zero;
        // Vector3.Normalize returns zero for a near-zero vector, so Speed is 0 when standing and 1
        // when moving at any pace.
        _animator.SetFloat("Speed", Vector3.Normalize(_characterController.velocity).magnitude);

        switch (_controls)
        {
            case Controls.Standalone:
                translation.x = Input.GetAxis("Horizontal");
                translation.z = Input.GetAxis("Vertical");
                break;
            case Controls.Mobile:
                translation.x = gameplayUI.leftAxis.x;
                translation.z = gameplayUI.leftAxis.z;
                break;
        }

        // Input is in local axes; converting to world space makes forward follow the body's
        // facing, e.g. input (0,0,1) while turned 90° about y becomes world (1,0,0).
        translation = transform.TransformDirection(translation);
        Move(translation.x, translation.z);


        headbob.Update(head, translation.x, translation.z);
        _weaponBob.Update(_weaponParent, translation.x, translation.z);
    }
    #endregion

    #region Respawn

    private void RespawnStart()
    {
        spawnpoint = position;
        spawnrotation = rotation;
        spawnCameraRotation = _camera.transform.rotation;
    }

    /// <summary>
    /// Resets position, facing, look and camera to the Start values, restores health and each
    /// equipped weapon, then refreshes the HUD.
    /// </summary>
    public void Respawn()
    {
        position = spawnpoint;
        rotation = spawnrotation;
        _mouseLook.Reset();

        _camera.transform.rotation = spawnCameraRotation;
        _entity.Initialize();

        for (int i = 0; i < _equippedWeapons.Count; i++)
            _equippedWeapons[i].Initialize();

        gameplayUI.SetHealth(_entity.healthNormalized, _entity.health);
        gameplayUI.SetAmmo(_activeWeapon.usages);
    }
    #endregion

    #region Rotation

    private void RotationStart()
    {
        _mouseLook.Init(transform, _camera.transform);
    }

    private void RotationUpdate()
    {
        // Holding Left Shift freezes both turning and weapon sway for the frame.
        if (Input.GetKey(KeyCode.LeftShift))
            return;


        float yRot = 0f;
        switch (_controls)
        {
            case Controls.Standalone:
                _rightAxis = Input.GetAxis("Mouse X");
                yRot = Input.GetAxis("Mouse Y");
                break;
            case Controls.Mobile:
                _rightAxis = gameplayUI.rightAxis.x;
                yRot = gameplayUI.rightAxis.y;
                break;
        }
        _sway.Update(_weaponParent, _rightAxis, yRot);
        if (false == _updateRotation) return;
        // Only the horizontal axis turns the body here; the vertical argument is always 0.
        _mouseLook.LookRotation(transform, _camera.transform, _rightAxis, 0);
    }

    private float rightAxisAbs { get { return Mathf.Abs(_rightAxis); } }
    #endregion

    #region Target

    private void TargetStart()
    {
        LevelScene level = Game.Get<LevelScene>();
        _enemies = level.enemies;
        _autoAimState = AutoAimState.Searching;
    }

    private void TargetUpdate()
    {
        switch (_autoAimState)
        {
            case AutoAimState.Searching:
                AutoAimSearching();
                break;
            case AutoAimState.Targeting:
                AutoAimTargeting();
                break;
            case AutoAimState.Reseting:
                AutoAimReseting();
                break;
            case AutoAimState.Canceled:
                AutoAimCanceled();
                break;
        }
    }

    private void AutoAimSearching()
    {
        // Takes the first enemy, in array order, that is active, within range, and the first
        // collider a camera ray toward it hits on _targetMask, ignoring triggers; a nearer
        // blocking collider rules it out.
        for (int i = 0; i < _enemies.Length; i++)
        {
            if (false == _enemies[i].activeInHierarchy)
                continue;

            if (SqrMagGreater(_enemies[i].position, _targetDistance * _targetDistance))
                continue;

            Ray ray = new Ray(_camera.position, (_enemies[i].position - _camera.position).normalized);
            RaycastHit hit;
            if (false == Physics.Raycast(ray, out hit, _targetDistance, _targetMask, QueryTriggerInteraction.Ignore))
                continue;

            if (_enemies[i] != hit.collider.GetComponent<Enemy>())
                continue;

            _enemy = _enemies[i];
            // Turning is handed to the auto-aim Slerp from here until a reset.
            _updateRotation = false;
            _autoAimState = AutoAimState.Targeting;
            break;
        }
    }

    private void AutoAimTargeting()
    {
        if (null == _enemy)
        {
            _autoAimState = AutoAimState.Reseting;
            return;
        }

        // The turn rate scales with look sensitivity. The target copies the enemy's x and z but
        // keeps the player's own height, so the turn stays horizontal.
        float time = _mouseLook.XSensitivity * 2f;
        Vector3 target = position;
        target.x = _enemy.position.x;
        target.z = _enemy.position.z;
        Slerp(target, time);

        if (false == _enemy.activeInHierarchy)
            _autoAimState = AutoAimState.Reseting;

        // Checked after the inactive check, so a strong turn input (|axis| above 0.9) cancels even
        // on the frame the enemy disappears.
        if (rightAxisAbs > 0.9f)
            _autoAimState = AutoAimState.Canceled;
    }

    private void AutoAimCanceled()
    {
        // Setting isOn to false also raises onValueChanged, so AutoAimToggle(false) may reset as
        // well before the state is set to Disabled.
        gameplayUI.autoAimToggle.isOn = false;
        AutoAimReset();
        _autoAimState = AutoAimState.Disabled;
    }

    private void AutoAimReseting()
    {
        AutoAimReset();
        // Goes straight back to searching, unlike a cancel, which turns auto-aim off.
        _autoAimState = AutoAimState.Searching;
    }

    private void AutoAimReset()
    {
        _mouseLook.Reset(transform, _camera.transform);
        _updateRotation = true;
        _enemy = null;
    }

    private void AutoAimToggle(bool isOn)
    {
        if (isOn)
            _autoAimState = AutoAimState.Searching;
        else
        {
            // Hands the look back, as a cancel does, when the toggle is switched off mid-aim.
            AutoAimReset();
            _autoAimState = AutoAimState.Disabled;
        }
    }
    #endregion

    #region Weapons

    public WeaponScene activeWeapon { get { return _activeWeapon; } }
    public List<WeaponScene> equippedWeapons { get { return _equippedWeapons; } }

    private void WeaponStart()
    {
        Weapon[] weapons = Game.Get<GameData>().weapons;
        WeaponScene weapon = null;
        for (int i = 0; i < weapons.Length; i++)
        {
            if (false == weapons[i].equipped)
                continue;

            // Every equipped weapon gets a hidden scene instance under _weaponParent; SetWeapon
            // later shows one.
            weapon = weapons[i].SpawnWeaponScene(_weaponParent);
            weapon.SetActive(false);
            _equippedWeapons.Add(weapon);
        }

        // Selects the first data entry; SetWeapon does nothing if that entry has no equipped scene
        // instance.
        SetWeapon(weapons[0]);
        gameplayUI.SetAmmo(_activeWeapon.usages);
    }

    private void WeaponAction(bool button)
    {
        if (button)
        {
            _activeWeapon.Action();
            gameplayUI.SetAmmo(_activeWeapon.usages);
        }
    }

    /// <summary>
    /// Linear search by weapon reference; null when that weapon was not equipped.
    /// </summary>
    public WeaponScene GetWeaponScene(Weapon weapon)
    {
        for (int i = 0; i < _equippedWeapons.Count; i++)
            if (_equippedWeapons[i].weapon == weapon)
                return _equippedWeapons[i];

        return null;
    }

    public void SetWeapon(Weapon weapon)
    {
        WeaponScene weaponScene = GetWeaponScene(weapon);

        if (null == weaponScene)
            return;

        // The previous weapon is hidden and unsubscribed first so only the active weapon's usage
        // changes reach the HUD.
        UnsetWeapon();

        _activeWeapon = weaponScene;
        _activeWeapon.onUsageChanged += OnWeaponUsageChanged;
        _activeWeapon.SetActive(true);
        // Called once directly to sync the ammo ad indicator with the new weapon's current count.
        OnWeaponUsageChanged(_activeWeapon.usages);
        gameplayUI.SetAmmo(_activeWeapon.usages);
    }

    private void UnsetWeapon()
    {
        if (null == _activeWeapon)
            return;

        _activeWeapon.onUsageChanged -= OnWeaponUsageChanged;
        _activeWeapon.SetActive(false);
    }

    private void OnWeaponUsageChanged(int usages)
    {
        // The ammo ad is offered only when the weapon has zero usages left.
        gameplayUI.SetActiveAmmoAd(usages == 0);
    }
    #endregion

}

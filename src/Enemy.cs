/*
 * Runs an enemy through a StateMachine of init, idle, movement, attack and dead states, whose
 * callbacks Start wires up. A hit sets _hit and blinks the renderers red. Idle turns to attack
 * when hit, or when the player is near and in sight; attack falls back to chasing with the
 * NavMeshAgent once sight is lost; movement returns to attack when the player is visible within
 * attack range. Idle, movement and attack each go to dead when the Entity reports death, which
 * hides the enemy, awards points and removes it from LevelScene. Respawn restores the spawn pose
 * and restarts at init.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

public class Enemy : EntityTransform
{
    /// <summary>
    /// Sub-phase of the attack state: Waiting aims without firing, and Firing calls the weapon
    /// every frame.
    /// </summary>
    public enum AttackStage
    {
        Waiting,
        Firing
    }
    #region Main
    /// <summary>
    /// _points is the amount added to the saved total and shown in the UI when this enemy dies.
    /// </summary>
    [Header("Main")]
    [SerializeField] private int _points = 5;
    protected Player player;
    protected GameplayUI gameplayUI;
    [SerializeField] protected int _angularSpeedMovement;
    [SerializeField] protected int _angularSpeedAttacking;
    #endregion
    #region Entity
    [SerializeField] protected Entity _entity;
    public Entity entity
    {
        get
        {
            return _entity;
        }
    }
    #endregion
    #region Animation
    [SerializeField] protected EntityAnimator _animator;
    #endregion
    #region Blink 
    [Header("Blink")]
    [SerializeField] protected Renderer[] _renderer;
    protected bool _blinking;
    protected Coroutine _blink;
    /// <summary>
    /// Number of red phases per blink. With 1 time and a 0.25 s wait, a hit shows red for 0.25 s.
    /// </summary>
    protected int _blinkTimes = 1;
    protected float _blinkWait = 0.25f;
    #endregion
    #region Respawn
    /// <summary>
    /// Recorded once in Start so that Respawn can put the enemy back where the scene placed it.
    /// </summary>
    private Vector3 spawnpoint;
    private Quaternion spawnrotation;
    #endregion
    #region Attack
    protected AttackStage attackStage;
    /// <summary>
    /// timer holds the seconds left in the current attack phase. It counts down to 0 and then
    /// reloads with the other phase's duration.
    /// </summary>
    [Header("Attack")]
    [SerializeField] protected float timer;
    [SerializeField] protected float _attackWaitTime;
    [SerializeField] protected float _attackFireTime;
    [SerializeField] protected float _attackDistance;
    [SerializeField] protected WeaponScene _weaponScene;
    #endregion
    #region Idle
    /// <summary>
    /// _hit is set by OnHit and cleared on enable and on respawn. It lets idle skip the distance
    /// and sight checks and attack straight away.
    /// </summary>
    [Header("Idle")]
    [SerializeField] protected bool _hit;
    #endregion
    #region Movement
    [Header("Movement")]
    [SerializeField] protected float _movementDistance;
    [SerializeField] protected NavMeshAgent _navigator;
    #endregion
    #region States
    protected StateMachine stateMachine = new StateMachine();
    protected State attackState = new State();
    protected State deadState = new State();
    protected State idleState = new State();
    private State initState = new State();
    protected State movementState = new State();
    #endregion
    #region Start/Enable/Disable
    /// <summary>
    /// Fetches the registered Player and GameplayUI, records the spawn pose and sets init as the
    /// current state, then wires each state's callbacks.
    /// </summary>
    private void Start()
    {
        player = Game.Get<Player>();
        gameplayUI = Game.Get<GameplayUI>();
        RespawnStart();
        stateMachine.SetState(initState);
        StartInit();
        StartIdle();
        StartMovement();
        StartAttack();
        StartDead();
    }
    /// <summary>
    /// These subscriptions are paired with OnDisable, so a disabled enemy stops reacting to hits
    /// and animation events. _hit is cleared so a re-enabled enemy starts unprovoked.
    /// </summary>
    private void OnEnable()
    {
        _entity.onHit += OnHit;
        _entity.onKilled += OnKilled;
        _animator.onAttackStarted += OnAttackStarted;
        _animator.onAttackEnded += OnAttackEnded;
        _hit = false;
    }
    private void OnDisable()
    {
        _entity.onHit -= OnHit;
        _entity.onKilled -= OnKilled;
        _animator.onAttackStarted -= OnAttackStarted;
        _animator.onAttackEnded -= OnAttackEnded;
    }
    #endregion
    #region Update
    private void Update()
    {
        stateMachine.Update();
    }
    #endregion
    #region Events
    private void OnHit()
    {
        _hit = true;
        Blink();
    }
    private void OnKilled()
    {

    }
    #endregion
    #region Conditions
    /// <summary>
    /// Shared by idle, movement and attack so that death is caught from any of them. It reads the
    /// dead flag rather than relying on onKilled.
    /// </summary>
    private void ConditionAny1()
    {
        if (!_entity.dead)
        {
            return;
        }
        stateMachine.SetState(deadState);
    }
    #endregion
    #region Blink    
    /// <summary>
    /// On a repeat hit, the running coroutine is stopped first, so the red phase runs in full from
    /// the latest hit and two coroutines never overlap.
    /// </summary>
    protected void Blink()
    {
        if (_blinking)
        {
            StopCoroutine(_blink);
        }
        _blink = StartCoroutine(IEBlink());
    }
    /// <summary>
    /// Turns every renderer red and waits _blinkWait once per repeat, then resets them all to
    /// white. _blinking tells Blink that a coroutine is live.
    /// </summary>
    protected IEnumerator IEBlink()
    {
        _blinking = true;
        for (int i = 0; i < _blinkTimes; i++)
        {
            for (int j = 0; j < _renderer.Length; j++)
            {
                _renderer[j].material.color = Color.red;
            }
            yield return new WaitForSeconds(_blinkWait);
        }
        for (int i = 0; i < _renderer.Length; i++)
        {
            _renderer[i].material.color = Color.white;
        }
        _blinking = false;
    }
    /// <summary>
    /// Called on init so that an enemy deactivated while red, which stops its coroutine, starts
    /// white again.
    /// </summary>
    private void InitializeBlink()
    {
        for (int j = 0; j < _renderer.Length; j++)
        {
            _renderer[j].material.color = Color.white;
        }
    }
    [ContextMenu("Find Renderers")]
    private void FindRenderers()
    {
        _renderer = GetComponentsInChildren<Renderer>();
    }
    #endregion
    #region Respawn    
    private void RespawnStart()
    {
        spawnpoint = position;
        spawnrotation = rotation;
    }
    /// <summary>
    /// Restores pose and health and reactivates the object, which runs OnEnable again. It then
    /// re-enters init, whose enter callback registers the enemy with LevelScene again.
    /// </summary>
    public void Respawn()
    {
        _hit = false;
        position = spawnpoint;
        rotation = spawnrotation;
        _entity.Initialize();
        SetActive(true);
        stateMachine.SetState(initState);
    }
    #endregion
    #region Attack    
    private void StartAttack()
    {
        attackState.OnEnter(EnterAttack);
        attackState.OnUpdate(UpdateAttack);
        attackState.Condition(ConditionAny1);
        attackState.Condition(ConditionAttack1);
    }
    /// <summary>
    /// Each attack begins with a full wait, so the enemy aims for _attackWaitTime seconds before
    /// the first shot.
    /// </summary>
    private void EnterAttack()
    {
        attackStage = AttackStage.Waiting;
        timer = _attackWaitTime;
    }
    /// <summary>
    /// Every frame plays the attack animation and turns toward the player. For example, a 1 s wait
    /// and 0.5 s fire time give repeating cycles of 1 s aiming followed by 0.5 s in which Action is
    /// called each frame. Clamping with Mathf.Max makes the timer land exactly on 0, so the
    /// equality checks trigger.
    /// </summary>
    private void UpdateAttack()
    {
        _animator.Play("Attack");
        Slerp(player.position, _angularSpeedAttacking);
        switch (attackStage)
        {
            case AttackStage.Waiting:
                timer = Mathf.Max(0f, timer - Time.deltaTime);
                if (timer == 0f)
                {
                    timer = _attackFireTime;
                    attackStage = AttackStage.Firing;
                }
                break;
            case AttackStage.Firing:
                _weaponScene.Action();
                timer = Mathf.Max(0f, timer - Time.deltaTime);
                if (timer == 0f)
                {
                    timer = _attackWaitTime;
                    attackStage = AttackStage.Waiting;
                }
                break;
        }
    }
    /// <summary>
    /// Only line of sight matters here, so a visible player out of range keeps the enemy attacking.
    /// </summary>
    private void ConditionAttack1()
    {
        bool visible = _entity.Visible<Player>(player.entity.sight.position);
        if (visible)
        {
            return;
        }
        stateMachine.SetState(movementState);
    }
    private void OnAttackStarted()
    {

    }
    private void OnAttackEnded()
    {

    }
    #endregion
    #region Dead
    private void StartDead()
    {
        deadState.OnEnter(EnterDead);
    }
    /// <summary>
    /// Deactivating the object stops Update and its coroutines. The shared blood system is then
    /// moved here and emits 50 particles, the points go to storage and the UI, and LevelScene drops
    /// the enemy.
    /// </summary>
    private void EnterDead()
    {
        gameObject.SetActive(false);
        ParticleSystem blood = Game.Get<FX>().blood;
        blood.transform.position = position;
        blood.Emit(50);
        Data.points += _points;
        gameplayUI.SetPoints(_points);
        LevelScene levelScene = Game.Get<LevelScene>();
        levelScene.RemoveEnemy(this);
    }
    #endregion
    #region Idle
    private void StartIdle()
    {
        idleState.OnUpdate(UpdateIdle);
        idleState.Condition(ConditionAny1);
        idleState.Condition(ConditionIdle1);
        idleState.Condition(ConditionIdle2);
    }
    private void UpdateIdle()
    {
        _animator.Play("Idle");
    }
    private void ConditionIdle1()
    {
        if (!_hit)
        {
            return;
        }
        stateMachine.SetState(attackState);
    }
    /// <summary>
    /// The raycast runs only once the player is within _movementDistance.
    /// </summary>
    private void ConditionIdle2()
    {
        bool lessDistance = SqrMagLess(player.position, _movementDistance);
        if (!lessDistance)
        {
            return;
        }
        bool visible = _entity.Visible<Player>(player.entity.sight.position);
        if (!visible)
        {
            return;
        }
        stateMachine.SetState(attackState);
    }
    #endregion
    #region Init
    private void StartInit()
    {
        initState.OnEnter(EnterInit);
        initState.OnUpdate(UpdateInit);
    }
    /// <summary>
    /// Registering on enter means each respawn re-adds the enemy to LevelScene after death removed
    /// it.
    /// </summary>
    private void EnterInit()
    {
        Game.Get<LevelScene>().AddEnemy(this);
        InitializeBlink();
    }
    /// <summary>
    /// Init lasts a single update and then hands over to idle.
    /// </summary>
    private void UpdateInit()
    {
        stateMachine.SetState(idleState);
    }
    #endregion
    #region Movement
    private void StartMovement()
    {
        movementState.OnEnter(EnterMovement);
        movementState.OnUpdate(UpdateMovement);
        movementState.OnExit(ExitMovement);
        movementState.Condition(ConditionAny1);
        movementState.Condition(MovementCondition1);
    }
    /// <summary>
    /// Rotation is left to Slerp in UpdateMovement instead of the agent. The agent is resumed here
    /// because ExitMovement stopped it.
    /// </summary>
    private void EnterMovement()
    {
        _navigator.updateRotation = false;
        _navigator.isStopped = false;
    }
    /// <summary>
    /// Re-targets the player each frame and turns toward the agent's next steering point. Move
    /// plays only while the agent has velocity.
    /// </summary>
    private void UpdateMovement()
    {
        _animator.Play(_navigator.velocity != Vector3.zero ? "Move" : "Idle");
        _navigator.SetDestination(player.position);
        Slerp(_navigator.steeringTarget, _angularSpeedMovement);
    }
    /// <summary>
    /// Zeroing the velocity halts the agent at once, so it does not slide while attacking.
    /// </summary>
    private void ExitMovement()
    {
        _navigator.isStopped = true;
        _navigator.velocity = Vector3.zero;
    }
    /// <summary>
    /// Both tests must pass, and the raycast runs even when the player is out of range.
    /// </summary>
    private void MovementCondition1()
    {
        bool lessDistance = SqrMagLess(player.position, _attackDistance);
        bool visible = _entity.Visible<Player>(player.entity.sight.position);
        if (!visible)
        {
            return;
        }
        if (!lessDistance)
        {
            return;
        }
        stateMachine.SetState(attackState);
    }
    #endregion
}

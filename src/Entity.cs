/*
 * Holds health and life state for a character. It raises onHit on every hit and onKilled once,
 * when health first reaches zero, and offers raycast line-of-sight checks from the sight
 * transform. Initialize, which also runs on every enable, restores full health and clears the dead
 * flag so onKilled can fire again.
 */
using UnityEngine;
public class Entity : MonoBehaviour
{
    #region Events
    public delegate void OnHit();
    public OnHit onHit;
    public delegate void OnKilled();
    public OnKilled onKilled;
    #endregion
    #region Entity
    [Header("Entity")]
    [SerializeField] protected bool _alive;
    public bool dead
    {
        get
        {
            return _dead;
        }
    }
    /// <summary>
    /// _dead stays true after death until Initialize runs, and it guards onKilled so that event
    /// fires once per life.
    /// </summary>
    [SerializeField] protected bool _dead;
    public float health
    {
        get
        {
            return _health;
        }
    }
    [SerializeField] protected float _health;
    public float healthNormalized
    {
        get
        {
            return _health / _maxHealth;
        }
    }
    [SerializeField] protected float _maxHealth;
    public float maxHealth
    {
        get
        {
            return _maxHealth;
        }
    }
    #endregion
    #region Sight
    [Header("Sight")]
    [SerializeField] protected float _sightDistance;
    [SerializeField] protected Transform _sight;
    public Transform sight
    {
        get
        {
            return _sight;
        }
    }
    [SerializeField] protected LayerMask _sightMask;
    #endregion Sight

    private void OnEnable()
    {
        Initialize();
    }
    public void Initialize()
    {
        _health = _maxHealth;
        _alive = true;
        _dead = false;
    }
    /// <summary>
    /// Clamps health at 0 and fires onHit even on the lethal hit, then fires onKilled only on the
    /// hit that first ends the life. For example, 30 health hit for 50 gives 0 health, onHit, then
    /// onKilled; a further hit fires onHit alone.
    /// </summary>
    public void Hit(float damage)
    {
        _health = Mathf.Max(0, _health - damage);
        _alive = _health > 0;
        onHit?.Invoke();
        if (_alive)
        {
            return;
        }
        if (_dead)
        {
            return;
        }
        onKilled?.Invoke();
        _dead = true;
    }
    /// <summary>
    /// Sets health to zero without raising onHit. onKilled fires only if the entity was not already
    /// dead.
    /// </summary>
    public void Kill()
    {
        _health = 0;
        _alive = false;
        if (_dead)
        {
            return;
        }
        onKilled?.Invoke();
        _dead = true;
    }
    /// <summary>
    /// Ignored once dead, and capped at max; for example, 90 of 100 plus 25 gives 100.
    /// </summary>
    public void AddHealth(float amount)
    {
        if (dead)
        {
            return;
        }
        _health = Mathf.Min(_health + amount, _maxHealth);
    }
    public bool Visible(Vector3 target, out RaycastHit hit)
    {
        Vector3 direction = (target - _sight.position).normalized;
        Ray ray = new Ray(_sight.position, direction);
        return Physics.Raycast(ray, out hit, _sightDistance, _sightMask, QueryTriggerInteraction.Ignore);
    }
    /// <summary>
    /// True only when the nearest non-trigger collider on _sightMask within _sightDistance along
    /// the ray carries a T. Any masked collider in between blocks sight, and a target farther than
    /// the distance is never seen.
    /// </summary>
    public bool Visible<T>(Vector3 target) where T : Component
    {
        Vector3 direction = (target - _sight.position).normalized;
        Ray ray = new Ray(_sight.position, direction);
        if (Physics.Raycast(ray, out RaycastHit hit, _sightDistance, _sightMask, QueryTriggerInteraction.Ignore))
        {
            return hit.collider.GetComponent<T>();
        }
        return false;
    }
}

/*
 * Runs one held weapon: it tracks remaining usages, enforces a cooldown and performs attacks.
 * Action checks usages and cooldown, dispatches by weapon type to the melee or raycast routine,
 * then restarts the cooldown and plays animation and sound. Trigger contacts deal melee damage
 * separately, and onUsageChanged reports the count to listeners.
 */
using UnityEngine;

public class WeaponScene : EntityTransform
{
    public delegate void OnUsageChanged(int usages);
    public OnUsageChanged onUsageChanged;

    /// <summary>
    /// Remaining uses; Initialize fills it to maxUses and AddUsages never raises it above that.
    /// </summary>
    private int _usages;

    private float _cooldown;

    [SerializeField]
    protected bool _FXs;
    [SerializeField]
    protected Weapon _weapon;
    [SerializeField]
    protected Transform _muzzle;
    [SerializeField]
    protected Animator _animator;

    public int usages { get { return _usages; } }

    public Weapon weapon { get { return _weapon; } }

    private void Awake()
    {
        Initialize();
    }

    private void Update()
    {
        // Max clamps at zero so this check eventually holds: 0.05 left with deltaTime 0.1 becomes
        // 0.
        if (_cooldown == 0f) return;

        _cooldown = Mathf.Max(0f, _cooldown - Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Contact damage applies to melee weapons only, at full attack, without checking usages or
        // cooldown.
        if (_weapon.type != WeaponType.Melee) return;

        Entity hit = other.GetComponent<Entity>();
        if (hit) hit.Hit(_weapon.attack);
    }

    public void Initialize()
    {
        _usages = _weapon.maxUses;
        _cooldown = 0f;
    }

    public void AddUsages(int amount)
    {
        // With maxUses 10, eight usages plus five gives 10.
        _usages = Mathf.Min(_usages + amount, _weapon.maxUses);

        if (onUsageChanged != null) onUsageChanged(_usages);
    }

    public void Action()
    {
        // The listener fires before the checks too, so it also hears about attempts with no uses
        // left or during cooldown.
        if (onUsageChanged != null) onUsageChanged(_usages);
        if (_usages == 0) return;
        if (_cooldown > 0f) return;

        switch (_weapon.type)
        {
            case WeaponType.Melee: MeleeAction(); break;
            case WeaponType.Handgun: FirearmAction(); break;
            case WeaponType.Assault: FirearmAction(); break;
        }
        // Told again after the use, so the listener ends on the count that is left.
        if (onUsageChanged != null) onUsageChanged(_usages);

        _cooldown = _weapon.attackRate;
        _animator.SetTrigger("Action");

        if (null == _weapon.clip) return;

        AudioSystem.PlaySFXOneShot(_muzzle.position, _weapon.clip);
    }

    private void MeleeAction()
    {
        // Each of maxHits passes spends one usage down to zero: maxHits 3 with 2 usages leaves 0.
        for (int i = 0; i < _weapon.maxHits; i++)
        {
            _usages = _usages > 0 ? Mathf.Max(0, _usages - 1) : _usages;
        }
    }

    private void FirearmAction()
    {
        Ray ray = new Ray(_muzzle.position, _muzzle.forward);
        // Ray is a struct, so each pass perturbs its own copy of the muzzle ray, while the whole
        // shot costs one usage.
        for (int i = 0; i < _weapon.maxHits; i++)
        {
            Raycast(ray);
        }

        _usages = _usages > 0 ? Mathf.Max(0, _usages - 1) : _usages;
    }

    // We apply spread in a simple way......
    private void Raycast(Ray ray)
    {
        // ... but this is how I do it :D
        Vector3 spreadVector = Random.insideUnitSphere;

        // Each axis scales a random unit-sphere point by a random factor within that spread
        // component; a zero component removes deviation there.
        spreadVector.x *= Random.Range(-_weapon.spread.x, _weapon.spread.x);
        spreadVector.y *= Random.Range(-_weapon.spread.y, _weapon.spread.y);
        spreadVector.z *= Random.Range(-_weapon.spread.z, _weapon.spread.z);

        ray.direction += spreadVector;

        Debug.DrawRay(ray.origin, ray.direction * _weapon.distance, Color.red, 1f);

        RaycastHit hit;
        // Trigger colliders are ignored; only colliders on the weapon's mask within distance
        // count.
        if (Physics.Raycast(ray, out hit, _weapon.distance, _weapon.mask, QueryTriggerInteraction.Ignore))
        {
            Entity entity = hit.collider.GetComponent<Entity>();
            if (entity) entity.Hit(_weapon.attack);
        }

        // hit is passed even on a miss; RaycastFX tells the cases apart by its collider.
        if (_FXs) RaycastFX(ray, hit);
    }


    private void RaycastFX(Ray ray, RaycastHit hit)
    {
        FX fx = Game.Get<FX>();

        BulletTrail trail = fx.GetBulletTrail();
        ParticleSystem muzzleFlash = fx.handgunMuzzle1;
        muzzleFlash.transform.position = _muzzle.position;
        muzzleFlash.transform.rotation = _muzzle.rotation;
        muzzleFlash.Emit(20);

        if (hit.collider)
        {
            trail.Set(ray.origin, hit.point);


            ParticleSystem bhole = fx.handgunHit1;
            bhole.transform.position = hit.point;
            bhole.transform.rotation = Quaternion.LookRotation(hit.normal);
            bhole.Emit(20);
        }
        else
        {
            trail.Set(ray.origin, ray.origin + ray.direction * _weapon.distance);
        }
    }
}

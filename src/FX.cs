/*
 * Pools line-renderer bullet trails and exposes shared particle systems. FX creates ten trails
 * under _bulletTrailParent on Awake and hands out the first inactive one, instantiating another
 * when all are active. Set places a trail and activates it; the trail then fades its alpha each
 * frame and deactivates itself once both ends are transparent, which returns it to the pool. FX
 * registers in Game so that callers such as Enemy can reach the blood and handgun effects.
 */
using UnityEngine;
public class BulletTrail : MonoBehaviour
{
    private Color startColor;
    private Color endColor;
    [SerializeField] private float _speed;
    [SerializeField] private LineRenderer _lineRenderer;
    /// <summary>
    /// Captures the prefab's colours once, so each reuse can restore them in OnEnable after the
    /// previous fade.
    /// </summary>
    private void Awake()
    {
        startColor = _lineRenderer.startColor;
        endColor = _lineRenderer.endColor;
    }
    private void OnEnable()
    {
        _lineRenderer.startColor = startColor;
        _lineRenderer.endColor = endColor;
    }
    private void Update()
    {
        _lineRenderer.MoveAlpha(0f, Time.deltaTime * _speed);
        bool startIsZero = _lineRenderer.startColor.a == 0f;
        bool endIsZero = _lineRenderer.endColor.a == 0f;
        // The trail stays active until both ends reach zero alpha.
        if (!startIsZero || !endIsZero)
        {
            return;
        }
        gameObject.SetActive(false);
    }
    public void Set(Vector3 start, Vector3 end)
    {
        _lineRenderer.SetPositions(new Vector3[] { start, end });
        gameObject.SetActive(true);
    }
}
public class FX : MonoBehaviour
{
    #region Weapons
    [Header("Weapons")]
    [SerializeField] protected Transform _bulletTrailParent;
    [SerializeField] protected BulletTrail _bulletTrail;
    #endregion
    #region Handguns
    [Header("Handguns")]
    [SerializeField] protected ParticleSystem _handgunMuzzle1;
    public ParticleSystem handgunMuzzle1
    {
        get
        {
            return _handgunMuzzle1;
        }
    }
    [SerializeField] protected ParticleSystem _handgunHit1;
    public ParticleSystem handgunHit1
    {
        get
        {
            return _handgunHit1;
        }
    }
    #endregion
    #region Other
    [Header("Other")]
    [SerializeField] protected ParticleSystem _blood;
    public ParticleSystem blood
    {
        get
        {
            return _blood;
        }
    }
    #endregion
    private int bulletTrailStart = 10;
    private void Awake()
    {
        SetBulletTrail();
        Game.Add(this);
    }
    private void OnDestroy()
    {
        Game.Remove(this);
    }
    private void SetBulletTrail()
    {
        for (int i = 0; i < bulletTrailStart; i++)
        {
            Instantiate(_bulletTrail, _bulletTrailParent);
        }
    }
    /// <summary>
    /// Active children count as in use, and inactive ones are handed out first. The trail is not
    /// activated here; Set does that.
    /// </summary>
    public BulletTrail GetBulletTrail()
    {
        for (int i = 0; i < _bulletTrailParent.childCount; i++)
        {
            if (_bulletTrailParent.GetChild(i).gameObject.activeInHierarchy)
            {
                continue;
            }
            return _bulletTrailParent.GetChild(i).GetComponent<BulletTrail>();
        }
        return Instantiate(_bulletTrail, _bulletTrailParent);
    }
}

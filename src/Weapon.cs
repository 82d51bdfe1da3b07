/*
 * Defines a weapon as an editor-created asset, holding its damage, cool down, range, ammo, spread,
 * sound, layer mask, type, class and price behind read-only properties. While enabled, the asset
 * passes itself to Game.Add, and it passes itself to Game.Remove when disabled. Unlock and equip
 * flags are not kept on the asset but read and written through Data under the asset's name. Two
 * helpers instantiate the weapon's scene object or its empty object under a given parent.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NewWeapon", menuName = "Tools/Weapon")]
public class Weapon : ScriptableObject
{
    [Header("Properties")]
    
    //damage
    [SerializeField, Tooltip("Damage")] protected float _attack;
    
    //cool down
    [SerializeField, Tooltip("Cool Down Between Usages/Shots")] protected float _attackRate;
    
    [SerializeField] protected float _distance;
    
    //ammo
    [SerializeField, Tooltip("How many times can we use it before it breaks/Max Ammo")] protected int _maxUses;
    
    //bullets
    [SerializeField, Tooltip("How many times can hit somethings at once/How many bullets can it shoot at once")] protected int _maxHits;
    //shotgun
    [SerializeField, Tooltip("How much the hits spread/Shotgun spread")] protected Vector3 _spread;
    
    //sound
    [SerializeField] protected AudioClip _clip;
    
    [SerializeField, Tooltip("The weapon in scene")] protected WeaponScene _weaponScene;
    
    [SerializeField] protected LayerMask _mask;
    [SerializeField] protected WeaponType _type;
    [SerializeField] protected WeaponClass _class;

    //retail
    [Header("Retail")]
    [SerializeField] protected int _price;
    [SerializeField] protected GameObject _emptyObject;

    public float attack => _attack;
    public float attackRate => _attackRate;
    public float distance => _distance;
    public int maxUses => _maxUses;

    public int maxHits => _maxHits;
    public Vector3 spread => _spread;
    public WeaponScene weaponScene => _weaponScene;

    public LayerMask mask => _mask;
    public WeaponType type => _type;

    public WeaponClass weaponClass => _class;
    public AudioClip clip => _clip;
    public int price => _price;

    /// <summary>
    /// locked and equipped share one Data entry, so locked is always the inverse: setting locked to
    /// true stores false, and the weapon then reads as not equipped.
    /// </summary>
    public bool locked {
        get { return !Data.GetWeapon(name); }
        set { Data.SetWeapon(name, !value); }
    }

    public bool equipped {
        get { return Data.GetWeapon(name); }
        set { Data.SetWeapon(name, value); }
    }

    private void OnEnable() 
    {
        Game.Add(this);
    }

    private void OnDisable() 
    {
        Game.Remove(this);
    }

    public WeaponScene SpawnWeaponScene(Transform parent) 
    {
        return Instantiate(_weaponScene, parent);
    }

    /// <summary>
    /// Instantiates the retail empty object under parent and returns the new copy.
    /// </summary>
    public GameObject SpawnEmptyObject(Transform parent) 
    {
        return Instantiate(_emptyObject, parent);
    }
}

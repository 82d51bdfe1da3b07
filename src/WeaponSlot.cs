/*
 * Shop slot for one weapon, which must be assigned before Set. Set shows the name and spawns one
 * display model that LateUpdate keeps on the icon. It points the button at Buy with a "$price"
 * label while the weapon is locked. Once unlocked, the button points at Equip and is shown only if
 * the weapon is not yet equipped. Buy and Equip change the weapon's state and call Set again.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeaponSlot : MonoBehaviour
{
    public Weapon weapon;
    
    [SerializeField] GameObject _weaponGameObject;
    [SerializeField] Text _title;
    [SerializeField] Transform _icon;
    [SerializeField] ButtonUI _button;
    
    #region MonoBehaviour
    private void LateUpdate()
    {
        if (null == _weaponGameObject) { return; }

        _weaponGameObject.transform.position = _icon.position;
    }
    #endregion

    public void Set()
    {
        _title.text = weapon.name;
        // Spawned once, since Set reruns after each purchase or equip.
        if (null == _weaponGameObject)
        {
            _weaponGameObject = weapon.SpawnEmptyObject(null);
            _weaponGameObject.transform.localScale = new Vector3(4f, 4f, 4f);
            _weaponGameObject.transform.eulerAngles = new Vector3(20f, 120f, -20f);
        }

        if (weapon.locked)
        {
            _button.onClick = Buy;
            _button.GetComponentInChildren<Text>().text = string.Format("${0}", weapon.price);
        }
        else
        {
            _button.GetComponentInChildren<Text>().text = "Equip";
            _button.SetActive(!weapon.equipped);
            _button.onClick = Equip;
        }
    }

    private void Buy()
    {
        // With 200 points, a price of 250 returns here; exactly 250 is enough.
        if (Data.points - weapon.price < 0) { return; }

        Data.points = Data.points - weapon.price;
        weapon.locked = false;
        weapon.equipped = true;

        WeaponsUI weaponsUI = Game.Get<WeaponsUI>();
        weaponsUI.UpdatePoints();

        Set();
    }

    private void Equip()
    {
        weapon.equipped = true;

        Set();
    }
}

/*
 * One weapon toggle in the gameplay HUD. Set spawns a scaled, tilted display model of the weapon,
 * and LateUpdate keeps it at the slot's position shifted 0.5 units along -z. Any change of the
 * toggle asks the Player to switch to that weapon. Passing null makes the toggle non-interactable
 * and spawns nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayWeaponSlotUI : MonoBehaviour
{
    [SerializeField] Toggle _toggle;
    [SerializeField] Vector3 _weaponScale = new Vector3(1.5f, 1.5f, 1.5f);

    private Weapon weapon;
    private GameObject weaponObject;
    private Vector3 weaponRotation = new Vector3(20, 120f, -20);
    private Vector3 offset = new Vector3(0, 0, -0.5f);

    private void OnEnable()
    {
        _toggle.onValueChanged.AddListener(OnValueChanged);
        // The model is a separate object, so it is shown and hidden by hand along with the slot.
        if (weaponObject) { weaponObject.SetActive(true); }
    }

    private void OnDisable()
    {
        _toggle.onValueChanged.RemoveListener(OnValueChanged);
        if (weaponObject) { weaponObject.SetActive(false); }
    }

    private void LateUpdate()
    {
        if (null == weaponObject) { return; }

        weaponObject.transform.position = transform.position + offset;
    }

    public void Set(Weapon weapon)
    {
        if (null == weapon) { _toggle.interactable = false;  return; }

        this.weapon = weapon;

        weaponObject = weapon.SpawnEmptyObject(null);
        weaponObject.transform.localScale = _weaponScale;
        weaponObject.transform.eulerAngles = weaponRotation;
    }
    
    private void OnValueChanged(bool isOn)
    {
        Player player = Game.Get<Player>();
        player.SetWeapon(weapon);
    }
}

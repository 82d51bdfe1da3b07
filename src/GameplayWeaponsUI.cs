using UnityEngine;
using UnityEngine.UI;

public class GameplayWeaponsUI : MonoBehaviour
{
    [SerializeField] GameplayWeaponSlotUI[] _slots;

    private void Start()
    {
        // Slots are filled in the order of GameData.weapons, one for each equipped weapon.
        Weapon[] weapons = Game.Get<GameData>().weapons;
        int slot = 0;
        for (int i = 0; i < weapons.Length; i++)
        {
            if (!weapons[i].equipped)
                continue;
            // _slots must hold at least as many entries as there are equipped weapons.
            _slots[slot++].Set(weapons[i]);
        }
        // Slots left over get no weapon, which disables them.
        while (slot < _slots.Length)
            _slots[slot++].Set(null);
    }
}

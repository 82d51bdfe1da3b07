using UnityEngine;
using UnityEngine.UI;

public class GameplayWeaponsUI : MonoBehaviour
{
    [SerializeField] GameplayWeaponSlotUI[] _slots;

    private void Start()
    {
        // Slots are filled in the order of GameData.weapons; the first unequipped weapon stops the
        // loop, so later equipped weapons get no slot.
        Weapon[] weapons = Game.Get<GameData>().weapons;
        for (int i = 0; i < weapons.Length; i++)
        {
            if (!weapons[i].equipped)
                return;
            // _slots must hold at least as many entries as there are leading equipped weapons.
            _slots[i].Set(weapons[i]);
        }
    }
}

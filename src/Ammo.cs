/*
 * When a Player enters the trigger, adds _amount usages to every equipped weapon, updates the HUD
 * ammo, hides the pickup and registers it with LevelScene for restart.
 */
using UnityEngine;

public class Ammo : Item
{
    [SerializeField]
    private int _amount;
	
	private void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (null == player) return;
		GameplayUI gameplayUI = Game.Get<GameplayUI>();
		WeaponScene[] weapons = player.equippedWeapons.ToArray();
		
		for (int i = 0; i < weapons.Length; i++)
		{
			weapons[i].AddUsages(_amount);
		}
		
		gameplayUI.SetAmmo(player.activeWeapon.usages, _amount);
		SetActive(false);
		
		LevelScene levelScene = Game.Get<LevelScene>();
		levelScene.AddItem(this);
	}
}

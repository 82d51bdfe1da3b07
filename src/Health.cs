/*
 * When a Player enters the trigger, heals its entity, shows the new health on the HUD, hides the
 * pickup and registers it with LevelScene for restart.
 */
using UnityEngine;

public class Health : Item
{
    [SerializeField]
    private int _amount;

	private void OnTriggerEnter(Collider other)
	{
		Player player = other.GetComponent<Player>();
		if (null == player) return;
		GameplayUI gameplayUI = Game.Get<GameplayUI>();
		Entity entity = player.entity;
		
		entity.AddHealth(_amount);
		gameplayUI.SetHealth(entity.healthNormalized, entity.health, _amount);
		SetActive(false);
		
		LevelScene levelScene = Game.Get<LevelScene>();
		levelScene.AddItem(this);
	}
}

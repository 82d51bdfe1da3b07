/*
 * Per-level controller registered with Game: collects the enemies under _enemyParent, tracks
 * picked-up items and alive enemies, and keeps the HUD enemy count current. Removing the last
 * alive enemy shows the completed screen. LevelRestart respawns the player, every picked-up item
 * and every enemy; NextLevel loads the level after the current scene through LoadingUI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class LevelScene : MonoBehaviour
{
	private delegate void Restart();
	private Restart restart;
	private GameplayUI gameplayUI;

	[Header("Enemies")]
    [SerializeField]
    private Transform _enemyParent;
    [SerializeField, Tooltip("All enemies, in enemyParent, set automatically")]
    private Enemy[] _enemies;
    [SerializeField, Tooltip("List of items that have been picked up")]
    private List<Item> _items = new List<Item>();
    [SerializeField, Tooltip("Active/alive enemies, set automatically")]
    private List<Enemy> _activeEnemies = new List<Enemy>();
	
	public string levelName
	{
		get { return SceneManager.GetActiveScene().name; }
	}
	
	public Enemy[] enemies
	{
		get { return _enemies; }
	}

	private void Awake()
	{
		// Gathered once in Awake, so enemies.Length is the fixed total shown beside the alive
		// count.
		_enemies = _enemyParent.GetComponentsInChildren<Enemy>();
		Game.Add(this);
	}
	
	private void OnDestroy()
	{
		Game.Remove(this);
	}

    private void Start()
	{
		// Fetched in Start, so AddEnemy and RemoveEnemy need Start to have run first.
		gameplayUI = Game.Get<GameplayUI>();
		gameplayUI.SetLevel(levelName);
	}

	public void AddItem(Item value)
	{
		// Keeps each item once, since the same pickup can be collected again after every restart.
		if (_items.Contains(value))
		{
			return;
		} 
		
		_items.Add(value);
	}

	public void AddEnemy(Enemy value)
	{
		_activeEnemies.Add(value);
		gameplayUI.SetEnemies(_activeEnemies.Count, _enemies.Length);
	}

	public void RemoveEnemy(Enemy value)
	{
		_activeEnemies.Remove(value);
		gameplayUI.SetEnemies(_activeEnemies.Count, _enemies.Length, 1);

		// Completion fires whenever a removal leaves the alive list empty.
		if (_activeEnemies.Count > 0)
		{
			return;
		}

		LevelCompleted();
	}
	
	public void Continue()
	{
		Player player = Game.Get<Player>();
		player.Initialize();
	} 

	public void LevelRestart()
	{
		_activeEnemies.Clear();
		Player player = Game.Get<Player>();
		player.Respawn();

		for (int i = 0; i < _items.Count; i++)
		{
			_items[i].Respawn();
		}
		
		for (int i = 0; i < _enemies.Length; i++)
		{
			_enemies[i].Respawn();
		}
	}

	private void LevelCompleted()
	{
		gameplayUI.mainUI.CloseInternal();
		gameplayUI.completedUI.SetActive(true);
	}
	
	public void NextLevel()
	{
		GameData gameData = Game.Get<GameData>();
		int index = gameData.GetNextLevel(levelName);
		LoadingUI loadingUI = Game.Get<LoadingUI>();
		loadingUI.Load(gameData.levels[index].name);
	}
}

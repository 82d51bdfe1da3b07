/*
 * Initializes Data from the GameData asset and registers in Awake, plays the active level's music
 * in Start, and frees the cursor on every pause change.
 */
using UnityEngine;

public class GameScene : MonoBehaviour
{
    [SerializeField]
    private GameData _gameData;

    private void Awake()
	{
		Data.Initialize(_gameData);
		Game.Add(this);
	}
	
	private void OnDestroy()
	{
		Game.Remove(this);
	}

    private void Start()
	{
		AudioSystem.PlayMusic(_gameData.activeLevel.music);
    }
	
	private void OnApplicationPause(bool pause)
	{
		Cursor.lockState = CursorLockMode.None;
		Cursor.visible = true;
	}
}

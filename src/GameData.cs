/*
 * Holds the inspector lists of menu scenes, level scenes and weapons, and registers itself with
 * Game while enabled so other code fetches it through Game.Get. Lookups match by name with linear
 * scans, menus before levels. Initialize writes starting flags to Data: every level and weapon
 * false, then the first of each true.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName ="GameData", menuName ="Tools/Game Data")]
public class GameData : ScriptableObject
{
    [SerializeField]
    private Level[] _menus;
    [SerializeField]
    private Level[] _levels;
    [SerializeField]
    private Weapon[] _weapons;
	
    public int menusLength
    {
		get { return _menus.Length; }
	}

    public int levelsLength
    {
		get { return _levels.Length; }
	}

    public int weaponsLength
    {
		get { return _weapons.Length; }
	}

    public Level[] menus
    {
		get { return _menus; }
	}
	
    public Level[] levels
    {
		get { return _levels; }
	}
	
    public Weapon[] weapons
    {
		get { return _weapons; }
	}

	private void OnEnable()
	{
		Game.Add(this);
	}

	private void OnDisable()
	{
		Game.Remove(this);
	}

	public void Set()
	{
		for (int i = 0; i < _menus.Length; i++)
		{
			_menus[i].Set(i);
		}
		
		for (int i = 0; i < _levels.Length; i++)
		{
			_levels[i].Set(i);
		}
	}

	public void Initialize()
	{
		InitializeLevels();
		InitializeWeapons();
	}

	private void InitializeLevels()
	{
		int count = _levels.Length;
		
		for (int i = 0; i < count; i++)
		{
			Data.SetLevel(i, false);
		}
		
		// Runs after the loop, so index 0 ends true although the loop set it false; with no
		// levels, index 0 is still written.
		Data.SetLevel(0, true);
	}
	
	private void InitializeWeapons()
	{
		int count = _weapons.Length;
		
		for (int i = 0; i < count; i++)
		{
			Data.SetWeapon(_weapons[i].name, false);
		}
		
		// Needs at least one weapon, since index 0 is read without a check; that weapon ends true
		// after the loop cleared every name.
		Data.SetWeapon(_weapons[0].name, true);
	}

	public Level Get(string name)
	{
		// Menus are searched first, so a name present in both arrays returns the menu entry.
		Level level = GetMenu(name);
		
		if (null != level)
		{
			return level;
		}

		return GetLevel(name);
	}

	public Level GetMenu(string menuName)
	{
		int count = _menus.Length;
		
		for (int i = 0; i < count; i++)
		{
			if (_menus[i].name == menuName)
			{
				return _menus[i];
			}
		}
		
		return null;
	}

	public Level GetLevel(string levelName)
	{
		int count = _levels.Length;
		
		for (int i = 0; i < count; i++)
		{
			if (_levels[i].name == levelName)
			{
				return _levels[i];
			}
		}
		
		return null;
	}

	public int GetNextLevel(string currentLevelName)
	{
		int current = -1;
		int count = _levels.Length;
		
		for (int i = 0; i < count; i++)
		{
			if (_levels[i].name == currentLevelName)
			{
				current = i + 1;
				break;
			}
		}

		// With three levels, a match at index 1 gives 2, a match at index 2 gives 3, which becomes
		// -1; no match leaves -1.
		if (current > (_levels.Length - 1))
		{
			current = -1;
		}
		
		return current;
	}

	public Level activeLevel
	{
		get
		{
			string name = SceneManager.GetActiveScene().name;
			
			for (int i = 0; i < _menus.Length; i++)
			{
				if (_menus[i].name == name)
				{
					return _menus[i];
				}
			}
			
			for (int i = 0; i < _levels.Length; i++)
			{
				if (_levels[i].name == name)
				{
					return _levels[i];
				}
			}
			
			return null;
		}
	}
}

/*
 * Persists settings and progress in PlayerPrefs behind typed static properties. Key holds the
 * fixed key names, and per-level and per-weapon flags are built from a prefix plus an index or
 * name. Initialize seeds the defaults once and then sets the stored initialized flag, so later
 * runs keep the saved values.
 */
using UnityEngine;

public static class Data
{
    public static int language
    {
        get
        {
            return GetInt(Key.language);
        }
        set
        {
            SetInt(Key.language, value);
        }
    }
    public static int points
    {
        get
        {
            return GetInt(Key.points);
        }
        set
        {
            SetInt(Key.points, value);
        }
    }
    public static float music
    {
        get
        {
            return GetFloat(Key.music);
        }
        set
        {
            SetFloat(Key.music, value);
        }
    }
    public static float sfx
    {
        get
        {
            return GetFloat(Key.sfx);
        }
        set
        {
            SetFloat(Key.sfx, value);
        }
    }
    public static bool initialized
    {
        get
        {
            return GetBool(Key.initialized);
        }
        set
        {
            SetBool(Key.initialized, value);
        }
    }
    /// <summary>
    /// Runs only while the stored flag is false. It sets full music and sfx volume and zero points,
    /// calls gameData.Initialize, and sets initialized last, so a run that stops before that line
    /// seeds everything again next time.
    /// </summary>
    public static void Initialize(GameData gameData)
    {
        if (initialized)
        {
            return;
        }
        music = 1f;
        sfx = 1f;
        points = 0;
        gameData.Initialize();
        initialized = true;
    }
    /// <summary>
    /// PlayerPrefs returns 0 for a missing key, so music, sfx, points and language read 0 until
    /// something stores them.
    /// </summary>
    public static float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key);
    }
    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    public static int GetInt(string key)
    {
        return PlayerPrefs.GetInt(key);
    }
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }
    public static bool GetBool(string key)
    {
        return PlayerPrefsX.GetBool(key);
    }
    public static void SetBool(string key, bool value)
    {
        PlayerPrefsX.SetBool(key, value);
    }
    /// <summary>
    /// The key is Level plus the number; for example, GetLevel(3) reads the flag stored under
    /// Level3.
    /// </summary>
    public static bool GetLevel(int i)
    {
        return GetBool(string.Format("Level{0}", i));
    }
    public static void SetLevel(int i, bool value)
    {
        SetBool(string.Format("Level{0}", i), value);
    }
    /// <summary>
    /// The key is Weapon plus the name exactly as given, so the same spelling must be used when
    /// setting and getting a weapon.
    /// </summary>
    public static bool GetWeapon(string name)
    {
        return GetBool(string.Format("Weapon{0}", name));
    }
    public static void SetWeapon(string name, bool value)
    {
        SetBool(string.Format("Weapon{0}", name), value);
    }
}
public static class Key
{
    public static string language = "Language";
    public static string points = "Points";
    public static string music = "Music";
    public static string sfx = "SFX";
    public static string initialized = "initialized";
}

/*
 * Global registry and pause switch shared across scenes. The components shown add themselves in
 * Awake and remove themselves in OnDestroy, and other code looks them up by type. Pausing works
 * through Time.timeScale and notifies onPaused listeners.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Game
{
    public delegate void OnPaused(bool value);
    public static OnPaused onPaused;
    #region Pause
    public static bool pause
    {
        get
        {
            return Time.timeScale == 0f;
        }
        // Setting false always sets the scale back to 1, replacing any other scale. Listeners
        // receive the resulting paused state.
        set
        {
            Time.timeScale = value ? 0 : 1;
            onPaused?.Invoke(Time.timeScale == 0f);
        }
    }
    #endregion
    #region Objects
    private static List<Object> _objects = new List<Object>();
    public static List<Object> Objects
    {
        get
        {
            return _objects;
        }
    }
    public static void Add(Object value)
    {
        _objects.Add(value);
    }
    public static void Remove(Object value)
    {
        _objects.Remove(value);
    }
    /// <summary>
    /// Returns the first registered object of type T in registration order, or null when none is
    /// registered.
    /// </summary>
    public static T Get<T>() where T : Object
    {
        T component = null;
        for (int i = 0; i < _objects.Count; i++)
        {
            component = _objects[i] as T;
            if (component is T)
            {
                return component;
            }
        }
        return null;
    }
    public static T[] GetAll<T>() where T : Object
    {
        List<T> results = new List<T>();
        T component = null;
        for (int i = 0; i < _objects.Count; i++)
        {
            component = _objects[i] as T;
            // Unity's bool conversion also skips entries whose object has been destroyed.
            if (component)
            {
                results.Add(component);
            }
        }
        return results.ToArray();
    }
    public static bool Exists<T>() where T : Object
    {
        for (int i = 0; i < _objects.Count; i++)
        {
            if (_objects[i] is T)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}

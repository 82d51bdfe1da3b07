/*
 * Registers the UI camera and the gameplay camera in the Game registry while they exist. Other
 * code can then fetch either one with Game.Get and read its Camera through component.
 */
using UnityEngine;

public class CameraUI : EntityTransform
{
    [SerializeField] private Camera _component;
    public Camera component
    {
        get
        {
            return _component;
        }
    }
    private void Awake()
    {
        Game.Add(this);
    }
    private void OnDestroy()
    {
        Game.Remove(this);
    }
}
public class GameCamera : EntityTransform
{
    [SerializeField] private Camera _component;
    public Camera component
    {
        get
        {
            return _component;
        }
    }
    private void Awake()
    {
        Game.Add(this);
    }
    private void OnDestroy()
    {
        Game.Remove(this);
    }
}

/*
 * Main menu: its button opens the Level Select scene through LoadingUI, with the handler attached
 * only while enabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    [SerializeField] ButtonUI _button;

    private void OnEnable()
    {
        _button.onClick += LevelSelect;
    }

    private void OnDisable()
    {
        _button.onClick -= LevelSelect;
    }

    private void LevelSelect()
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load("Level Select");
    }
}

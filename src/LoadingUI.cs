/*
 * A loading screen that persists across scenes: the first instance registers with Game and is kept
 * on load, while later ones destroy themselves. Load stores the scene name and fires the
 * animator's "Start" trigger. Loading itself begins only when an animation event calls
 * LoadingStart. That runs IELoad, which loads the level from GameData asynchronously while the bar
 * shows progress, then fires "Ended".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingUI : EntityGameObject
{
    private GameData _gameData;

    [SerializeField] Image _slider;
    [SerializeField] Animator _anim;

    private string loadSceneName;

    public bool loading { get; protected set; }

    #region MonoBehaviour

    private void Awake()
    {
        if (Game.Exists<LoadingUI>())
            Destroy(gameObject);
        else
        {
            Game.Add(this);
            DontDestroyOnLoad(gameObject);
        }
    }

    private void OnDestroy()
    {
        Game.Remove(this);
    }

    private void OnEnable()
    {
        _slider.fillAmount = 0;
    }

    #endregion

    #region Animator Events

    private void LoadingStart()
    {
        StartCoroutine(IELoad(loadSceneName));
    }

    private void LoadingEnded()
    {
    }
    
    #endregion

    #region Public

    public void Load(string sceneName)
    {
        loadSceneName = sceneName;
        _slider.fillAmount = 0;
        _anim.SetTrigger("Start");
    }
    #endregion

    private IEnumerator IELoad(string sceneName)
    {
        loading = true;
        _gameData = Game.Get<GameData>();

        Level level = _gameData.Get(sceneName);
        AsyncOperation asyOp = level.LoadAsync();

        while (!asyOp.isDone)
        {
            _slider.fillAmount = asyOp.progress;
            yield return null;
        }

        // The loop exits on isDone before drawing the last progress, so the bar is filled here.
        _slider.fillAmount = 1f;

        loading = false;
        _anim.SetTrigger("Ended");
    }
}

/*
 * Weapons shop scene. It registers with Game so slots can refresh the points label. Start
 * instantiates one WeaponSlot per GameData weapon from the _originalSlot template under
 * _buttonsParent. The levels button loads Level Select, and the video button shows a rewarded ad
 * worth 250 points when finished. Continue loads the last level of the leading run for which
 * Data.GetLevel returns true.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class WeaponsUI : MonoBehaviour
{
    private Weapon[] weapons;

    [SerializeField] Text _points;
    [SerializeField] ButtonUI _continueButton;
    [SerializeField] ButtonUI _videoButton;
    [SerializeField] ButtonUI _levelsButton;
    [SerializeField] WeaponSlot _originalSlot;
    [SerializeField] Transform _buttonsParent;
    [SerializeField] WeaponSlot[] _slots;

    #region MonoBehaviour
    private void Awake()
    {
        Game.Add(this);
    }

    private void OnDestroy()
    {
        Game.Remove(this);
    }

    private void OnEnable()
    {
        _continueButton.onClick += Continue;
        _levelsButton.onClick += LevelSelect;
        _videoButton.onClick += WatchAd;
    }

    private void OnDisable()
    {
        _continueButton.onClick -= Continue;
        _levelsButton.onClick -= LevelSelect;
        _videoButton.onClick -= WatchAd;
    }

    private void Start()
    {
        UpdatePoints();

        weapons = Game.Get<GameData>().weapons;
        // The inspector array is replaced by one slot per weapon.
        _slots = new WeaponSlot[weapons.Length];
        for (int i = 0; i < weapons.Length; i++)
        {
            _slots[i] = Instantiate<WeaponSlot>(_originalSlot, _buttonsParent);
            // Set reads weapon, so it is assigned first.
            _slots[i].weapon = weapons[i];
            _slots[i].Set();
        }
    }
    #endregion

    #region Public
    public void UpdatePoints()
    {
        _points.text = Data.points.ToString();
    }
    #endregion
    
    private void LevelSelect()
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load("Level Select");
    }

    private void WatchAd()
    {
        ShowOptions options = new ShowOptions();
        options.resultCallback = AdReward;
        Advertisement.Show("rewardedVideo", options);
    }

    private void AdReward(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            // Paid only for a finished video; the game is not paused here.
            Data.points = Data.points + 250;
            UpdatePoints();
        }
    }

    private void Continue()
    {
        GameData gameData = Game.Get<GameData>();
        Level[] levels = gameData.levels;
        Level lastLevel = null;

        for (int i = 0; i < levels.Length; i++)
        {
            // Stops at the first false: flags true, true, false load levels[1].
            bool levelCompleted = Data.GetLevel(i);
            if (!levelCompleted)
                break;

            lastLevel = levels[i];
        }

        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load(lastLevel.name);
    }
}

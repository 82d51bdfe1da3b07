/*
 * Drives the in-game HUD. Callers push level, health, ammo, points and enemy values through the
 * Set methods. The overloads that take an extra amount also write a "+N" or "-N" popup and fire
 * that popup animator's "Play" trigger. The component registers itself with Game on Awake, so
 * other code, such as Joystick.Start, can reach it through Game.Get, along with its panels,
 * joysticks and controls. The video button shows a rewarded ad while the game is paused. The ad's
 * result callback unpauses the game, and grants ammo to every equipped weapon when the video
 * finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameplayUI : MonoBehaviour
{
    [Header("Main")]
    [SerializeField] Text _level;
    [Header("Health")]
    [SerializeField] HUD _hud;
    [SerializeField] Image _health;
    [SerializeField] Text _healthText;
    [SerializeField] Text _healthFXText;
    [SerializeField] Animator _healthFXAnimator;
    [Header("Ammo")]
    [SerializeField] Text _ammo;
    [SerializeField] Text _ammoFX;
    [SerializeField] Animator _ammoFXAnimator;
    [Header("Points")]
    [SerializeField] Text _points;
    [SerializeField] Text _pointsFX;
    [SerializeField] Animator _pointsFXAnimator;
    [Header("Enemies")]
    [SerializeField] Text _enemies;
    [SerializeField] Text _enemiesFX;
    [SerializeField] Animator _enemiesFXAnimator;
    [Header("Controls")]
    [SerializeField] ButtonUI _fireButton;
    [SerializeField] Toggle _autoAimToggle;
    [Header("Joystick")]
    [SerializeField] Joystick _joystickLeft;
    [SerializeField] Joystick _joystickRight;
    [Header("Video")]
    [SerializeField] GameObject _ammoVideo;
    [SerializeField] ButtonUI _videoButton;
    [Header("Panels")]
    [SerializeField] FadePanelUI _mainUI;
    [SerializeField] CompletedUI _completedUI;
    [SerializeField] PauseUI _pauseUI;
    [SerializeField] DeadUI _deadUI;
    
    /// <summary>
    /// Usages added to each equipped weapon after a finished rewarded video, and the number shown
    /// in the ammo popup.
    /// </summary>
    private int ammoReward = 100;
    
    /// <summary>
    /// Axes come straight from the joysticks, which keep y at 0 and put the stick's vertical
    /// movement on z.
    /// </summary>
    public Vector3 leftAxis { get { return _joystickLeft.Axis; } }
    public Vector3 rightAxis { get { return _joystickRight.Axis; } }
    public ButtonUI fireButton { get { return _fireButton; } }
    public Toggle autoAimToggle { get { return _autoAimToggle; } }

    public FadePanelUI mainUI { get { return _mainUI; } }
    public PauseUI pauseUI { get { return _pauseUI; } }
    public CompletedUI completedUI { get { return _completedUI; } }
    public DeadUI deadUI { get { return _deadUI; } }

    #region MonoBehaviour

    private void Awake()
    {
        // Registered for Game.Get lookups from Awake until OnDestroy.
        Game.Add(this);
    }

    private void OnDestroy()
    {
        Game.Remove(this);
    }

    private void OnEnable()
    {
        // Subscribed only while enabled, so re-enabling does not add the handler twice.
        _videoButton.onClick += ShowAd;
    }

    private void OnDisable()
    {
        _videoButton.onClick -= ShowAd;
    }

    private void Start()
    {
        _points.text = Data.points.ToString();
    }

    #endregion

    #region Public

    public void SetLevel(string name)
    {
        _level.text = name;
    }

    public void SetPoints(int amount)
    {
        // Both this and Start read the stored total, so Data.points must already include amount;
        // amount only feeds the popup.
        _points.text = Data.points.ToString();
        _pointsFX.text = string.Format("+{0}", amount);
        _pointsFXAnimator.SetTrigger("Play");
    }

    public void SetAmmo(int amount)
    {
        _ammo.text = amount.ToString();
    }

    public void SetAmmo(int current, int amount)
    {
        SetAmmo(current);
        _ammoFX.text = string.Format("+{0}", amount);
        _ammoFXAnimator.SetTrigger("Play");
    }

    public void SetHealth(float fillAmount, float amount)
    {
        // InverseLerp(1, 0, f) equals 1 - f within 0..1, so the HUD value rises as health drops: a
        // fill of 0.25 gives 0.75.
        _hud.SetValue(Mathf.InverseLerp(1, 0, fillAmount));
        _health.fillAmount = fillAmount;
        _healthText.text = amount.ToString();
    }

    public void SetHealth(float fillAmount, float current, float amount)
    {
        SetHealth(fillAmount, current);
        _healthFXText.text = string.Format("+{0}", amount);
        _healthFXAnimator.SetTrigger("Play");
    }

    public void SetEnemies(int current, int max)
    {
        _enemies.text = string.Format("{0}/{1}", current, max);
    }

    public void SetEnemies(int current, int max, int removed)
    {
        SetEnemies(current, max);
        _enemiesFX.text = string.Format("-{0}", removed);
        _enemiesFXAnimator.SetTrigger("Play");
    }

    public void SetActiveAmmoAd(bool value)
    {
        _ammoVideo.SetActive(value);
    }

    #endregion

    #region Buttons

    private void ShowAd()
    {
        // The offer is hidden and the game paused before the ad starts; RewardAd undoes the pause.
        SetActiveAmmoAd(false);
        Game.pause = true;

        ShowOptions options = new ShowOptions();
        options.resultCallback = RewardAd;
        Advertisement.Show("rewardedVideo", options);
    }

    #endregion

    #region Ad

    private void RewardAd(ShowResult result)
    {
        // Only a finished video pays out; skipped or failed results just unpause.
        if (result == ShowResult.Finished)
        {
            Player player = Game.Get<Player>();
            WeaponScene[] weapons = player.equippedWeapons.ToArray();
            for (int i = 0; i < weapons.Length; i++) { weapons[i].AddUsages(ammoReward); }
            // The popup shows the active weapon's new usages and +100.
            SetAmmo(player.activeWeapon.usages, ammoReward);
        }

        Game.pause = false;
    }

    #endregion
}

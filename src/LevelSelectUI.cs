/*
 * Level selection panel. Start creates one numbered button per level in GameData, filling grids
 * spawned from gridPrefab under gridParent and starting a new grid whenever the current one is
 * full. Each button loads its level's scene through LoadingUI, and buttons whose level
 * Data.GetLevel reports false stay non-interactable. Closing the panel loads the Menu scene, and
 * the weapons button loads the Weapons scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectUI : FadePanelUI
{
    [Header("Level Select")]
    [SerializeField] ButtonUI _weaponsButton;
    [SerializeField] GridUI gridPrefab;
    [SerializeField] ButtonUI buttonPrefab;
    [SerializeField] RectTransform gridParent;

    private GameData gameData;
    private ButtonUI[] levelButtons;

    #region MonoBehaviour

    private void Start()
    {
        gameData = Game.Get<GameData>();
        CreateLevelButtons();
        onClose += LoadMenu;
    }

    private void OnDestroy()
    {
        for (int i = 0; i < levelButtons.Length; i++)
            levelButtons[i].onClick = null;

        onClose -= LoadMenu;
    }

    private void OnEnable()
    {
        _weaponsButton.onClick += Weapons;
    }

    private void OnDisable()
    {
        _weaponsButton.onClick -= Weapons;
    }

    #endregion

    private void Weapons()
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load("Weapons");
    }

    private void CreateLevelButtons()
    {
        levelButtons = new ButtonUI[gameData.levelsLength];
        GridUI grid = SpawnLevelGrid();

        for (int i = 0; i < levelButtons.Length; i++)
        {
            // A per-iteration copy: a lambda capturing i itself would see i's final value for
            // every button.
            int index = i;

            // With 4×4 grids, the seventeenth button starts a second grid.
            if (grid.full) { grid = SpawnLevelGrid(); }

            levelButtons[index] = SpawnLevelButton();
            levelButtons[index].onClick = () => LoadLevel(index);
            
            bool active = Data.GetLevel(index);
            if (active)
            {
                levelButtons[index].interactable = true;
            }
            else
            {
                levelButtons[index].interactable = false;
            }

            // Once the button is parented, the grid's FixSize positions it on its next Update.
            grid.Add(levelButtons[index].transform as RectTransform);

            // Labels are 1-based.
            levelButtons[i].GetComponentInChildren<Text>().text = (index + 1).ToString();
        }
    }

    private ButtonUI SpawnLevelButton()
    {
        return Instantiate<ButtonUI>(buttonPrefab);
    }

    private GridUI SpawnLevelGrid()
    {
        return Instantiate<GridUI>(gridPrefab, gridParent, false);
    }

    private void LoadLevel(int i)
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load(gameData.levels[i].name);
    }

    private void LoadMenu()
    {
        LoadingUI loadingUI = Game.Get<LoadingUI>();
        loadingUI.Load("Menu");
    }
}

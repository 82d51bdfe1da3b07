/*
 * Main gameplay panel using FadePanelUI's open and close behavior unchanged.
 */
using UnityEngine;

public class GameplayMainUI : FadePanelUI
{
}

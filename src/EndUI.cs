/*
 * When hidden, returns to the Menu scene if a LoadingUI is registered.
 */
using UnityEngine;

public class EndUI : FadePanelUI
{
    protected override void Disabled()
    {
        LoadingUI loading = Game.Get<LoadingUI>();
        if (false == loading)
            return;

        loading.Load("Menu");
    }
}

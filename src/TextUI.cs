/*
 * Localised label: writes either the English or the Spanish content into the Text component.
 * OnEnable takes the language from Data.language. OnValidate applies the inspector font sizes and
 * previews the inspector language. Any other language leaves the text as it is.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextUI : MonoBehaviour
{
    [SerializeField] int fontSize;
    [SerializeField] int minFontSize;
    [SerializeField] int maxFontSize;
    [SerializeField] Text textComponent;
    [SerializeField] Language language;

    [TextArea(4, 60)]
    [SerializeField] string englishContent;
    
    [TextArea(4, 60)]
    [SerializeField] string spanishContent;

    #region MonoBehaviour

    private void Reset()
    {
        // Reset fills the reference when the component is added, and RequireComponent ensures a
        // Text exists.
        textComponent = GetComponent<Text>();
    }

    private void OnValidate()
    {
        textComponent.fontSize = fontSize;
        textComponent.resizeTextMinSize = minFontSize;
        textComponent.resizeTextMaxSize = maxFontSize;
        SetLanguage(language);
    }

    private void OnEnable()
    {
        SetLanguage();
    }

    #endregion

    #region Public

    public void SetLanguage()
    {
        if (null == textComponent) { return; }

        // Overwrites the inspector choice with the stored setting.
        language = (Language)Data.language;

        switch (language)
        {
            case Language.English:
                textComponent.text = englishContent;
                break;
            case Language.Spanish:
                textComponent.text = spanishContent;
                break;
            default:
                break;
        }
    }

    public void SetLanguage(Language language)
    {
        if (null == textComponent) { return; }

        this.language = language;
        switch (this.language)
        {
            case Language.English:
                textComponent.text = englishContent;
                break;
            case Language.Spanish:
                textComponent.text = spanishContent;
                break;
            default:
                break;
        }
    }
    #endregion
}

/*
 * Shows one sprite from _sprites chosen by a 0..1 value, and hides the image at index 0 when
 * _clearZero is set. OnValidate repeats SetValue's steps so inspector edits preview at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUD : MonoBehaviour
{
    [SerializeField] protected bool _clearZero = false;
    [SerializeField] protected int _index = 0;
    [SerializeField, Range(0f, 1f)] protected float _value = 0f;

    [SerializeField] protected Image _image = null;
    [SerializeField] protected Sprite[] _sprites = null;

    #region MonoBehaviour
    private void OnValidate()
    {
        if (null == _image) { return; }
        if (_sprites == null || _sprites.Length == 0) { return; }

        _index = (int)(_value * _sprites.Length);
        _index = Mathf.Clamp(_index, 0, _sprites.Length - 1);

        _image.sprite = _sprites[_index];

        if (_clearZero)
            _image.SetAlpha(_index == 0 ? 0 : 1);
    }
    #endregion
    
    public void SetValue(float value)
    {
        _value = value;
        if (null == _image) { return; }
        if (_sprites == null || _sprites.Length == 0) { return; }

        // The index is value × count, truncated and clamped: with 4 sprites, 0.5 gives 2, and 1
        // gives 4, clamped to 3.
        _index = (int)(_value * _sprites.Length);
        _index = Mathf.Clamp(_index, 0, _sprites.Length - 1);

        _image.sprite = _sprites[_index];

        if (_clearZero)
            _image.SetAlpha(_index == 0 ? 0 : 1);
    }
}

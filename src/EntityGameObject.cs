/*
 * Base component that exposes its GameObject's active state and SetActive, so subclasses can
 * toggle themselves directly.
 */
using UnityEngine;
public class EntityGameObject : MonoBehaviour
{
    #region Active
    public bool activeSelf
    {
        get
        {
            return gameObject.activeSelf;
        }
    }
    public bool activeInHierarchy
    {
        get
        {
            return gameObject.activeInHierarchy;
        }
    }
    public void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
    #endregion
}

/*
 * Drives an Animator through one bool parameter at a time and relays animation hooks. It raises
 * attack events for subscribers and plays a random footstep clip at the matching foot through
 * AudioSystem.
 */
using UnityEngine;
public class EntityAnimator : MonoBehaviour
{
    #region Events
    public delegate void OnAttackStarted();
    public OnAttackStarted onAttackStarted;
    public delegate void OnAttackEnded();
    public OnAttackEnded onAttackEnded;
    #endregion
    #region Animator 
    [SerializeField] protected AudioClip[] _clip;
    [SerializeField] protected string _active;
    [SerializeField] protected Animator _animator;
    [SerializeField] protected Transform _leftFoot;
    [SerializeField] protected Transform _rightFoot;
    #endregion
    public void SetFloat(string name, float value)
    {
        _animator.SetFloat(name, value);
    }
    /// <summary>
    /// Clears the previously active bool before setting the new one, so at most one bool set by
    /// this method is true. An empty name clears the active bool and sets none.
    /// </summary>
    public void Play(string name)
    {
        if (null == _animator)
        {
            return;
        }
        if (_active != string.Empty)
        {
            _animator.SetBool(_active, false);
        }
        _active = name;
        if (_active != string.Empty)
        {
            _animator.SetBool(_active, true);
        }
    }
    private void AttackStarted()
    {
        onAttackStarted?.Invoke();
    }
    private void AttackEnded()
    {
        onAttackEnded?.Invoke();
    }

    private void PlayFootstepLeft()
    {
        // Random.Range with ints excludes the upper bound, so the index stays within the clip
        // array.
        int randomClipIndex = Random.Range(0, _clip.Length);
        AudioSystem.PlaySFXOneShot(_leftFoot.position, _clip[randomClipIndex]);
    }
    private void PlayFootstepRight()
    {
        int randomClipIndex = Random.Range(0, _clip.Length);
        AudioSystem.PlaySFXOneShot(_rightFoot.position, _clip[randomClipIndex]);
    }

    public void SetLeftFoot(Transform leftFoot)
    {
        _leftFoot = leftFoot;
    }
    public void SetRightFoot(Transform rightFoot)
    {
        _rightFoot = rightFoot;
    }
}

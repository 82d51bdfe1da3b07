/*
 * Moves a CharacterController from input. Vertical speed is kept in move.y across frames, so jump
 * and gravity build up between calls to Move.
 */
using UnityEngine;
public class EntityCharacterController : EntityTransform
{
    #region Character Controller
    [Header("Character Controller")]
    [SerializeField] protected float _gravity;
    [SerializeField] protected CharacterController _characterController;
    public Vector3 move;
    [SerializeField] protected Vector3 _speed;
    #endregion
    public bool grounded
    {
        get
        {
            return _characterController.isGrounded;
        }
    }
    public CharacterController characterController
    {
        get
        {
            return _characterController;
        }
    }
    public void Jump(bool value)
    {
        if (!_characterController.isGrounded)
        {
            return;
        }
        if (value)
        {
            move.y = _speed.y;
        }
    }
    /// <summary>
    /// Call once per frame. Horizontal speed is replaced on each call, while move.y carries over,
    /// receives any jump impulse and then gravity, before the displacement is scaled by deltaTime.
    /// </summary>
    public void Move(float x, float z)
    {
        Jump(Input.GetButtonDown("Jump"));
        move.x = x * _speed.x;
        move.z = z * _speed.z;
        Gravity();
        _characterController.Move(move * Time.deltaTime);
    }
    /// <summary>
    /// While grounded, a small downward pull keeps contact. Rising uses 80% of gravity, so with
    /// _gravity 20 a jump loses 16 units/s each second on the way up and 20 on the way down.
    /// </summary>
    public void Gravity()
    {
        if (grounded)
        {
            move.y -= 1f * Time.deltaTime;
        }
        else if (_characterController.velocity.y > 0)
        {
            move.y -= _gravity * 0.8f * Time.deltaTime;
        }
        else
        {
            move.y -= _gravity * Time.deltaTime;
        }
    }
}

/*
 * Adds position, rotation, scale and child access on top of EntityGameObject. It also provides
 * squared-distance comparisons and a smoothed turn toward a point, which movement and aiming code
 * use.
 */
using UnityEngine;
public class EntityTransform : EntityGameObject
{
    #region Position
    /// <summary>
    /// Reading drops z, and assigning a Vector2 sets z to 0.
    /// </summary>
    public Vector2 position2D
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }
    public Vector3 position
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }
    public float SqrMagnitude(Vector3 to)
    {
        return (to - position).sqrMagnitude;
    }
    /// <summary>
    /// Compares squared lengths to avoid a square root; a distance of 5 is compared against 25.
    /// </summary>
    public bool SqrMagGreater(Vector3 to, float distance)
    {
        return SqrMagnitude(to) > distance * distance;
    }
    public bool SqrMagLess(Vector3 to, float distance)
    {
        return SqrMagnitude(to) < distance * distance;
    }
    #endregion
    #region Rotation
    public Quaternion rotation
    {
        get
        {
            return transform.rotation;
        }
        set
        {
            transform.rotation = value;
        }
    }
    /// <summary>
    /// Returns without turning when the target sits at the current position, since the direction is
    /// then zero. Otherwise each call turns a fraction deltaTime*speed of the way; for example,
    /// speed 6 at 60 fps covers 10% of the remaining angle per frame. The look direction includes
    /// height, so the object also pitches.
    /// </summary>
    public void Slerp(Vector3 target, float speed)
    {
        Vector3 direction = (target - position).normalized;
        float angle = Vector3.Angle(direction, transform.forward);
        if (direction.sqrMagnitude == 0)
        {
            return;
        }
        Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
        rotation = Quaternion.Slerp(rotation, lookRotation, Time.deltaTime * speed);
    }
    #endregion
    #region Scale
    public Vector2 localScale2D
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = value;
        }
    }
    public Vector3 localScale
    {
        get
        {
            return transform.localScale;
        }
        set
        {
            transform.localScale = value;
        }
    }
    #endregion
    #region Children
    public int childCount
    {
        get
        {
            return transform.childCount;
        }
    }
    public Transform GetChild(int i)
    {
        return transform.GetChild(i);
    }
    #endregion
}

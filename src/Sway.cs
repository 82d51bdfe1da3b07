/*
 * Tilts a transform a little against two input axes, easing its local rotation toward that tilt
 * each frame; call Update once per frame with the current axis values.
 */
using UnityEngine;

[System.Serializable]
public class Sway 
{
    [SerializeField] private float amount = 0.02f;
    [SerializeField] private float maxamount = 0.03f;
    [SerializeField] private float smooth = 3f;

    public Sway() {}

    //transform, x axis, y axis
    public void Update(Transform transform, float x, float y)
    {
        Vector3 euler = Vector3.zero;
        euler.x = y * amount;
        euler.y = -x * amount;

        euler.x = Mathf.Clamp(euler.x, -maxamount, maxamount);
        euler.y = Mathf.Clamp(euler.y, -maxamount, maxamount);

        Quaternion target = Quaternion.Euler(euler);
        // Slerp covers deltaTime times smooth of the remaining gap, so at 60 fps with smooth 3 it
        // moves 0.05 of the way per frame.
        transform.localRotation = Quaternion.Slerp(transform.localRotation, target, Time.deltaTime * smooth);
    }

}

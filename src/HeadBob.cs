using UnityEngine;

[System.Serializable]
public class HeadBob
{
    [SerializeField] private float amount = 0.05f;
    [SerializeField] private float speed = 10f;
    [SerializeField] private float smooth = 5f;

    private bool started;
    private float timer;
    private Vector3 origin;

    public HeadBob() {}

    /// <summary>
    /// Bobs the transform's local position up and down while there is movement input, and settles
    /// it back to where it started without input.
    /// </summary>
    public void Update(Transform transform, float x, float z)
    {
        if (!started)
        {
            origin = transform.localPosition;
            started = true;
        }

        Vector3 target = origin;
        if (Mathf.Abs(x) + Mathf.Abs(z) > 0f)
        {
            timer += Time.deltaTime * speed;
            target.y += Mathf.Sin(timer) * amount;
        }
        else
        {
            timer = 0f;
        }

        transform.localPosition = Vector3.Lerp(transform.localPosition, target, Time.deltaTime * smooth);
    }
}

using UnityEngine;
using UnityEngine.UI;

public static class Extensions
{
    /// <summary>
    /// Moves the alpha of both ends toward target by at most maxDelta.
    /// </summary>
    public static void MoveAlpha(this LineRenderer lineRenderer, float target, float maxDelta)
    {
        Color start = lineRenderer.startColor;
        Color end = lineRenderer.endColor;
        start.a = Mathf.MoveTowards(start.a, target, maxDelta);
        end.a = Mathf.MoveTowards(end.a, target, maxDelta);
        lineRenderer.startColor = start;
        lineRenderer.endColor = end;
    }

    public static void SetAlpha(this Image image, float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
    }
}

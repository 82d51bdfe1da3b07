/*
 * Shared read-only colours, defined as opaque 8-bit RGBA values and converted implicitly to Color.
 */
using UnityEngine;

public static class Colors
{
    public static readonly Color lightRed1 = new Color32(255, 66, 66, 255);
    public static readonly Color lightGreen1 = new Color32(166, 255, 154, 255);
    public static readonly Color orange1 = new Color32(255, 200, 0, 255);
}

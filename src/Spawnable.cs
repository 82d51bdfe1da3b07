/*
 * Serializable pairing of a GameObject with an active flag.
 */
using UnityEngine;
using System;

[Serializable]
public class Spawnable
{
    public bool active;
    public GameObject gameObject;

    public Spawnable(GameObject gameObject) { this.gameObject = gameObject; }
}

/*
 * Serializable record pairing a grid position with the object placed at it.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelEditorCell
{
    public Vector3 position;
    public GameObject gameObject;

    public LevelEditorCell(){}

    public LevelEditorCell(Vector3 position, GameObject gameObject)
    {
        this.position = position;
        this.gameObject = gameObject;
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents chunk scene.
/// </summary>
public class LevelEditorScene : HierarchyGroup
{
    [Header("Scene")]
    [SerializeField]
    private List<LevelEditorChunk> chunkList=new List<LevelEditorChunk>();

    /// <summary>
    /// Gets chunk count on scene.
    /// </summary>
    public int ChunkCount { get { return chunkList.Count; } }

    /// <summary>
    /// List of chunks on scene.
    /// </summary>
    public List<LevelEditorChunk> Chunks { get { return chunkList; } }

    /// <summary>
    /// Adds chunk on list.
    /// </summary>
    /// <param name="value">Chunk.</param>
    public void AddChunk(LevelEditorChunk value) { chunkList.Add(value); }

    /// <summary>
    /// Remove chunk from list.
    /// </summary>
    /// <param name="value">Chunk.</param>
    public void RemoveChunk(LevelEditorChunk value) { chunkList.Remove(value); }

    /// <summary>
    /// Return chunk that contains in this bounds.
    /// </summary>
    /// <returns>The contains point.</returns>
    /// <param name="point">Point.</param>
    public LevelEditorChunk ChunkContainsPoint(Vector3 point)
    {
        // Walks backwards so destroyed chunks can be removed in place without skipping an entry;
        // with overlapping chunks, the one latest in the list wins.
        for (int i = chunkList.Count - 1; i >= 0; i--)
        {
            if (null == chunkList[i])
            {
                // A destroyed chunk compares equal to null through Unity's object equality, so
                // lookups also prune the list.
                chunkList.RemoveAt(i);
                continue;
            }

            if (chunkList[i].ContainsPoint(point)) return chunkList[i];
        }

        return null;
    }

    /// <summary>
    /// Refresh cells on scene.
    /// </summary>
    [ContextMenu("Refresh")]
    public void Refresh()
    {
        int count;

        for (int i = 0; i < chunkList.Count; i++)
        {
            if (null == chunkList[i]) continue;

            count = chunkList[i].RefreshNoDialog();
            if (count > 0)
            {
                string message = string.Format(
                    "{0}.Cells cleaned: {1}",
                    chunkList[i].name,
                    count
                );
            }
        }
    }

    /// <summary>
    /// Clean scene.
    /// </summary>
    [ContextMenu("Clean")]
    public void Clean()
    {
        // Prunes destroyed entries first, backwards, so indices stay valid while removing; the
        // loop below can then walk forwards.
        for (int i = chunkList.Count - 1; i >= 0; i--)
            if (null == chunkList[i])
                chunkList.RemoveAt(i);

        int count;
        for (int i = 0; i < chunkList.Count; i++)
        {
            if (null == chunkList[i]) continue;

            count = chunkList[i].CleanCellsNoDialog();
            if (count > 0)
            {
                string message = string.Format(
                    "{0}.Cells cleaned: {1}",
                    chunkList[i].name,
                    count
                );
            }
        }
    }
}

/*
 * Groups level-editor objects inside one bounding box and keeps a list of cells, each pairing a
 * position with a GameObject. Add, Remove and GetGameObject find cells by exact Vector3 equality.
 * Refresh rebuilds the list from the current child transforms, and CleanCells drops cells whose
 * object is missing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelEditorChunk : HierarchyGroup {
	[Header("Settings")]
	[SerializeField]	private LevelEditor levelEditor;
	[SerializeField]	private Bounds bounds;
	[Header("Cells")]
	[SerializeField]	private List<LevelEditorCell> cells = new List<LevelEditorCell>();

	public int cellCount { get { return cells.Count; } }

	public Vector3 center { get { return bounds.center; } }

	public List<LevelEditorCell> Cells { get { return cells; } }

	void OnDrawGizmosSelected () {
	}

	public void Set (LevelEditor levelEditor, Bounds bounds) {
		this.levelEditor = levelEditor;
		this.bounds = bounds;
		this.name = string.Format("LevelEditorChunk {0}", this.bounds.center);
		this.position = this.bounds.center;
	}

	/// <summary>
	/// A cell at the same position is reused only if its object is missing, meaning destroyed or
	/// unset. If that cell is occupied, go is neither parented nor stored. With no matching cell, a
	/// new one is appended.
	/// </summary>
	public void Add (Vector3 at, GameObject go) {
		LevelEditorCell cell = null;
		for (int i = 0; i < cells.Count; i++) {
			cell = cells[i];
			if (cell.position != at) continue;
			
			if (cell.gameObject) return;
			
			cell.gameObject = go;
			go.transform.SetParent(this.transform);
			
			return;
		}
		
		go.transform.SetParent(this.transform);
		cells.Add(new LevelEditorCell(at, go));
	}

	/// <summary>
	/// Only the first cell matching at is removed, and its object is destroyed immediately when
	/// present.
	/// </summary>
	public void Remove (Vector3 at) {
		LevelEditorCell cell = null;
		
		for (int i = 0; i < cells.Count; i++) {
			cell = cells[i];
			if (cell.position != at) continue;
			
			if (null == cell.gameObject) {
				cells.RemoveAt(i);
				break;
			}
			
			GameObject.DestroyImmediate(cell.gameObject);
			cells.RemoveAt(i);
			break;
		}
	}

	/// <summary>
	/// Scanning continues past matching cells with a missing object, so a later duplicate at the
	/// same position can still be returned.
	/// </summary>
	public GameObject GetGameObject (Vector3 at) {
		LevelEditorCell cell = null;
		for (int i = 0; i < cells.Count; i++) {
			cell = cells[i];
			if (cell.position != at) continue;
			if (cell.gameObject) {
				return cell.gameObject;
			}
		}
		return null;
	}

	[ContextMenu("Refresh")]
	public void Refresh () {
		cells.Clear();
		
		Transform child = null;
		int index = 0;
		
		for (int i = 0; i < this.childCount; i++) {
			child = this.GetChild(i);
			cells.Add(new LevelEditorCell(child.position, child.gameObject));
			index++;
		}
	}
	
	/// <summary>
	/// The returned count equals the number of children recorded.
	/// </summary>
	public int RefreshNoDialog () {
		cells.Clear();
		
		Transform child = null;
		int index = 0;
		
		for (int i = 0; i < this.childCount; i++) {
			child = this.GetChild(i);
			cells.Add(new LevelEditorCell(child.position, child.gameObject));
			index++;
		}
		
		return index;
	}

	[ContextMenu("Clean Cells")]
	public void CleanCells () {
		int index = 0;
		
		// Iterating backwards keeps RemoveAt from shifting indices that have not been visited yet.
		// Unity's bool conversion counts destroyed objects as missing.
		for (int i = cells.Count - 1; i >= 0; i--) {
			if (cells[i].gameObject) continue;
			cells.RemoveAt(i);
			index++;
		}
	}
	
	public int CleanCellsNoDialog () {
		int index = 0;
		
		for (int i = cells.Count - 1; i >= 0; i--) {
			if (cells[i].gameObject) continue;
			cells.RemoveAt(i);
			index++;
		}
		
		return index;
	}

	public bool ContainsPoint (Vector3 point) {
		return bounds.Contains(point);
	}
}

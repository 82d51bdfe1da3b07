/*
 * Adds serialized regroup and maxChildren settings to EntityTransform.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HierarchyGroup : EntityTransform
{
	[Header("Hierarchy Group")]
	[SerializeField]
	private bool regroup = true;
	[SerializeField]
	private int maxChildren = 20;
}

/*
 * Kills any Entity whose collider leaves this trigger volume.
 */
using UnityEngine;

public class LevelBounds : MonoBehaviour
{
	private void OnTriggerExit(Collider other)
	{
		Entity entity = other.GetComponent<Entity>();
		
		if (null == entity)
		{
			return;
		}
		
		entity.Kill();
	}
}

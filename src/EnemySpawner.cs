using UnityEngine;

/// <summary>
/// Holds the spawned enemies as its child objects.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
	public void DeleteAllEnemies ()
	{
		// Backwards, as each destroyed child leaves the list.
		for (int i = transform.childCount - 1; i >= 0; i--)
			Destroy (transform.GetChild (i).gameObject);
	}
}

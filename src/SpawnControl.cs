/*
 * Registers the last woken instance in Instance and spawns a copy of the CoinEffect template at a
 * given point.
 */
using UnityEngine;

public class SpawnControl : MonoBehaviour {

	public static SpawnControl Instance;
	public GameObject CoinEffect;

	void Awake () {
		Instance = this;
	}

	public void SpawnCoinEffect(Vector3 position)
	{
		Instantiate(CoinEffect, position, Quaternion.identity);
	}
}

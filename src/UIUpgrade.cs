/*
 * Hides the object it is on, the upgrade panel, when Exit is called.
 */
using UnityEngine;

public class UIUpgrade : MonoBehaviour {

	public void Exit()
	{
		gameObject.SetActive(false);
	}
}

using UnityEngine;

public class DragoLevelBody : MonoBehaviour {

	public GameObject[] Bodies;
	public GameObject LevelUpEffect;

	// Shows the body of the level (counting from 1) and hides the others.
	public void SetBody(int Level, bool IsEffect)
	{
		for (int i = 0; i < Bodies.Length; i++) {
			Bodies[i].SetActive(i == Level - 1);
		}
		LevelUpEffect.SetActive(IsEffect);
	}
}

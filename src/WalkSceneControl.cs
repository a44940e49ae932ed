/*
 * Gives the walk scene's scripts one shared Instance, set in Awake, for adding one coin through
 * GameData, playing the coin or collect clip unless sound is off, and showing the complete panel.
 */
using UnityEngine;

public class WalkSceneControl : MonoBehaviour {

	public static WalkSceneControl Instance;
	public AudioSource AudioSet;
	public AudioClip CoinClip;
	public AudioClip CollectClip;
	public GameObject CompletePanel;

	void Awake () {
		Instance = this;
	}

	public void AddCoins()
	{
		GameData.SetCoins(1);
	}

	public void CollectCoinsAudio()
	{
		PlayAudio(CoinClip);
	}

	public void CollectAudio()
	{
		PlayAudio(CollectClip);
	}

	void PlayAudio(AudioClip clip)
	{
		if (GameData.GetAudio() == 1) {
			return;
		}
		AudioSet.PlayOneShot(clip);
	}

	public void ShowCompeltePanel()
	{
		CompletePanel.SetActive(true);
	}
}

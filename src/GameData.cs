using UnityEngine;

public static class GameData {

	public delegate void CoinChangedHandler();
	public static event CoinChangedHandler CoinChanged;

	public static bool UI_Panel_Show = false;
	public static bool IsMouseOverUI = false;
	public static bool IsShowAdBefore = false;
	public static int CurrentClickPlayer = -1;

	public static int CommonDamage = 10;
	public static int DamagePerLevel = 5;
	// Tasks per level: how many task labels TaskLabelController shows for each level.
	public static int[] TaskCount = {3,4,3,4,4,3,4,2};
	public static int CurrentGameLevel = 1;
	// Target count of each task, in DestroyObjectsType order.
	public static int[] TaskMaxNumber = {10,5,5,5,5,5,3,3,3,3,3,5,2,2};

	// The key that SelectPlayer writes when a dragon is chosen.
	public static int GetPlayerType()
	{
		return PlayerPrefs.GetInt("CurrentPlayerType",0);
	}

	public static int GetCoins()
	{
		return PlayerPrefs.GetInt("Coins",0);
	}

	// Adds the amount (negative to spend) and tells the listeners.
	public static void SetCoins(int amount)
	{
		PlayerPrefs.SetInt("Coins",GetCoins() + amount);
		if (CoinChanged != null) {
			CoinChanged();
		}
	}

	public static int GetPlayerLevel(int type)
	{
		return PlayerPrefs.GetInt("PlayerLevel" + type.ToString(),1);
	}

	// 0: sound on, 1: sound off.
	public static int GetAudio()
	{
		return PlayerPrefs.GetInt("Audio",0);
	}

	public static void SetAudio(int state)
	{
		PlayerPrefs.SetInt("Audio",state);
	}

	public static int GetTaskMaxNumber(DestroyObjectsType type)
	{
		return TaskMaxNumber[(int)type];
	}
}

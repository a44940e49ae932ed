/*
 * Shows one dragon model at a time, with arrows to step between them and a button to buy or choose
 * the shown one. OnEnable reads the coin count and the index saved under CurrentPlayerType, then
 * SetPlayerVisible activates that model and sets the arrows and indicators. Each dragon's
 * ownership is a PlayerPrefs integer keyed CurrentPlayerState plus its index, where 0 means not
 * bought. ClickButton buys or chooses the shown dragon, saves it as current and recolours the
 * displayed model through PlayerRenderSet.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectPlayer : MonoBehaviour {
	
	public GameObject[] Dragons;
	public GameObject NextButton;
	public GameObject PreviousButton;
	public GameObject SelectLabel;
	public GameObject SelectCoin;
	public GameObject SelectCurrent;
	public Text CoinText;
	public TalkingSceneControl Control;
	public PlayerRenderSet PlayerRender;
	
	int CurrentPlayer = 0;
	
	void OnEnable () {
		CoinText.text = GameData.GetCoins().ToString();
		CurrentPlayer = PlayerPrefs.GetInt("CurrentPlayerType",0);
		SetPlayerVisible();
	}
	
	/// <summary>
	/// Stepping past the last dragon puts the index back and returns without redrawing: with three
	/// dragons, index 2 becomes 3, is reset to 2, and the view stays as it was. PreviousPlayer does
	/// the same at index 0.
	/// </summary>
	public void NextPlayer(){
		CurrentPlayer ++;
		if(CurrentPlayer == Dragons.Length){
			CurrentPlayer = Dragons.Length - 1;
			return;
		}
		SetPlayerVisible();
	}
	public void PreviousPlayer(){
		CurrentPlayer --;
		if(CurrentPlayer == -1){
			CurrentPlayer = 0;
			return;
		}
		SetPlayerVisible();
	}
	
	void SetPlayerVisible(){
		for(int i=0;i<Dragons.Length;i++){
			if(i == CurrentPlayer){
				
				Dragons[i].SetActive(true);
				SetButtonState();
			}else if(Dragons[i].activeSelf){
				
				Dragons[i].SetActive(false);
			}
		}
		
		// At either end the button past it is hidden and the one toward the other dragons shown,
		// if there are others; the middle branch turns both on.
		if(CurrentPlayer == 0){
			PreviousButton.SetActive(false);
			NextButton.SetActive(Dragons.Length > 1);
		}else if(CurrentPlayer == Dragons.Length - 1){
			NextButton.SetActive(false);
			PreviousButton.SetActive(true);
		}else{
			if(!PreviousButton.activeSelf){
				PreviousButton.SetActive(true);
			}
			if(!NextButton.activeSelf){
				NextButton.SetActive(true);
			}
		}
		
	}
	
	/// <summary>
	/// The current marker wins when the shown dragon is the saved choice. Otherwise a state of 0
	/// shows the coin price and any other value shows the select label, with dragon 0 treated as
	/// state 1.
	/// </summary>
	void SetButtonState(){
		
		if(CurrentPlayer == PlayerPrefs.GetInt("CurrentPlayerType",0)){
			SelectCurrent.SetActive(true);
			SelectLabel.SetActive(false);
			SelectCoin.SetActive(false);
		}else{
			if(SelectCurrent.activeSelf){
				SelectCurrent.SetActive(false);
			}
			string PlayerState = "CurrentPlayerState" + CurrentPlayer.ToString();
			int State = PlayerPrefs.GetInt(PlayerState,0);
			if(CurrentPlayer == 0){
				State = 1;
			}
			if(State == 0){
				SelectLabel.SetActive(false);
				SelectCoin.SetActive(true);
			}else{
				SelectLabel.SetActive(true);
				SelectCoin.SetActive(false);
			}
		}
	}
	
	public void ClickButton(){
		string PlayerState = "CurrentPlayerState" + CurrentPlayer.ToString();
		int State = PlayerPrefs.GetInt(PlayerState,0);
		// Dragon 0 is always owned, as SetButtonState shows it.
		if(CurrentPlayer == 0){
			State = 1;
		}
		if(State == 0){
			int Coins = GameData.GetCoins();
			// Buying needs at least 500 coins; with fewer, the no-coins panel opens through
			// TalkingSceneControl and nothing is saved.
			if(Coins>=500){
				GameData.SetCoins(-500);
				CoinText.text = GameData.GetCoins().ToString();
				PlayerPrefs.SetInt(PlayerState,1);
				PlayerPrefs.SetInt("CurrentPlayerType",CurrentPlayer);
				PlayerRender.SetPlayerRender(CurrentPlayer);
			}else
			{
				Control.ShowNoCoins();
			}
		}else
		{
			PlayerPrefs.SetInt("CurrentPlayerType",CurrentPlayer);
			PlayerRender.SetPlayerRender(CurrentPlayer);
		}
		// Redrawn after either branch, so a chosen dragon now shows the current marker and a
		// failed purchase keeps its price.
		SetButtonState();
	}
}

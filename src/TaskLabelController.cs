/*
 * Prepares a level's task display: it activates the task labels that belong to the current game
 * level, spawns that level's target prefab from Resources and lays out the grid. It also hands out
 * unused health-bar followers from a fixed pool through GetBlood.
 */
using UnityEngine;

public class TaskLabelController : MonoBehaviour {

    public GameObject CoinLabel;
    public GameObject EggLabel;
    public GameObject HouseLabel;
    public GameObject MonsterLabel;
    public GameObject BuoyLabel;
    public GameObject TreeLabel;
    public GameObject ChickLabel;
    public GameObject TentLabel;
    public GameObject UmbrellaLabel;
    public GameObject CloudLabel;
    public GameObject BoatLabel;
    public GameObject HotAirBallonLabel;
    public GameObject FruitCartLabel;
    public GameObject PiggyLabel;
    public UIGrid GridSet;
    private string LevelPath;
    public BloodSlideFollow[] Bloods;
    
    
    // Use this for initialization
	void Start () {
        // Levels 1 to 8 each choose a target prefab path and two to four labels; for example,
        // level 2 shows the Coin, Tree, Buoy and Monster labels.
        switch (GameData.CurrentGameLevel)
        {
            case 1:
                LevelPath = "LeveTarget/Level1";
                CoinLabel.SetActive(true);
                EggLabel.SetActive(true);
                HouseLabel.SetActive(true);
                break;
            case 2:
                LevelPath = "LeveTarget/Level2";
                CoinLabel.SetActive(true);
                TreeLabel.SetActive(true);
                BuoyLabel.SetActive(true);
                MonsterLabel.SetActive(true);
                break;
            case 3:
                LevelPath = "LeveTarget/Level3";
                ChickLabel.SetActive(true);
                UmbrellaLabel.SetActive(true);
                HouseLabel.SetActive(true);
                break;
            case 4:
                LevelPath = "LeveTarget/Level4";
                MonsterLabel.SetActive(true);
                TreeLabel.SetActive(true);
                CloudLabel.SetActive(true);
                BoatLabel.SetActive(true);
                break;
            case 5:
                LevelPath = "LeveTarget/Level5";
                CoinLabel.SetActive(true);
                TreeLabel.SetActive(true);
                HotAirBallonLabel.SetActive(true);
                FruitCartLabel.SetActive(true);
                break;
            case 6:
                LevelPath = "LeveTarget/Level6";
                TentLabel.SetActive(true);
                TreeLabel.SetActive(true);
                PiggyLabel.SetActive(true);
                break;
            case 7:
                LevelPath = "LeveTarget/Level7";
                CloudLabel.SetActive(true);
                MonsterLabel.SetActive(true);
                CoinLabel.SetActive(true);
                HouseLabel.SetActive(true);
                break;
            case 8:
                LevelPath = "LeveTarget/Level8";
                MonsterLabel.SetActive(true);
                TreeLabel.SetActive(true);
                break;
        }
        // The prefab is spawned at the world origin with no rotation, so the targets' positions
        // come from the prefab's own layout.
        GameObject TargetPrefab = Resources.Load(LevelPath) as GameObject;
        GameObject.Instantiate(TargetPrefab, Vector3.zero, Quaternion.identity);
        // Repositioned after the labels are turned on, so the grid arranges the entries just
        // activated.
        GridSet.Reposition();
	}

    void OnDestroy()
    { 
        // Frees assets loaded through Resources, such as the level prefab, once nothing references
        // them.
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Returns the first pool entry that exists and is inactive, or null when every entry is active
    /// or destroyed.
    /// </summary>
    public BloodSlideFollow GetBlood()
    {
        for (int i = 0; i < Bloods.Length; i++)
        {
            if (Bloods[i])
            {
                if (!Bloods[i].gameObject.activeSelf)
                {
                    return Bloods[i];
                }
            }
        } 
        return null;
    }
}

/*
 * Tracks what the dragon collects or destroys in a level and reports each item to listeners
 * through the AddCollection delegate. A trigger contact with a tagged pickup destroys the pickup,
 * notifies listeners, and plays sound and an effect through the WalkSceneControl and SpawnControl
 * singletons; destroyed structures arrive through DestroyTask instead. Each task entry calls
 * TaskCompleteCount when its quota is met, and once the count reaches the level's task total the
 * completion panel is shown. Fire damage values are recomputed from the player's level each time
 * the object is enabled.
 */
using UnityEngine;

public class TaskController : MonoBehaviour {

    public static TaskController Instance;
    public delegate void HandleEvent(DestroyObjectsType type);

    public HandleEvent AddCollection;
    public UIGrid GridSet;
    public int FiraBallDamage;
    public float FiraBreathDamage;
    private int CompleteCount = 0;

    void OnEnable()
    {
        // Only the first enabled instance is kept; later ones leave Instance pointing at it.
        if (Instance == null)
        {
            Instance = this;
        }
        int CurrentLevel = GameData.GetPlayerLevel(GameData.GetPlayerType());
        // Damage grows linearly with level. For example, with CommonDamage 10, DamagePerLevel 5
        // and level 3, fireball damage is 10 + 3*5 = 25.
        FiraBallDamage = GameData.CommonDamage +CurrentLevel*GameData.DamagePerLevel;
        // Breath damage starts at 0.5 and adds 0.1 per level, so level 3 gives 0.8.
        FiraBreathDamage = 0.5f + CurrentLevel * 0.1f;
    }

    void OnTriggerEnter(Collider col)
    {
        // Tags not listed here match no case, and the contact is ignored.
        switch (col.tag)
        {
            case "Coin":
                Destroy(col.gameObject);
                // The delegate is null when no task entry is subscribed, so each call is guarded.
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Coin);
                }
                // Only coins add to the coin total and play the coin sound; every other pickup
                // plays the general collect sound.
                WalkSceneControl.Instance.AddCoins();
                WalkSceneControl.Instance.CollectCoinsAudio();
                SpawnControl.Instance.SpawnCoinEffect(col.transform.position);
                break;
            case "Egg":
                Destroy(col.gameObject);
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Eggs);
                }
                WalkSceneControl.Instance.CollectAudio();
                // Egg and Piggy pickups place the effect 0.6 units above the pickup's position.
                SpawnControl.Instance.SpawnCoinEffect(col.transform.position + new Vector3(0, 0.6f, 0));
                break;
            case "Buyo":
                Destroy(col.gameObject);
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Buoy);
                }
                WalkSceneControl.Instance.CollectAudio();
                SpawnControl.Instance.SpawnCoinEffect(col.transform.position);
                break;
            case "Chick":
                Destroy(col.gameObject);
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Chick);
                }
                WalkSceneControl.Instance.CollectAudio();
                SpawnControl.Instance.SpawnCoinEffect(col.transform.position);
                break;
            case "Cloud":
                Destroy(col.gameObject);
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Cloud);
                }
                WalkSceneControl.Instance.CollectAudio();
                SpawnControl.Instance.SpawnCoinEffect(col.transform.position);
                break;
            case "Piggy":
                Destroy(col.gameObject);
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Piggy);
                }
                WalkSceneControl.Instance.CollectAudio();
                SpawnControl.Instance.SpawnCoinEffect(col.transform.position + new Vector3(0, 0.6f, 0));
                break;
        }
    }

    /// <summary>
    /// Forwards the destroyed type to listeners unchanged. A type outside these eight cases, such
    /// as Coin, is dropped.
    /// </summary>
    public void DestroyTask(DestroyObjectsType type)
    {
        switch (type)
        {
            case DestroyObjectsType.House:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.House);
                }
                break;
            case DestroyObjectsType.Monster:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Monster);
                }
                break;
            case DestroyObjectsType.Tent:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Tent);
                }
                break;
            case DestroyObjectsType.Umbrella:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Umbrella);
                }
                break;
            case DestroyObjectsType.Boat:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Boat);
                }
                break;
            case DestroyObjectsType.Tree:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.Tree);
                }
                break;
            case DestroyObjectsType.HotAirBalloon:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.HotAirBalloon);
                }
                break;
            case DestroyObjectsType.FruitCartShop:
                if (AddCollection != null)
                {
                    AddCollection(DestroyObjectsType.FruitCartShop);
                }
                break;
        }
    }

    public void TaskCompleteCount()
    {
        // The grid is repositioned because the finished task entry has just hidden itself.
        GridSet.Reposition();
        CompleteCount++;
        // CurrentGameLevel is 1-based, so level 3 reads TaskCount[2]. Every call at or past that
        // total calls ShowCompeltePanel.
        if (CompleteCount >= GameData.TaskCount[GameData.CurrentGameLevel-1])
        {
            WalkSceneControl.Instance.ShowCompeltePanel();
        }
    }
}

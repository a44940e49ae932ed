/*
 * Shows progress toward one task type as a count over a quota, and marks the task done when the
 * quota is reached. Start subscribes to TaskController.Instance.AddCollection, which needs
 * TaskController enabled first, then reads the quota and picks a level-specific icon.
 * OnCollectionAdd counts matching events; on reaching the quota it hides the entry and reports to
 * TaskCompleteCount.
 */
using UnityEngine;

public class TaskNumberSet : MonoBehaviour {
	public DestroyObjectsType CurrentType;
	private int currentNumber = 0;
	private int maxNumber = 0;
	public UILabel currentLabel;
	public UILabel maxLabel;
	private bool IsCollectEnough=false;
    public GameObject[] TaskSprites;

	
	// Use this for initialization
	void Start () {
		TaskController.Instance.AddCollection += OnCollectionAdd;
		maxNumber = GameData.GetTaskMaxNumber(CurrentType);
		currentLabel.text = currentNumber.ToString();
		maxLabel.text = "/"+maxNumber.ToString();

        // House and Tree use icon 0 on levels 1 and 2 and icon 1 after that. Monster picks one of
        // four icons for levels 2, 4, 7 and 8, and shows none on other levels.
        if (CurrentType == DestroyObjectsType.House)
        {
            if (GameData.CurrentGameLevel <= 2)
            {
                TaskSprites[0].SetActive(true);
            }
            else
            {
                TaskSprites[1].SetActive(true);
            }
        }
        else if (CurrentType == DestroyObjectsType.Monster)
        {
            if (GameData.CurrentGameLevel == 2)
            {
                TaskSprites[0].SetActive(true);
            }
            else if (GameData.CurrentGameLevel == 4)
            {
                TaskSprites[1].SetActive(true);
            }
            else if (GameData.CurrentGameLevel == 7)
            {
                TaskSprites[2].SetActive(true);
            }
            else if (GameData.CurrentGameLevel == 8)
            {
                TaskSprites[3].SetActive(true);
            }
        }
        else if (CurrentType == DestroyObjectsType.Tree)
        {
            if (GameData.CurrentGameLevel <= 2)
            {
                TaskSprites[0].SetActive(true);
            }
            else
            {
                TaskSprites[1].SetActive(true);
            }
        }
		
	}

	void OnCollectionAdd(DestroyObjectsType type)
	{
		// Events for other types, or events arriving after the quota is met, leave the count
		// unchanged.
		if(CurrentType == type && currentNumber < maxNumber)
		{
			currentNumber++;
			if(currentNumber >= maxNumber)
			{
				if(!IsCollectEnough){
					// Deactivating runs OnDisable, which unsubscribes, so this entry gets no
					// further events; IsCollectEnough keeps completion reported once. For example,
					// with a quota of 3, the third matching event hides the entry and calls
					// TaskCompleteCount.
					gameObject.SetActive(false);
					TaskController.Instance.TaskCompleteCount();
					IsCollectEnough = true;
				}
                currentNumber = maxNumber;
			}
			currentLabel.text =currentNumber.ToString();
		}
		
	}
	
	void OnDisable () {
		TaskController.Instance.AddCollection -= OnCollectionAdd;
	}
}

/*
 * Holds one status from a three-value enum and exposes the most recently awakened instance through
 * a static field and GetSingleton.
 */
using UnityEngine;

public class StatusController : MonoBehaviour {
    public static StatusController instance;
	public enum EnumStatus
	{
		WANTEAT,
		WANTSLEEP,
		NOTHAPPY
	}
    public EnumStatus _CurrentStatus;


	void Awake () {
        instance = this;
    }
	// Update is called once per frame
	void Update () {
        
    }

    public static StatusController GetSingleton()
    {
        return instance;
    }
}

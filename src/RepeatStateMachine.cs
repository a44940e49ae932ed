/*
 * Holds a state that other code sets; the host traces each change it sees after a command.
 */
using UnityEngine;

public class RepeatStateMachine : MonoBehaviour {

	public enum AnimalsStates {
		Idle,
		PlayAction,
		Stop
	}

	public AnimalsStates currentState;
}

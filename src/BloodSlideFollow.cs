/*
 * An empty script: it gives the blood objects it is on no fields or behaviour.
 */
using UnityEngine;

public class BloodSlideFollow : MonoBehaviour {
}

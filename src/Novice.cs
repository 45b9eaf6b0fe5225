/*
 * Holds the accurate-hit flag that ImageEffect sets and reads for each prompt.
 */
using UnityEngine;

public class Novice : MonoBehaviour {

    public  bool iSaccurateHitTime;

}

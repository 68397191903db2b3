/*
 * Static level number and kill counts, read and set by other scripts.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {

	public static int level_no;
	public static int soldier_killed;
	public static int humvee_destroyed;
	public static int heli_destroyed;
}

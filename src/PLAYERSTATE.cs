using UnityEngine;

/// <summary>
/// This is the player's movement state. UIManager checks PlayerContronller.PLAYERSTATE, the
/// fuller form, for DIE to decide whether pausing is allowed.
/// </summary>
public enum PLAYERSTATE {
	AUTORUN,
	JUMPING,
	DIE,
	COUCH
}

/*
 * Defines a left-or-right direction and stores one on each obstacle.
 */
using UnityEngine;

public enum MoveDirection {
	Left, Right
}

public partial class JumperObstacle : MonoBehaviour {

    public MoveDirection moveDirection;
}

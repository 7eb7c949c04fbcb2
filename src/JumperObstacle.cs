using UnityEngine;

public enum JumperMoveSpeeds {
	Fast = 10,
	Medium = 7,
	Slow = 4
}

public enum MoveDirection {
	Left, Right
}

public class JumperObstacle : MonoBehaviour {

    public JumperMoveSpeeds moveSpeed;
    public MoveDirection moveDirection;
}

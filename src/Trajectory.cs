/*
 * Keeps enemy and moving-barrier references, a length and a frame time, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Trajectory : MonoBehaviour
{
    public Enemy enemyData;
    public MovingBarier barierData;
    public int length = 200;
    private float frameTime = 0.016666668f;
}

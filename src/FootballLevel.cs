/*
 * Root of a level prefab, naming the player that starts with the ball.
 */
using UnityEngine;

public class FootballLevel : MonoBehaviour
{
    public Player player;
}

/*
 * Runs the space minigame each frame: it spawns enemies and projectiles on fixed intervals, turns
 * a press on the UI element tagged "Joystick" into a drag of the knob, and moves the player by the
 * knob's offset. The knob's local position is the only link between input and movement, so
 * anything else that moves transformJoystick also steers the player.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SpaceController : MonoBehaviour
{
    public Transform playerTransform, playerFirePoint, transformJoystick;
    public GraphicRaycaster uiRaycaster;
    public EventSystem uiEventSystem;
    public float playerSpeed, joystickDistance = 128f, fireRate = .5f, enemyRate = 1f;
    /// <summary>
    /// True from a press that landed on the joystick until the mouse button is released.
    /// </summary>
    bool joystickClicked;
    public GameObject prefabProjectile, prefabEnemy;
    private float fireTimer, enemyTimer;
    public Transform[] enemySpawns;

    private void Update()
    {
        enemyTimer += Time.deltaTime;
        if (enemyTimer >= enemyRate)
        {
            // Subtracting rather than zeroing keeps the leftover time, so enemies spawn on average
            // once per enemyRate, with at most one per frame.
            enemyTimer -= enemyRate;
            // Each enemy appears at one randomly chosen spawn point, rotated 90 degrees about z,
            // so enemySpawns must not be empty.
            Instantiate(prefabEnemy, enemySpawns[Random.Range(0, enemySpawns.Length)].position, Quaternion.Euler(0, 0, 90));
        }

        fireTimer += Time.deltaTime;
        if (fireTimer >= fireRate)
        {
            fireTimer -= fireRate;
            Instantiate(prefabProjectile, playerFirePoint.position, Quaternion.identity);
        }

        if (Input.GetMouseButtonDown(0))
        {
            PointerEventData data = new PointerEventData(uiEventSystem);
            data.position = Input.mousePosition;
            List<RaycastResult> results = new List<RaycastResult>();
            // Only the first hit is checked, so another UI element lying over the joystick stops
            // the drag from starting.
            uiRaycaster.Raycast(data, results);
            if (results.Count > 0)
            {
                if (results[0].gameObject.CompareTag("Joystick"))
                    joystickClicked = true;
            }
        }
        if (Input.GetMouseButtonUp(0))
            joystickClicked = false;
        if (joystickClicked)
        {
            transformJoystick.position = Input.mousePosition;
            // Clamps the knob to a circle of radius joystickDistance around its parent: with 128,
            // a local offset of (256, 0) becomes (128, 0).
            transformJoystick.localPosition = transformJoystick.localPosition.normalized * Mathf.Min(joystickDistance, transformJoystick.localPosition.magnitude);
        }
        else
            transformJoystick.localPosition = Vector3.zero;
        if (transformJoystick.localPosition.magnitude > 0)
        {
            Vector3 target = playerTransform.position;
            // Dividing by joystickDistance gives a stick strength from 0 to 1, so a fully pushed
            // knob moves the player playerSpeed units per second.
            target += (transformJoystick.localPosition / joystickDistance) * Time.deltaTime * playerSpeed;

            // Keeps the player inside x -10..10 and y -7..7 in world units.
            target.x = Mathf.Clamp(target.x, -10, 10);
            target.y = Mathf.Clamp(target.y, -7f, 7f);

            playerTransform.position = target;
        }
    }
}

/*
 * Marks the place of the room's panel ad. Panel ads are shown and hidden by the ad service, so this
 * component has no behaviour of its own.
 */
using UnityEngine;

namespace CalneNor
{
    public class PanelAdController : MonoBehaviour
    {
    }
}

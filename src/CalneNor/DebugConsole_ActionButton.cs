/*
 * Counts consecutive presses that land on this element in a shared static counter. A press
 * anywhere else sets it back to zero, and so do Start and Reset.
 */
using UnityEngine;

namespace CalneNor
{
    public class DebugConsole_ActionButton : MonoBehaviour
    {
        private RectTransform rect_transform;

        public static int actions_couted { get; private set; }

        void Start()
        {
            actions_couted = 0;
            rect_transform = transform.GetComponent<RectTransform>();
        }

        public static void Reset()
        {
            actions_couted = 0;
        }

        void Update()
        {
            // count action touches
            if (Input.GetMouseButtonDown(0))
            {
                // Treats position as the top-left corner: at (10, 200) with size (50, 40), presses
                // count strictly inside x 10–60, y 160–200.
                if (transform.position.x < Input.mousePosition.x && Input.mousePosition.x < transform.position.x + rect_transform.sizeDelta.x
                     && transform.position.y - rect_transform.sizeDelta.y < Input.mousePosition.y && Input.mousePosition.y < transform.position.y)
                {
                    actions_couted++;
                }
                else
                {
                    actions_couted = 0;
                }
            }
        }

    }
}

/*
 * Shows, hides and places the layer children of a background chunk each frame relative to the
 * jumper's current chunk. Child i is treated as layer i, so the object needs at least as many
 * children as layers. In normal mode a chunk is active only within visibilityDistance chunks of
 * the jumper; in handOverHand mode it never deactivates and instead jumps ahead by twice that
 * distance once it falls behind, reusing the same object.
 */
using System;
using UnityEngine;

[Serializable]
public class BackgroundLayer
{
    /// <summary>
    /// distance scales a layer's computed height; distanceFromCam becomes its local z.
    /// </summary>
    public float distance = 5f, distanceFromCam = 25f;
}

public class BackgroundChunk : MonoBehaviour {

    public BackgroundLayer[] layers;

    public float realY;
    public int chunkIndex;

    bool active;

    public bool handOverHand;
    public int visibilityDistance = 2;

    void Update () {

        JumperControllerV2 jumper = JumperControllerV2.instance;
        Camera cam = jumper.gameCamera;

        int layersCount = layers.Length;

        if (!handOverHand)
        {
            if (chunkIndex >= jumper.chunkIndex - visibilityDistance && chunkIndex <= jumper.chunkIndex + visibilityDistance)
            {
                if (!active)
                {
                    active = true;
                    for (int i = 0; i < layersCount; i++)
                    {
                        transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
            else if (active)
            {
                active = false;
                for (int i = 0; i < layersCount; ++i)
                {
                    transform.GetChild(i).gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (chunkIndex >= jumper.chunkIndex - visibilityDistance)
            {
                if (!active)
                {
                    active = true;
                    for (int i = 0; i < layersCount; i++)
                    {
                        transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }

            // With visibilityDistance 2 and the jumper at chunk 7, a chunk at index 5 moves to 9.
            if (chunkIndex <= jumper.chunkIndex - visibilityDistance)
            {
                chunkIndex += visibilityDistance * 2;
            }
        }

        if (active)
        {
            for (int i = 0; i < layersCount; ++i)
            {
                Transform child = transform.GetChild(i);
                // Camera y 3, jumper chunk 5, this chunk 4, repositionDistance 10 and layer
                // distance 0.5 give (3 + 10) × 0.5 = 6.5.
                float childY = (cam.transform.position.y + (jumper.chunkIndex - chunkIndex) * jumper.repositionDistance) * layers[i].distance;
                child.localPosition = new Vector3(0, childY, layers[i].distanceFromCam);
            }
        }
    }
}

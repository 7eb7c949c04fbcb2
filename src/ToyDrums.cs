/*
 * Drum toy that reuses ToyXylophone's behaviour and adds no members of its own.
 */
using UnityEngine;

public class ToyDrums : ToyXylophone
{
}

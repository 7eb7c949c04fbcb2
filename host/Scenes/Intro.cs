// Scene 0, CalneNorIntro: the splash.
using UnityEngine;

public static partial class SceneBuilders
{
    static class Intro
    {
        public static void Build()
        {
            new GameObject("Main Camera") { tag = "MainCamera" };
        }
    }
}

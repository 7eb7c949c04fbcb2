// Scene 0, CalneNorIntro: the splash. ApplicationScene (a WJApplication) starts the SDK layer and, after its timed
// progress bar on "Canvas", loads "Game" by itself. CalneNor.CalneNor and MTUtils make themselves when first asked.
// The ad SDK's receiving object ElmeToEvents (an ElmeTo, kept across scenes) wakes before ApplicationScene, whose
// start has AdServices make CalneNorWrapper, which reads ElmeTo.instance. AnalyticsWrapper keeps itself across scenes.
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    static class Intro
    {
        public static void Build()
        {
            global::Build.Camera("Main Camera", new Vector3(0, 0, -10), 5);

            new GameObject("ElmeToEvents").AddComponent<ElmeTo>();
            new GameObject("AnalyticsWrapper").AddComponent<AnalyticsWrapper>();

            // ApplicationScene destroys these three of its own object's components when it leaves.
            var app = new GameObject("Application");
            app.AddComponent<WJSound2D>();
            app.AddComponent<AudioSource>();
            app.AddComponent<AudioListener>();
            app.AddComponent<ApplicationScene>();

            // Found by name in ApplicationScene.InitPress.
            var canvas = global::Build.Canvas("Canvas");
            var launch = canvas.gameObject.AddComponent<LaunchSceneScript>();
            var bar = global::Build.Image("ProgressBar", canvas.transform, new Vector2(0, -400), new Vector2(1200, 40));
            bar.fillAmount = 0;
            launch.progressBar = bar;
        }
    }
}

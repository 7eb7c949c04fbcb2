// Scene "Space" (no entry in `enum Scenes`): the shooter. A drag on the UI joystick (tag "Joystick") moves the ship;
// it fires on its own; enemies come from the right on sine paths and die when a projectile meets them.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static partial class SceneBuilders
{
    static class Space
    {
        public static void Build()
        {
            B.Camera("Main Camera", new Vector3(0f, 0f, -10f), 8f); // shows the ship's whole range (x -10..10, y -7..7)
            var space = B.Go<SpaceController>("SpaceController");
            space.playerTransform = B.Go<SpriteRenderer>("Ship", null, new Vector3(-8f, 0f, 0f)).transform;
            space.playerFirePoint = B.Go("FirePoint", space.playerTransform, new Vector3(1f, 0f, 0f)).transform;
            space.playerSpeed = 10f; // units a second at full stick: a plain value
            space.enemySpawns = new Transform[3];
            for (int i = 0; i < 3; i++) space.enemySpawns[i] = B.Go("EnemySpawn" + i, null, new Vector3(16f, 4f - 4f * i, 0f)).transform;

            // Projectiles carry the dynamic body (without gravity) that a collision needs; they keep the code's speed.
            var projectile = B.Go<SpaceProjectile>("Projectile");
            projectile.gameObject.tag = "Projectile";
            projectile.gameObject.AddComponent<SpriteRenderer>();
            projectile.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.2f);
            projectile.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
            space.prefabProjectile = B.Prefab(projectile.gameObject);
            var enemy = B.Go<SpaceEnemy>("Enemy");
            enemy.moveSpeed = 3f; // plain values
            enemy.yFreq = 2f;
            enemy.yAmplitude = 2f;
            enemy.gameObject.AddComponent<SpriteRenderer>();
            enemy.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            space.prefabEnemy = B.Prefab(enemy.gameObject);

            space.uiEventSystem = B.EventSystem();
            var canvas = B.Canvas("Canvas");
            space.uiRaycaster = canvas.GetComponent<GraphicRaycaster>();
            var joystick = B.Image("Joystick", canvas.transform, new Vector2(-700f, -300f), new Vector2(256f, 256f));
            joystick.gameObject.tag = "Joystick";
            var knob = B.Image("Knob", joystick.transform, Vector2.zero, new Vector2(128f, 128f));
            knob.raycastTarget = false; // a press on the knob reaches the joystick under it
            space.transformJoystick = knob.transform;
        }
    }
}

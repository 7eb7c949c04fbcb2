// Scene "Mountain" (no entry in `enum Scenes`): the runner. MountainGenerator lays hills as EdgeCollider2D chunks;
// PlayerController's body runs on them, a held press jumps (on the ground) or dives (in the air), and a head-on
// hit faster than 20 ends the run; a tap then loads scene 0.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static partial class SceneBuilders
{
    static class Mountain
    {
        const int playerLayer = 8; // kept out of maskGround, so the ground test does not find the runner itself

        public static void Build()
        {
            var cam = B.Camera("Main Camera", new Vector3(0f, 10f, -10f), 10f);
            // The runner starts just above the first slope (it rises from `pos`); its ball is smaller than the 0.9 of
            // the ground test. Drag stands for the friction that the stand-in lacks (top speed runForce / drag).
            var player = B.Go<PlayerController>("Player", null, new Vector3(-18f, 24f, 0f));
            player.gameObject.layer = playerLayer;
            player.body = player.gameObject.AddComponent<Rigidbody2D>();
            player.body.drag = 0.4f;
            player.gameObject.AddComponent<CircleCollider2D>().radius = 0.8f;
            player.bodyTransform = B.Go<SpriteRenderer>("Body", player.transform).transform;
            player.cam = cam;
            player.maskGround = 1 << 0; // the chunks' layer (Default)
            player.runForce = 10f; // plain values
            player.jumpForce = new Vector2(0f, 600f); // a force: one frame on the ground (a tap) jumps
            player.diveForce = new Vector2(0f, -100f);

            var mountain = B.Go<MountainGenerator>("Mountain");
            mountain.tPlayer = player.transform;
            mountain.player = player;
            mountain.matMountain = B.Asset<Material>("Mountain");
            // Hills between 45 degrees up and 45 degrees down, turning every 20 to 60 points, from (-20, 20): plain values.
            mountain.pos = new Vector2(-20f, 20f);
            mountain.angleLimit = new Vector2(-135f, -45f);
            mountain.turnMinLength = 20;
            mountain.turnMaxLength = 60;
            // A new chunk is laid when the runner is within three chunk lengths of the end; with the code's 4 chunks
            // the one rebuilt would be the one under the runner, so the scene keeps one more.
            mountain.chunkCount = 5;

            var canvas = B.Canvas("Canvas").transform;
            mountain.textScore = B.Text("Score", canvas, "0", new Vector2(0f, 450f), new Vector2(400f, 100f));
        }
    }
}

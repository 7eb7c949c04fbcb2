// Registers one builder per scene of the game's `enum Scenes`, then the mini-games that have no entry there.
using UnityEngine.StandIn;

public static partial class SceneBuilders
{
    static readonly string[] names = { "CalneNorIntro", "Game", "Jumper", "Drawing", "Basketball", "PostCard", "Football", "Torvilor" };

    public static void Register()
    {
        Engine.RegisterScene(0, names[0], Intro.Build);
        Engine.RegisterScene(1, names[1], Game.Build);
        Engine.RegisterScene(2, names[2], Jumper.Build);
        Engine.RegisterScene(3, names[3], Drawing.Build);
        Engine.RegisterScene(4, names[4], Basketball.Build);
        Engine.RegisterScene(5, names[5], PostCard.Build);
        Engine.RegisterScene(6, names[6], Football.Build);
        Engine.RegisterScene(7, names[7], Torvilor.Build);
        Engine.RegisterScene(8, "Sequence", SequenceScene.Build);
        Engine.RegisterScene(9, "Space", Space.Build);
        Engine.RegisterScene(10, "Mountain", Mountain.Build);
    }

    /// The start's `scene NAME`: loads a registered scene by name at the end of the frame.
    public static bool Load(string name)
    {
        int index = Engine.SceneIndex(name);
        if (index < 0) return false;
        UnityEngine.SceneManagement.SceneManager.LoadScene(index);
        Engine.RunFrames(1);
        return true;
    }
}

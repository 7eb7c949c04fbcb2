// Scene 1, Game: the pet room. Its parts are built in GameRoom.cs (World, cameras, input, the room, animals and
// their prefabs), GameUi.cs (canvases, menus, popups, shop, store, games list, coins bar) and GameToys.cs (the toys).
using UnityEngine;

public static partial class SceneBuilders
{
    static partial class Game
    {
        /// The scene's World, made first; the other parts hang their objects on it.
        static World world;

        public static void Build()
        {
            Room();
            Ui();
            Toys();
        }

        static partial void Room();
        static partial void Ui();
        static partial void Toys();
    }
}

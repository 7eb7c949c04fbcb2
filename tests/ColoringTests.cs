using System.IO;
using System.Linq;
using CalneNor;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

public class ColoringTests
{
    /// A player with an adult cat (it unlocks the Coloring game) goes from the room's games list into it.
    static ColoringController Enter()
    {
        Play.Launch();
        Play.OpenGame("cat", "GameDrawing");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        return ColoringController.instance;
    }

    /// A pixel of a part's painting (its render texture), read as Unity reads one.
    static string Pixel(string part)
    {
        RenderTexture.active = GameObject.Find(part).GetComponent<ColoringPart>().rt;
        var texture = new Texture2D(1, 1);
        texture.ReadPixels(new Rect(10, 10, 1, 1), 0, 0);
        RenderTexture.active = null;
        return Bytes(texture.GetPixel(0, 0));
    }

    /// A colour as the 8-bit values a texture keeps.
    static string Bytes(Color c) => string.Join(",", new[] { c.r, c.g, c.b, c.a }.Select(v => Mathf.RoundToInt(v * 255f)));

    /// Reward coins spawned in the room so far (CoinSpawner numbers each).
    static int CoinsSpawned() => SavedData.GetInt("GlobalCoinId", 0);

    [Fact]
    public void A_locked_picture_opens_through_the_video_and_Done_hangs_the_painting_in_the_room_with_its_coin()
    {
        var c = Enter();
        Play.Do("tap PictureButton5", "wait 1.5");
        Assert.False(c.pictureLocks[5]);
        Assert.True(c.pictures[5].activeSelf);
        Play.Do("tap BtnBucket", "tap Part0", "tap BtnBrush", "drag Part1 Part3");
        Assert.Equal(Bytes(c.drawColor), Pixel("Part0"));
        int coins = CoinsSpawned();
        Play.Do("tap BtnDone", "wait 2");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Picture5.png")));
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Play.Do("wait 2");
        var painting = GameObject.Find("Painting5").GetComponent<Painting>();
        Assert.Equal(400, painting.rend.material.mainTexture.width);
        Assert.Equal(coins + 1, CoinsSpawned());
        Assert.Empty(Engine.errors);
    }

    // The bucket fills a part with the chosen colour, Clear whitens them; leaving through back-to-room pays a
    // coin per 30 s spent painting (at most 10), plus the one every new painting brings.
    [Fact]
    public void The_bucket_fills_with_the_chosen_colour_and_time_spent_pays_coins_up_to_ten()
    {
        var c = Enter();
        Play.Do("tap PictureButton0", "tap BtnBucket", "tap Part0");
        Assert.Equal(Bytes(c.colorsList[7]), Pixel("Part0"));
        Play.Do("tap 1720 760", "tap Part1");  // the first colour of the palette
        Assert.Equal(Bytes(c.colorsList[0]), Pixel("Part1"));
        Assert.Equal(Bytes(Color.white), Pixel("Part2"));
        Play.Do("tap BtnBrush", "tap Part2");  // the brush fills nothing
        Assert.Equal(Bytes(Color.white), Pixel("Part2"));
        Play.Do("tap BtnClear");
        Assert.Equal(Bytes(Color.white), Pixel("Part0"));
        Assert.Equal(Bytes(Color.white), Pixel("Part1"));

        Play.Do("wait 95");
        int coins = CoinsSpawned();
        Play.Do("tap BtnBackGame");
        Assert.Equal(3, SavedData.GetInt("CoinsFromPainting"));
        Play.Do("wait 3");
        Assert.Equal(coins + 4, CoinsSpawned());
        Assert.Equal(0, SavedData.GetInt("CoinsFromPainting"));

        Play.Do("tap ButtonGames", "wait 1", "tap GameDrawing", "wait 2", "tap PictureButton1", "wait 331", "tap BtnBackGame");
        Assert.Equal(10, SavedData.GetInt("CoinsFromPainting"));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Picture1.png")));
        Assert.Empty(Engine.errors);
    }
}

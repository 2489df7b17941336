/*
 * xUnit tests that drive the game's scripts through the stub engine. Each builds a scene with
 * Scenes, runs frames of 1/16 s and checks the objects, saved prefs and statics the scripts
 * change. Before each test the constructor wipes PlayerPrefs and resets BombBall and canSpawn, so
 * every test starts with no saved money, level or character. Saved values are set before a scene's
 * first frame, since the scripts act only once frames run.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// One class, so the tests that share PlayerPrefs, the frame loop and Time run one at a time.
public class GameTests {
    /// <summary>
    /// The expected y rotation of each of the nine platform prefabs, by index, matched in
    /// AssertPlatforms.
    /// </summary>
    static readonly float[] Angles = { 44, -7, 108, 151, 44, -7, 108, 151, 0 };

    public GameTests() {
        // xUnit builds a new instance for each test, so this runs before every one; DeleteAll also
        // rewrites the file empty.
        PlayerPrefs.DeleteAll();
        Player.BombBall = false;
        UpdateTarget.canSpawn = true;
    }

    static void Frames(int count) {
        for (int i = 0; i < count; i++) Engine.RunFrame(1 / 16f);
    }

    static CharacterSelection OpenShop() {
        CharacterSelection shop = Scenes.Shop();
        Frames(2);
        return shop;
    }

    static int Shown(GameObject[] characters) => Array.FindIndex(characters, c => c.activeSelf);

    [Fact]
    public void OpenShowsSavedCharacterMoneyAndVolume() {
        CharacterSelection shop = OpenShop();
        Assert.Equal(0, Shown(shop.Character));
        Assert.Equal("0", shop.MoneyTxt.text);
        Assert.Equal(1, AudioListener.volume);
        Assert.True(Advertisement.isInitialized);

        // These are set between the two shops, so only the second shop can show them; music 1 is
        // expected to mute.
        PlayerPrefs.SetInt("SelectedCharacter", 3);
        PlayerPrefs.SetInt("MoneyCount", 70);
        PlayerPrefs.SetInt("music", 1);
        shop = OpenShop();
        Assert.Equal(3, Shown(shop.Character));
        Assert.Equal("70", shop.MoneyTxt.text);
        Assert.Equal(0, AudioListener.volume);
    }

    [Fact]
    public void FrameShowsSelectForOwnedAndPriceWithBuyForUnowned() {
        CharacterSelection shop = OpenShop();
        Assert.True(shop.SelectBtn.gameObject.activeSelf);
        Assert.False(shop.BuyBtn.gameObject.activeSelf || shop.PricePanel.activeSelf);

        shop.NextCharacter();
        // The arrows switch the character at once, but the buttons and price follow only on the
        // next frame.
        Frames(1);
        Assert.True(shop.BuyBtn.gameObject.activeSelf && shop.PricePanel.activeSelf);
        Assert.Equal("$50", shop.CharacterPriceText.text);
        Assert.False(shop.SelectBtn.gameObject.activeSelf);

        // The older key of character 1 is read, but the next frame rereads the current ones.
        PlayerPrefs.SetInt("IsCharacter2Bought?", 1);
        PlayerPrefs.SetInt("MoneyCount", 7);
        shop.CharacterPurchasingResult();
        Frames(1);
        // The frame takes the new money, 7, but Buy stays, since IsCharacterBought?1 is still
        // unset.
        Assert.True(shop.BuyBtn.gameObject.activeSelf);
        Assert.Equal("7", shop.MoneyTxt.text);

        PlayerPrefs.SetInt("IsCharacterBought?1", 1);
        Frames(1);
        Assert.True(shop.SelectBtn.gameObject.activeSelf);
        Assert.False(shop.BuyBtn.gameObject.activeSelf || shop.PricePanel.activeSelf);
    }

    [Fact]
    public void NextAndPreviousStepAndWrapAtBothEnds() {
        CharacterSelection shop = OpenShop();
        // This goes from 0 back to 10, the last of eleven, and from 10 on to 0, without running a
        // frame.
        shop.PreviousCharacter();
        Assert.Equal(10, Shown(shop.Character));
        shop.NextCharacter();
        Assert.Equal(0, Shown(shop.Character));
        shop.NextCharacter();
        Assert.Equal(1, Shown(shop.Character));
        Assert.Single(shop.Character, c => c.activeSelf);
    }

    [Fact]
    public void BuyNeedsTheWholePrice() {
        // One short of character 1's price of 50.
        PlayerPrefs.SetInt("MoneyCount", 49);
        CharacterSelection shop = OpenShop();
        shop.NextCharacter();
        shop.BuyCharacter();
        Assert.True(shop.NotEnoughMoney.activeSelf);
        Assert.False(shop.MenuPanel.activeSelf);
        Assert.Equal(49, PlayerPrefs.GetInt("MoneyCount", 0));
        Assert.Equal(0, PlayerPrefs.GetInt("IsCharacterBought?1", 0));
        Assert.False(shop.audio.isPlaying);

        PlayerPrefs.SetInt("MoneyCount", 50);
        Frames(1);
        shop.BuyCharacter();
        // A default of -1 tells a saved 0 (50 - 50) apart from a missing key.
        Assert.Equal(0, PlayerPrefs.GetInt("MoneyCount", -1));
        Assert.Equal(1, PlayerPrefs.GetInt("IsCharacterBought?1", 0));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCharacter", 0));
        Assert.True(shop.audio.isPlaying);
        Assert.Same(shop.BuySound, shop.audio.clip);
    }

    [Fact]
    public void SelectedCharacterOpensInTheNextShopAndGame() {
        CharacterSelection shop = OpenShop();
        shop.NextCharacter();
        shop.SelectedCharacter();
        Assert.Equal(1, Shown(OpenShop().Character));

        // Building the game unloads the shop; one frame lets the game's behaviours start.
        var game = Scenes.Game();
        Frames(1);
        Assert.Equal(1, Shown(game.Characters.Characters));
    }

    [Fact]
    public void FinishedAdGivesTwentyCoins() {
        PlayerPrefs.SetInt("MoneyCount", 10);
        CharacterSelection shop = OpenShop();
        shop.ShowUnityAd();
        Frames(1);
        // 10 saved plus 20 for the ad; the stub ad finishes inside Show.
        Assert.Equal("30", shop.MoneyTxt.text);
    }

    [Fact]
    public void BackShowsLoadingAndLoadsLevelZero() {
        CharacterSelection shop = OpenShop();
        shop.Back();
        Assert.True(shop.loadingImage.activeSelf);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void TrailShowsOnlyWithCharacterZero() {
        var game = Scenes.Game();
        Frames(1);
        Assert.Equal(0, Shown(game.Characters.Characters));
        Assert.True(game.Characters.trail.activeSelf);

        PlayerPrefs.SetInt("SelectedCharacter", 2);
        game = Scenes.Game();
        Frames(1);
        Assert.Equal(2, Shown(game.Characters.Characters));
        Assert.False(game.Characters.trail.activeSelf);
    }

    [Fact]
    public void BallStartsWithTheMaterialOfTheSavedLevel() {
        PlayerPrefs.SetInt("LevelDone", 3);
        var game = Scenes.Game();
        game.Ball.Fire = null; // a ball with no Fire assigned runs too
        Frames(1);
        Assert.Equal("Level3", game.Ball.GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void BombLookStaysUntilOneSecondAfterTheBombEnds() {
        PlayerPrefs.SetInt("LevelDone", 2);
        var game = Scenes.Game();
        Renderer renderer = game.Ball.GetComponent<Renderer>();
        Player.BombBall = true;
        Frames(1);
        Assert.True(game.Ball.Fire.activeSelf);
        Assert.Equal("Bomb", renderer.sharedMaterial.name);

        // The bomb look is expected to last 16 more frames, exactly one second at 1/16 s, and to
        // end on the 17th.
        Player.BombBall = false;
        Frames(16);
        Assert.True(game.Ball.Fire.activeSelf);
        Assert.Equal("Bomb", renderer.sharedMaterial.name);
        Frames(1);
        Assert.False(game.Ball.Fire.activeSelf);
        Assert.Equal("Level2", renderer.sharedMaterial.name);
    }

    // Every platform: a clone of a prefab up to maxIndex, at the spawner, rotated by its index.
    static void AssertPlatforms(FallingObjectsManager spawner, int count, int maxIndex) {
        Transform tower = spawner.parentObj.transform;
        Assert.Equal(count, tower.childCount);
        for (int i = 0; i < count; i++) {
            Transform platform = tower.GetChild(i);
            // Maps a clone back to its prefab by the name the stub's Instantiate gives; a name
            // that matches none gives -1 and fails InRange.
            int index = Array.FindIndex(spawner.platforms, p => p.name + "(Clone)" == platform.gameObject.name);
            Assert.InRange(index, 0, maxIndex);
            Assert.Equal(Angles[index], platform.rotation.eulerAngles.y);
            Assert.Equal(new Vector3(0.3051436f, 0.00002f, 0.3051436f), platform.localScale);
            Assert.Equal(spawner.transform.position, platform.position);
        }
    }

    [Fact]
    public void SpawnerPlacesAPlatformEverySixTenthsAfterStartWait() {
        // The first platform comes on frame 17. With six tenths between spawns (9.6 frames), the
        // next wait ends on the first frame at or past its due time, frame 27. Spawns then follow
        // every 10 frames, so frames 17 to 127 hold 12.
        FallingObjectsManager spawner = Scenes.Game().Spawner;
        Frames(16);
        AssertPlatforms(spawner, 0, 3);
        Frames(1);
        AssertPlatforms(spawner, 1, 3);
        Frames(9);
        AssertPlatforms(spawner, 1, 3);
        Frames(1);
        AssertPlatforms(spawner, 2, 3);
        Frames(100);
        AssertPlatforms(spawner, 12, 3);
    }

    [Fact]
    public void SpawnerDrawsFromAllNinePlatformsFromLevelFour() {
        PlayerPrefs.SetInt("LevelDone", 5);
        FallingObjectsManager spawner = Scenes.Game().Spawner;
        // The same rhythm, frames 17, 27, … 147, gives 14 platforms; maxIndex 8 lets any of the
        // nine prefabs appear.
        Frames(150);
        AssertPlatforms(spawner, 14, 8);
    }

    [Fact]
    public void SpawnerSkipsWhilePausedAndEndsOnStop() {
        UpdateTarget.canSpawn = false;
        FallingObjectsManager spawner = Scenes.Game().Spawner;
        // 60 paused frames give no platform; the first comes within 10 frames of resuming, and
        // none after stop.
        Frames(60);
        AssertPlatforms(spawner, 0, 3);
        UpdateTarget.canSpawn = true;
        Frames(10);
        AssertPlatforms(spawner, 1, 3);
        spawner.stop = true;
        Frames(60);
        AssertPlatforms(spawner, 1, 3);
    }

    [Fact]
    public void CameraFollowsTheBallDownAndNeverUp() {
        CameraFollow camera = Scenes.Game().Camera;
        Frames(1);
        // The ball starts at 10, above the camera's 8, so the camera stays put.
        Assert.Equal(8, camera.transform.position.y);

        camera.target.position = new Vector3(0, 5, 0);
        Frames(1);
        Assert.Equal(5 + camera.offset, camera.transform.position.y);

        camera.target.position = new Vector3(0, 7, 0);
        Frames(1);
        // The ball rising back to 7 leaves the camera at 5.
        Assert.Equal(5 + camera.offset, camera.transform.position.y);
    }
}

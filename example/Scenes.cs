/*
 * Each builder first calls SceneManager.LoadScene, which drops the earlier scene's behaviours from
 * the frame loop. It then creates the objects and fills in the fields of the behaviours it adds.
 * Nothing runs until Engine.RunFrame, so callers can set prefs or statics after building and
 * before the first frame. Game returns the four behaviours that the example and tests drive or
 * read.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Builds the shop and game scenes as their scene files would: objects and inspector values.</summary>
public static class Scenes {
    public const int ShopLevel = 1, GameLevel = 2;

    /// <summary>
    /// An inactive object keeps any behaviour on it, and its children, out of the frame loop.
    /// </summary>
    static GameObject Make(string name, bool active = true, GameObject parent = null) {
        GameObject made = new GameObject(name);
        made.SetActive(active);
        made.transform.parent = parent?.transform;
        return made;
    }

    /// <summary>
    /// Eleven characters, all hidden; the tests expect the shop or game to show the saved one.
    /// </summary>
    static GameObject[] Characters() => Enumerable.Range(0, 11).Select(i => Make("Character" + i, false)).ToArray();

    public static CharacterSelection Shop() {
        SceneManager.LoadScene(ShopLevel);
        CharacterSelection shop = Make("Shop").AddComponent<CharacterSelection>();
        shop.Character = Characters();
        // Prices are 0, 50, … 500, so character 1 costs 50.
        shop.CharacterPrice = Enumerable.Range(0, 11).Select(i => i * 50).ToArray();
        shop.BuyBtn = Make("BuyBtn").AddComponent<Button>();
        shop.SelectBtn = Make("SelectBtn").AddComponent<Button>();
        shop.PricePanel = Make("PricePanel");
        // It sits under PricePanel, so it is hidden whenever the panel is.
        shop.CharacterPriceText = Make("CharacterPriceText", true, shop.PricePanel).AddComponent<Text>();
        shop.MoneyTxt = Make("MoneyTxt").AddComponent<Text>();
        shop.NotEnoughMoney = Make("NotEnoughMoney", false);
        shop.MenuPanel = Make("MenuPanel");
        shop.loadingImage = Make("loadingImage", false);
        shop.BuySound = new AudioClip { name = "BuySound" };
        shop.audio = Make("Audio").AddComponent<AudioSource>();
        return shop;
    }

    public static (ChangeMaterial Ball, CharacterlToPlayWith Characters, CameraFollow Camera, FallingObjectsManager Spawner) Game() {
        SceneManager.LoadScene(GameLevel);
        GameObject ball = Make("Ball");
        ball.tag = "Player";
        ball.transform.position = new Vector3(0, 10, 0);
        ball.AddComponent<Renderer>();
        ChangeMaterial look = ball.AddComponent<ChangeMaterial>();
        // Level0 to Level7 sit at indexes 0 to 7, then Bomb at index 8.
        look.material = Enumerable.Range(0, 8).Select(i => new Material { name = "Level" + i }).Append(new Material { name = "Bomb" }).ToArray();
        look.Fire = Make("Fire", false, ball);

        CharacterlToPlayWith characters = Make("Characters").AddComponent<CharacterlToPlayWith>();
        characters.Characters = Characters();
        foreach (GameObject character in characters.Characters) character.transform.parent = ball.transform;
        characters.trail = Make("Trail", false, ball);

        GameObject camera = Make("Main Camera");
        camera.transform.position = new Vector3(0, 8, -10);
        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.target = ball.transform;
        follow.offset = 0;

        GameObject spawnerObject = Make("Spawner");
        spawnerObject.transform.position = new Vector3(0, -5, 0);
        FallingObjectsManager spawner = spawnerObject.AddComponent<FallingObjectsManager>();
        spawner.parentObj = Make("Tower");
        spawner.platforms = Enumerable.Range(0, 9).Select(i => new GameObject("Platform" + i)).ToArray();
        // With a wait of one second, the tests expect no platform after 16 frames and the first on
        // the 17th.
        spawner.StartWait = 1;
        return (look, characters, follow, spawner);
    }
}

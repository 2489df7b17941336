// The engine's part: opens the shop, turns each typed command into the button that it names,
// runs a frame and prints what the shop shows.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;

// A sixteenth of a second is exact in binary floating point, so 16 frames make exactly one second
// and Play's 48 frames make three.
const float Frame = 1 / 16f;

CharacterSelection shop = Scenes.Shop();
// Two frames, as OpenShop in the tests runs: the first calls each behaviour's Start, then its
// Update.
Engine.RunFrame(Frame);
Engine.RunFrame(Frame);
Console.WriteLine($"volume {AudioListener.volume} | ads initialized {Advertisement.isInitialized}");
Console.WriteLine(Shown(shop));
string line;
// An empty line gives no words, so FirstOrDefault yields null and the help is printed.
while ((line = Console.ReadLine()) != null) {
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.FirstOrDefault()) {
        case "next": shop.NextCharacter(); break;
        case "previous": shop.PreviousCharacter(); break;
        case "buy": shop.BuyCharacter(); break;
        case "select": shop.SelectedCharacter(); break;
        case "ad": shop.ShowUnityAd(); break;
        case "restore": shop.CharacterPurchasingResult(); break;
        case "back":
            shop.Back();
            Console.WriteLine($"loading image shown {shop.loadingImage.activeSelf} | level {Application.loadedLevel} loaded");
            return;
        case "play":
            // Contains looks at every word, so play pause bomb and play bomb pause do the same.
            Play(words.Contains("bomb"), words.Contains("pause"));
            return;
        default:
            Console.WriteLine("commands: next, previous, buy, select, ad, restore, back, play [bomb] [pause]");
            continue;
    }
    // Printed after a frame, since the tests expect the buttons and money to change only then.
    Engine.RunFrame(Frame);
    Console.WriteLine(Shown(shop));
}

static string Shown(CharacterSelection shop) =>
    $"character {Array.FindIndex(shop.Character, c => c.activeSelf)} | money {shop.MoneyTxt.text}"
    + (shop.PricePanel.activeSelf ? $" | price {shop.CharacterPriceText.text}" : "")
    + (shop.BuyBtn.gameObject.activeSelf ? " | Buy" : "")
    + (shop.SelectBtn.gameObject.activeSelf ? " | Select" : "")
    + (shop.NotEnoughMoney.activeSelf ? " | NotEnoughMoney" : "")
    + (shop.MenuPanel.activeSelf ? " | MenuPanel" : "");

// The menu's Play button: the game scene, three seconds of the ball falling. With "bomb" the ball
// is a bomb for its first second; with "pause" spawning stays paused.
static void Play(bool bomb, bool pause) {
    // Loading the game scene drops the shop's behaviours from the frame loop.
    var game = Scenes.Game();
    Player.BombBall = bomb;
    UpdateTarget.canSpawn = !pause;
    Transform ball = game.Ball.transform, tower = game.Spawner.parentObj.transform;
    float speed = 0;
    for (int frame = 1; frame <= 48; frame++) {
        speed -= 9.81f * Frame;
        // Each frame the speed falls by 9.81/16 and the ball moves by speed/16. After 48 frames
        // the speed is -29.43 and y is 10 - 9.81 × 1176/256 ≈ -35.06.
        ball.position = new Vector3(ball.position.x, ball.position.y + speed * Frame, ball.position.z);
        // Set before the 17th frame runs, so the first 16 frames, one second, run with the bomb.
        if (frame == 17) Player.BombBall = false;
        Engine.RunFrame(Frame);
        if (frame == 1) {
            Console.WriteLine($"character {Array.FindIndex(game.Characters.Characters, c => c.activeSelf)} | trail {game.Characters.trail.activeSelf}");
        }
        // Every eighth frame is half a second, so six lines are printed, from 0.5s to 3s.
        if (frame % 8 == 0) {
            Console.WriteLine($"{frame * Frame}s | ball y {ball.position.y:0.00} | camera y {game.Camera.transform.position.y:0.00}"
                + $" | material {game.Ball.GetComponent<Renderer>().sharedMaterial.name} | Fire {game.Ball.Fire.activeSelf}"
                + $" | platforms {tower.childCount}");
        }
    }
    for (int i = 0; i < tower.childCount; i++) {
        Transform platform = tower.GetChild(i);
        Console.WriteLine($"{platform.gameObject.name} | rotation y {platform.rotation.eulerAngles.y} | scale {platform.localScale}");
    }
}

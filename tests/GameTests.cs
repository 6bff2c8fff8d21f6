/*
 * Each test calls start, which puts a new Player into MenuController, resets the static score and
 * finger state, loads GameScene through SceneManager and returns the one GameScript found after a
 * short wait. The tests then drive the game only through Host: wait advances game time, and
 * command sends touches, lifts and button clicks. After that they read the scene's texts, objects
 * and static counters. hang puts a copy of a fruit prefab under the tree container at the camera's
 * position for the touches to meet. saved reads back the player that MenuController.updatePlayer
 * stored in PlayerPrefs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Tests on GameScene as example/ builds it; the game keeps static state, so one at a time.
public class GameTests {

    /// <summary>
    /// Static fields outlive a scene, so the player, score and finger are set here before the load,
    /// or one test's leftovers would reach the next.
    /// </summary>
    static GameScript start(Player player) {
        MenuController.player = player;
        GameScript.score = 0;
        Input.fingerDown = false;
        SceneManager.onLoad = Host.load;
        SceneManager.LoadScene("GameScene");
        // The stub engine builds a pending scene only at the end of a frame and starts its scripts
        // in the next, so this wait has to span two frames before GameScript can be found.
        Host.wait(2 / 30f);
        return Object.FindObjectsOfType<GameScript>().Single();
    }

    static Player saved() {
        return JsonUtility.FromJson<Player>(PlayerPrefs.GetString("player", ""));
    }

    [Fact]
    public void levelStartSetsTargetTimeMusicWeatherWeaponJokersAndOdds() {
        GameScript game = start(new Player { selectedWeaponId = 1, extraTimeCount = 1 });
        // A level 1 player is expected to face a target of 490 with 60 seconds; weapon id 1 shows
        // the icon weapon2, and one saved extra time keeps that button on.
        Assert.Equal("/490", game.targetText.text);
        Assert.Equal("60", game.timeText.text);
        Assert.True(game.gameMusic.isPlaying);
        Assert.StartsWith("Sounds/game_music_", game.gameMusic.clip.name);
        Assert.StartsWith("Images/gamebg/game_bg_", game.backgroundSprite.sprite.name);
        Assert.NotEqual(game.sun.activeSelf, game.rain.activeSelf);
        Assert.Equal("weapon2", game.weaponIcon.sprite.name);
        Assert.True(game.extraTimeBtn.interactable);
        Assert.Equal(0, game.bananaPossiblity);
        Assert.Equal(14, game.coconutPossiblity);
    }

    [Fact]
    public void climbingAddsTreePartsWithFruitOfTheLevelAndDropsTheOldest() {
        GameScript game = start(new Player());
        Host.wait(9);
        Assert.InRange(game.myCamera.transform.position.y, 45, 46);
        Assert.Equal(3, game.container.childCount);
        // Three children means old tree parts go as new ones come; the newest sits at 65 while the
        // camera is near 45.
        Assert.Equal(65, game.container.GetChild(2).localPosition.y);
        string[] fruit = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(GameScene.fruitNames.Contains).ToArray();
        Assert.NotEmpty(fruit);
        // These four fruits belong to later levels (strawberry appears at level 20 in
        // newFruitIsShownAtItsLevel), so none may hang at level 1.
        Assert.DoesNotContain(fruit, f => f == "banana" || f == "grape" || f == "strawberry" || f == "melon");
    }

    static Fruit hang(GameScript game, Transform prefab) {
        Transform fruit = Object.Instantiate(prefab, game.container);
        fruit.position = game.myCamera.transform.position;
        return fruit.GetComponent<Fruit>();
    }

    [Fact]
    public void cuttingAFruitScoresItOnceCountsItAndPopsUpItsPoints() {
        GameScript game = start(new Player());
        int apples = GameScript.cuttedAppleCount;
        Fruit apple = hang(game, game.apple);
        Host.command("touch 300 400");
        Host.wait(0.5f);
        Assert.Equal(apple.point, GameScript.score);
        Assert.Equal(apple.point.ToString(), game.scoreText.text);
        Assert.Equal(apples + 1, GameScript.cuttedAppleCount);
        Assert.Equal("+" + apple.point, Object.FindObjectsOfType<Point>().Single().GetComponent<UnityEngine.UI.Text>().text);
        // The cut fruit must leave the scene, so the still-held finger cannot score it a second
        // time.
        Assert.DoesNotContain(apple, Object.FindObjectsOfType<Fruit>());
    }

    [Fact]
    public void aBombTakesItsPointsAwayButNeverBelowZero() {
        GameScript game = start(new Player());
        hang(game, game.bomb);
        Host.command("touch 300 400");
        // Checked before any wait: a bomb at score 0 must leave the score at 0 rather than go
        // negative.
        Assert.Equal(0, GameScript.score);
        GameScript.score = 100;
        Fruit bomb = hang(game, game.bomb);
        Host.wait(0.1f);
        // No new touch is sent: the finger from the first touch is still down, so the wait alone
        // lets it meet this bomb, and from 100 it takes exactly the bomb's points.
        Assert.Equal(100 - bomb.point, GameScript.score);
    }

    [Fact]
    public void passingTwoHundredPointsGivesADiamond() {
        GameScript game = start(new Player());
        GameScript.score = 195;
        hang(game, game.apple);
        Host.command("touch 300 400");
        // 195 plus the apple's points crosses 200, so the shown diamond count goes from 0 to 1.
        Host.wait(0.1f);
        Assert.Equal("1", game.diamondText.text);
    }

    [Fact]
    public void timeUpFailsBelowTargetAndPassesAtIt() {
        GameScript game = start(new Player());
        // 62 seconds outlasts the 60 second clock, so the level ends with the score still at 0,
        // below 490.
        Host.wait(62);
        Assert.Equal("0", game.timeText.text);
        Assert.Equal("Level 1 Failed!", game.resultText.text);
        Assert.Equal(Color.red, game.resultText.color);
        Assert.True(game.continueBtn.activeSelf && !game.nextBtn.activeSelf);
        Assert.False(game.melonCount.transform.parent.gameObject.activeSelf);

        game = start(new Player { diamonds = 1 });
        GameScript.score = 490;
        Host.wait(62);
        Assert.Equal("Level 1 Completed!", game.resultText.text);
        Assert.Equal(Color.green, game.resultText.color);
        Assert.True(game.nextBtn.activeSelf && !game.continueBtn.activeSelf);
        Assert.Equal("490", game.resultScoreText.text);
        // The level goes from 1 to 2, and the expected 3 diamonds are the one the player had plus
        // two for 490 points.
        Assert.Equal((2, 3, 490), (saved().level, saved().diamonds, saved().score));
    }

    [Fact]
    public void continueGivesThirtySecondsMore() {
        GameScript game = start(new Player());
        Host.wait(62);
        // Continue adds 30 seconds after time is up, so two seconds later the clock reads 28.
        Host.command("click continue");
        Host.wait(2);
        Assert.False(game.resultPanel.activeSelf);
        Assert.Equal("28", game.timeText.text);
    }

    [Fact]
    public void nextLevelGoesThroughLoadingSceneToTheNewLevel() {
        start(new Player());
        // 500 beats the level 1 target of 490, so the next button is offered rather than continue.
        GameScript.score = 500;
        Host.wait(62);
        Host.command("click next");
        Host.wait(0.1f);
        // The next level comes back as GameScene with a new GameScript, whose level 2 target is
        // 530.
        Assert.Equal("GameScene", Host.scene);
        Assert.Equal("/530", Object.FindObjectsOfType<GameScript>().Single().targetText.text);
    }

    [Fact]
    public void pauseStopsTheGameAndResumeGoesOn() {
        GameScript game = start(new Player());
        Host.command("click pause");
        // While paused the camera must not climb and the clock must stay at 60, however long the
        // wait.
        float y = game.myCamera.transform.position.y;
        Host.wait(2);
        Assert.True(game.pausePanel.activeSelf);
        Assert.Equal(y, game.myCamera.transform.position.y);
        Assert.Equal("60", game.timeText.text);
        Host.command("click resume");
        Host.wait(2);
        Assert.False(game.pausePanel.activeSelf);
        Assert.True(game.myCamera.transform.position.y > y);
    }

    [Fact]
    public void restartBeginsAgainAndExitGoesToTheMenu() {
        start(new Player());
        GameScript.score = 100;
        Host.wait(5);
        Host.command("click pause");
        Host.command("click restart");
        Host.wait(0.1f);
        // Restart loads a new scene, so the old GameScript reference is stale and the live one is
        // looked up again.
        GameScript game = Object.FindObjectsOfType<GameScript>().Single();
        Assert.Equal(0, GameScript.score);
        Assert.Equal("60", game.timeText.text);
        Host.command("click pause");
        Host.command("click exit");
        Assert.Equal("MenuScene", Host.scene);
    }

    [Fact]
    public void weaponIconFollowsTheFingerButNotOnAButtonAndGlidesBack() {
        GameScript game = start(new Player());
        Host.command("touch 300 400");
        Assert.Equal(300, game.weaponIcon.transform.position.x);
        // With button clicking on, a touch must not pull the icon to the finger.
        game.setEnableButtonClicking(true);
        Host.command("touch 200 200");
        Assert.NotEqual(200, game.weaponIcon.transform.position.x);
        game.setEnableButtonClicking(false);
        Host.command("lift");
        Host.wait(2);
        // After the lift the icon glides back to x 60 within two seconds, compared in whole units.
        Assert.Equal(60, game.weaponIcon.transform.position.x, 0);
    }

    [Fact]
    public void birdsComeEveryFiveSecondsAndLeaveTheView() {
        GameScript game = start(new Player());
        game.zeroBirdPossiblity = 0;
        // With the chances of zero to four birds all 0, only the five bird case is left, which the
        // assert below expects.
        game.oneBirdPossiblity = game.twoBirdPossiblity = game.threeBirdPossiblity = game.fourBirdPossiblity = 0;
        Host.wait(4.9f);
        Assert.Empty(Object.FindObjectsOfType<Bird>());
        // 4.9 s is just before the five second mark and 5.1 s just after it.
        Host.wait(0.2f);
        Bird[] birds = Object.FindObjectsOfType<Bird>();
        Assert.Equal(5, birds.Length);
        // Birds move in the camera's local space, so they keep pace with the climbing view.
        Assert.All(birds, bird => Assert.Equal(game.myCamera.transform, bird.transform.parent));
        Host.wait(1);
        // Birds start one unit beyond a side of the view and are destroyed past the other side, so
        // after one second each must be within it, and after three more all are gone.
        Assert.All(birds, bird => Assert.True(System.Math.Abs(bird.transform.localPosition.x) < 4, "a bird crosses the view"));
        Host.wait(3);
        Assert.Empty(Object.FindObjectsOfType<Bird>());
    }

    [Fact]
    public void newFruitIsShownAtItsLevel() {
        GameScript game = start(new Player { level = 20 });
        Assert.True(game.newFruitAnim.activeSelf);
        Assert.Equal("strawberry", game.newFruitAnim.GetComponent<NewFruitAnimScript>().fruitImage.sprite.name);
    }

    [Fact]
    public void soundOffSilencesListenerAndMusic() {
        // isSoundOpen is static and read when the level starts, so it is set before start and
        // restored at the end for later tests.
        MenuController.isSoundOpen = false;
        GameScript game = start(new Player());
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0, game.gameMusic.volume);
        MenuController.isSoundOpen = true;
    }

    [Fact]
    public void lightningSpendsAFlashAndShowsForASecondOnlyWithFlashesLeft() {
        GameScript game = start(new Player { flashCount = 1 });
        Host.command("click lightning");
        Assert.True(game.lightning.activeSelf);
        Assert.False(game.lightningBtn.interactable);
        Assert.Equal(0, saved().flashCount);
        Host.wait(1.1f);
        Assert.False(game.lightning.activeSelf);
        // With no flashes left, neither the button nor openLightning(true) may show the lightning
        // or take the count below 0.
        Host.command("click lightning");
        game.openLightning(true);
        Assert.False(game.lightning.activeSelf);
        Assert.Equal(0, MenuController.player.flashCount);
    }

    [Fact]
    public void extraTimeAddsSecondsSpendsOneAndTurnsItsButtonOff() {
        GameScript game = start(new Player { extraTimeCount = 2 });
        Host.command("click extraTime");
        // The 60 second clock gains nine seconds, and the saved count drops from 2 to 1.
        Assert.Equal(69, GameScript.time);
        Assert.Equal(1, saved().extraTimeCount);
        Host.wait(2);
        // The button is expected to be off even though one use is still saved.
        Assert.False(game.extraTimeBtn.interactable);
        Assert.False(GameScript.isExtraTimeOpen);
    }

    [Fact]
    public void x2DoublesPointsWhileOpenWithItsMarkOn() {
        GameScript game = start(new Player { x2PointCount = 2 });
        Host.command("click x2");
        Host.wait(0.1f);
        Assert.Equal(1, saved().x2PointCount);
        // Child 2 of the x2 button is the mark that shows the doubling is on.
        Assert.True(game.x2PointBtn.transform.GetChild(2).gameObject.activeSelf);
        Fruit apple = hang(game, game.apple);
        Host.command("touch 300 400");
        Assert.Equal(2 * apple.point, GameScript.score);
        Host.command("lift");
        Host.wait(10);
        Assert.False(game.x2PointBtn.transform.GetChild(2).gameObject.activeSelf);
        apple = hang(game, game.apple);
        Host.command("touch 300 400");
        // The first apple scored double; ten seconds later x2 has ended, so the second apple adds
        // single points, three times the apple's points in all.
        Assert.Equal(3 * apple.point, GameScript.score);
    }
}

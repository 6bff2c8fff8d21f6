/*
 * Builds the whole game scene in code and returns its GameScript. Templates for the tree, arm,
 * fruit, bird, weapons, score popup and joker effects go under one "prefabs" root that is switched
 * off. UI texts, buttons and panels go under "canvas". Every reference GameScript needs is
 * assigned here, some directly and the fruit ones by reflection. Panels start inactive, and button
 * listeners call straight into GameScript methods.
 */
using UnityEngine;
using UnityEngine.UI;

// GameScene built in code, as the scene file would hold it.
public static class GameScene {

    /// <summary>
    /// Index i here matches index i in fruitPoints. "bomb" must stay last, because only the first
    /// twelve names get result rows and cut counters.
    /// </summary>
    public static string[] fruitNames = { "cherry", "pear", "apple", "orange", "apricot", "coconut", "pineapple", "plum", "strawberry", "melon", "banana", "grape", "bomb" };
    /// <summary>
    /// Points per fruit by index: apple, index 2, scores 15. Bomb, index 12, has 50, which
    /// Fruit.cut subtracts rather than adds.
    /// </summary>
    static int[] fruitPoints = { 10, 10, 15, 15, 20, 20, 25, 25, 30, 30, 40, 40, 50 };

    public static GameScript build() {
        Transform prefabs = make("prefabs", null).transform;
        // Everything parented below this root is inactive with it, so the templates do not act as
        // live objects.
        prefabs.gameObject.SetActive(false);
        GameObject camera = make("camera", null);
        camera.AddComponent<Camera>();
        make("blade", null).AddComponent<Blade>();
        Transform canvas = make("canvas", null).transform;
        GameScript game = make("game", null).AddComponent<GameScript>();

        #region UI
        game.canvas = canvas;
        game.container = make("container", null).transform;
        for (int i = 0; i < 3; i++) {
            // The three tree parts sit at local heights 5, 15 and 25 (i * 10 + 5).
            make("treePart", game.container).transform.localPosition = new Vector3(0, i * 10 + 5);
        }
        game.pointObject = make("point", prefabs).transform;
        game.pointObject.gameObject.AddComponent<Text>();
        game.pointObject.gameObject.AddComponent<Point>();
        game.targetText = text("targetText", canvas);
        game.scoreText = text("scoreText", canvas);
        game.diamondText = text("diamondText", canvas);
        game.timeText = text("timeText", canvas);
        game.weaponIcon = make("weaponIcon", canvas).AddComponent<Image>();
        game.weaponIcon.transform.position = new Vector3(60, 60);
        game.newFruitAnim = panel("newFruitAnim", canvas);
        // The image is a child of the panel and is handed to NewFruitAnimScript, whose setSprite
        // writes into it.
        game.newFruitAnim.AddComponent<NewFruitAnimScript>().fruitImage = make("fruitImage", game.newFruitAnim.transform).AddComponent<Image>();
        game.pausePanel = panel("pausePanel", canvas);
        button("pause", canvas, game.pauseGame);
        button("resume", game.pausePanel.transform, game.pauseGame);
        button("restart", game.pausePanel.transform, game.restartGame);
        button("exit", game.pausePanel.transform, game.exitGameScene);

        game.resultPanel = panel("resultPanel", canvas);
        Transform result = game.resultPanel.transform;
        game.resultText = text("resultText", result);
        game.resultScoreText = text("resultScoreText", result);
        // The range [..12] drops "bomb". Each row's Text is stored in the GameScript field named
        // after the fruit plus "Count", for example cherryCount. A name with no such public field
        // makes GetField return null, and SetValue then throws.
        foreach (string fruit in fruitNames[..12]) {
            typeof(GameScript).GetField(fruit + "Count").SetValue(game, text(fruit + "Count", make(fruit + "Row", result).transform));
        }
        game.nextBtn = button("next", result, game.nextGame).gameObject;
        game.continueBtn = button("continue", result, game.continueGameWithExtraTime).gameObject;
        button("restart", result, game.restartGame);
        button("exit", result, game.exitGameScene);
        #endregion

        game.myCamera = camera;

        #region Jokers
        // The lambda is needed because a button takes a no-argument action while openLightning
        // takes a flag.
        game.lightningBtn = button("lightning", canvas, () => game.openLightning(true));
        game.extraTimeBtn = button("extraTime", canvas, game.openExtraTime);
        game.x2PointBtn = button("x2", canvas, game.openX2Point);
        make("icon", game.x2PointBtn.transform);
        game.lightningCount = text("lightningCount", game.lightningBtn.transform);
        game.extraTimeCount = text("extraTimeCount", game.extraTimeBtn.transform);
        game.x2PointCount = text("x2PointCount", game.x2PointBtn.transform);
        // The mark starts hidden. Host.screen reports "x2 mark on" only while it is active.
        make("mark", game.x2PointBtn.transform).SetActive(false);
        game.lightning = panel("lightningFlash", canvas);
        game.extraTime = panel("extraTime", canvas);
        // The joker effect objects stay as inactive templates, so their Start, which spends a
        // joker, does not run here.
        game.extraTimeObject = make("extraTimeObject", prefabs);
        game.extraTimeObject.AddComponent<ExtraTimeScript>();
        game.x2PointObject = make("x2PointObject", prefabs);
        game.x2PointObject.AddComponent<X2PointScript>();
        #endregion

        #region Weather
        game.sun = panel("sun", canvas);
        game.rain = panel("rain", canvas);
        game.backgroundSprite = make("background", camera.transform).AddComponent<SpriteRenderer>();
        #endregion

        #region Tree, arm, fruit and birds
        game.tree = make("tree", prefabs).transform;
        make("trunk", game.tree);
        make("knottyTrunk", game.tree);
        game.arm = make("arm", prefabs).transform;
        make("branch", game.arm);
        Transform spots = make("spots", game.arm).transform;
        make("spot", spots).transform.localPosition = new Vector3(-0.5f, 0);
        make("spot", spots).transform.localPosition = new Vector3(0.5f, 0);
        game.furitPossiblityInEveryCreating = 70;
        for (int i = 0; i < fruitNames.Length; i++) {
            string fruit = fruitNames[i];
            GameObject prefab = make(fruit, prefabs);
            Fruit component = prefab.AddComponent<Fruit>();
            component.fruitName = fruit;
            component.point = fruitPoints[i];
            make("sprite", make("body", prefab.transform).transform).AddComponent<SpriteRenderer>().sprite = new Sprite { name = fruit };
            // Like the count rows, each fruit needs a public GameScript field with exactly its
            // name, for example "grape", or this line throws.
            typeof(GameScript).GetField(fruit).SetValue(game, prefab.transform);
        }
        game.bird = make("bird", prefabs).transform;
        game.bird.gameObject.AddComponent<Bird>();
        // The six bird chances add up to 100 (40 + 25 + 15 + 10 + 6 + 4).
        game.zeroBirdPossiblity = 40;
        game.oneBirdPossiblity = 25;
        game.twoBirdPossiblity = 15;
        game.threeBirdPossiblity = 10;
        game.fourBirdPossiblity = 6;
        game.fiveBirdPossiblity = 4;
        #endregion

        // Two separate sources, so music and click sounds keep their own clip and volume.
        game.gameMusic = game.gameObject.AddComponent<AudioSource>();
        game.clickSound = game.gameObject.AddComponent<AudioSource>();

        for (int i = 1; i <= 3; i++) {
            Weapon weapon = make("weapon" + i, prefabs).AddComponent<Weapon>();
            weapon.image = new Sprite { name = "weapon" + i };
            // Registered under "Prefabs/Weapon1" to "Prefabs/Weapon3", so a lookup by that path
            // finds the template whose sprite has the matching name.
            Resources.assets["Prefabs/Weapon" + i] = weapon.gameObject;
        }
        return game;
    }

    static GameObject make(string name, Transform parent) {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the scene root.
        go.transform.parent = parent;
        return go;
    }

    static GameObject panel(string name, Transform parent) {
        GameObject go = make(name, parent);
        // Made inactive at creation, so a panel shows only once GameScript opens it.
        go.SetActive(false);
        return go;
    }

    static Text text(string name, Transform parent) {
        return make(name, parent).AddComponent<Text>();
    }

    static Button button(string name, Transform parent, System.Action onClick) {
        Button button = make(name, parent).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }
}

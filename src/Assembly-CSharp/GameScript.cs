/*
 * Runs one timed level of a fruit-cutting game in which the camera climbs an endlessly regenerated
 * tree. Start reads the player's level from MenuController to set the target score, time limit and
 * fruit odds, then starts two repeating timers: a one-second countdown and bird spawning. Every
 * frame, Update scrolls the camera, adds a tree chunk each time it passes another 10 units,
 * refreshes the score, diamonds and joker buttons, and plays any point popup queued through the
 * static fields. The public static methods let other scripts report points, and when the countdown
 * reaches zero finishGame freezes time and shows the result panel. While the game is stopped,
 * Update only watches two static flags that start the next level or resume with extra time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameScript : MonoBehaviour {

    #region UI
    [Header("UI")]
    public Transform container;
    public Transform canvas;
    public Transform pointObject;
    public Text targetText;
    public Text scoreText;
    public Text diamondText;
    public Image weaponIcon;
    public Text timeText;
    public GameObject newFruitAnim;
    public GameObject pausePanel;

    [Header("Result Panel")]
    public GameObject resultPanel;
    public Text resultText;
    public Text resultScoreText;
    /// <summary>
    /// The parent of each fruit count label is hidden in finishGame for fruits that the player's
    /// level tier has not introduced yet.
    /// </summary>
    public Text cherryCount;
    public Text pearCount;
    public Text appleCount;
    public Text orangeCount;
    public Text apricotCount;
    public Text coconutCount;
    public Text pineappleCount;
    public Text plumCount;
    public Text strawberryCount;
    public Text melonCount;
    public Text bananaCount;
    public Text grapeCount;

    /// <summary>
    /// finishGame shows nextBtn when the level is passed and continueBtn when it is failed, never
    /// both.
    /// </summary>
    public GameObject nextBtn;
    public GameObject continueBtn;

    #endregion

    #region Camera

    [Header("Camera")]
    public GameObject myCamera;
    /// <summary>
    /// World y the camera must pass before another tree chunk is built; createPartOfTree raises it
    /// by 10 each time, so one chunk is added for every 10 units climbed.
    /// </summary>
    public int nextCameraTriggerPos = 10;

    #endregion

    #region Jokers

    [Header("Jokers")]
    public Button lightningBtn;
    public Button extraTimeBtn;
    public Button x2PointBtn;
    public GameObject lightning;
    public GameObject extraTime;
    public Text lightningCount;
    public Text extraTimeCount;
    public Text x2PointCount;
    public GameObject extraTimeObject;
    public GameObject x2PointObject;

    /// <summary>
    /// Earned during play at one per 200 points and handed to MenuController.levelSuccess when the
    /// level is passed.
    /// </summary>
    private int diamondCount;

    #endregion

    #region Weather

    [Header("Weather")]
    public GameObject sun;
    public GameObject rain;
    public SpriteRenderer backgroundSprite;

    #endregion

    #region Tree

    [Header("Tree")]
    public Transform tree;
    /// <summary>
    /// Together with armCountInATree this sets the arm slots in a chunk: with 10 and 3 the step is
    /// 10 / 3 = 3, which gives slots at i = 0, 3 and 6.
    /// </summary>
    public int treeHeight = 10;
    /// <summary>
    /// Number of chunks placed so far, starting at 2 for the chunks already in the scene; it sets
    /// the local height of the next chunk.
    /// </summary>
    private int countCreatedTree = 2;

    #endregion

    #region Arm

    [Header("Arm")]
    public Transform arm;
    private int armCountInATree = 3;

    #endregion

    #region Fruit

    [Header("Fruit")]
    public Transform cherry;
    public Transform strawberry;
    public Transform banana;
    public Transform apple;
    public Transform grape;
    public Transform orange;
    public Transform apricot;
    public Transform coconut;
    public Transform melon;
    public Transform pear;
    public Transform pineapple;
    public Transform plum;
    public Transform bomb;
    /// <summary>
    /// Each fruit weight is a share of a 0–99 roll and they are stacked in a fixed order in
    /// createFruit; setFruitPossibilities overwrites them in Start for levels below 50.
    /// </summary>
    public int bananaPossiblity;
    public int strawberryPossiblity;
    public int grapePossiblity;
    public int cherryPossiblity;
    public int applePossiblity;
    public int orangePossiblity;
    public int apricotPossiblity;
    public int coconutPossiblity;
    public int melonPossiblity;
    public int pearPossiblity;
    public int pineapplePossiblity;
    public int plumPossiblity;
    public int bombPossiblity;
    /// <summary>
    /// Percent chance, out of 100, that any single fruit slot on a new arm gets an item.
    /// </summary>
    public int furitPossiblityInEveryCreating = 10;

    #endregion

    #region Bird

    [Header("Bird")]
    public Transform bird;
    /// <summary>
    /// Stacked weights on a 0–99 roll in createBird; any roll at or above the four-bird threshold
    /// spawns five birds.
    /// </summary>
    public int zeroBirdPossiblity;
    public int oneBirdPossiblity;
    public int twoBirdPossiblity;
    public int threeBirdPossiblity;
    public int fourBirdPossiblity;
    public int fiveBirdPossiblity;
    /// <summary>
    /// Seconds between bird spawns, after a 5 second delay set in Start.
    /// </summary>
    public int creatingBirdTimePer = 5;

    #endregion

    #region Audio

    [Header("Audio")]
    public AudioSource gameMusic;
    public AudioSource clickSound;

    #endregion

    #region Static

    /// <summary>
    /// Camera climb rate in world units per second. It is static, so it outlives scene loads and
    /// has to be set back to 5 by finishGame, restartGame and nextGame.
    /// </summary>
    public static int speed = 5;
    /// <summary>
    /// Static so that cutting scripts can change it through addScore and removeScore; it also
    /// survives scene loads, which is why the exit, restart and next methods zero it.
    /// </summary>
    public static int score = 0;
    public static int cuttedFuritPoint;
    /// <summary>
    /// One-frame handoff from the static score methods to Update, which owns the canvas and creates
    /// the popup. If several scores arrive in one frame, only the last position and value are
    /// shown.
    /// </summary>
    public static bool willPointAnimPlay = false;
    public static Vector3 animStartPosition;
    /// <summary>
    /// Per-fruit cut totals, read by finishGame to fill the result panel.
    /// </summary>
    public static int cuttedBananaCount;
    public static int cuttedStrawberryCount;
    public static int cuttedGrapeCount;
    public static int cuttedCherryCount;
    public static int cuttedAppleCount;
    public static int cuttedOrangeCount;
    public static int cuttedApricotCount;
    public static int cuttedCoconutCount;
    public static int cuttedMelonCount;
    public static int cuttedPearCount;
    public static int cuttedPineappleCount;
    public static int cuttedPlumCount;
    /// <summary>
    /// Seconds left in the level; writeTime counts it down once per second and ends the level at 0.
    /// </summary>
    public static int time;
    /// <summary>
    /// Set by finishGame and pauseGame; while it is true Update skips all gameplay work and only
    /// polls the two flags below.
    /// </summary>
    public static bool isGameStopped;
    public static bool isLightningOpen;
    public static bool isExtraTimeOpen;
    public static bool isX2PointOpen;
    /// <summary>
    /// Set from outside while the result panel is up; Update clears each one before acting on it so
    /// the action runs only once.
    /// </summary>
    public static bool isNextLevel;
    public static bool isContinueGameWithExtraTime;

    #endregion

    /// <summary>
    /// Countdown value saved when lightning was opened, or -1 once it is closed.
    /// </summary>
    private float lightningOpenTime;

    private int targetScore;
    /// <summary>
    /// Screen position of the weapon icon when it is at rest, captured in Start so the icon can
    /// drift back to it after following the pointer.
    /// </summary>
    private Vector2 weaponNormalPos;
    /// <summary>
    /// While true, the weapon icon stays at rest even during cutting; set through
    /// setEnableButtonClicking.
    /// </summary>
    private bool enabledButtonClicking;
    private GameObject weapon;
    /// <summary>
    /// Next score the player must go above to earn a diamond: 200, then 400, 600 and so on.
    /// </summary>
    private int targetForNextDiamond;
    private bool isPaused;

    // Use this for initialization
    void Start() {

        isGameStopped = false;

        setGameBackground();

        //setVolume
        if (MenuController.isSoundOpen) {
            AudioListener.volume = 1;
        } else {
            AudioListener.volume = 0;
        }

        #region GameMusic

        // Random.Range with int bounds excludes the upper bound, so one of three music clips,
        // numbered 1 to 3, is picked.
        AudioClip clip = Resources.Load<AudioClip>("Sounds/game_music_" + Random.Range(1, 4));
        gameMusic.clip = clip;
        gameMusic.Play();

        #endregion

        #region getLevelInfo
        // The target is shown as the "/target" half of the score display, e.g. level 3 gives 450 +
        // 120 = 570.
        targetScore = getLevelTargetPoint(MenuController.player.level);
        targetText.text = "/" + targetScore;

        // timeScale is reset here because finishGame and pauseGame leave it at 0 and the value
        // carries over into a newly loaded scene.
        Time.timeScale = 1;

        time = getLevelTime(MenuController.player.level);
        // First tick runs at once, so the starting time is shown before the first decrement.
        InvokeRepeating("writeTime", 0, 1);

        setFruitPossibilities(MenuController.player.level);
        #endregion

        #region Jokers

        scoreText.text = 0.ToString();
        if (MenuController.player.extraTimeCount > 0) {
            extraTimeBtn.interactable = true;
        } else {
            extraTimeBtn.interactable = false;
        }

        #endregion

        #region Diamonds
        diamondCount = 0;
        diamondText.text = diamondCount.ToString();
        targetForNextDiamond = 200;
        #endregion

        #region Weapon

        weaponNormalPos = weaponIcon.transform.position;

        #endregion

        #region Bird Creating

        InvokeRepeating("createBird", 5, creatingBirdTimePer);

        #endregion

        #region Random Weather Creating

        // Int range 0..1, so sun and rain each have a 50% chance.
        int weatherType = Random.Range(0, 2); //0 sun 1 rain
        if (weatherType == 0) {
            sun.SetActive(true);
        } else {
            rain.SetActive(true);
        }

        #endregion

        #region Weapon Icon

        // Weapon prefabs are numbered from 1 while selectedWeaponId counts from 0, so id 0 loads
        // Prefabs/Weapon1.
        weapon = Resources.Load<GameObject>("Prefabs/Weapon" + (MenuController.player.selectedWeaponId + 1));
        weaponIcon.sprite = weapon.GetComponent<Weapon>().image;

        #endregion
    }

    // Update is called once per frame
    void Update() {

        if (!isGameStopped) {

            // Movement is scaled by deltaTime, so the camera rises speed units per second and
            // stops when timeScale is 0.
            myCamera.transform.Translate(Vector2.up * Time.deltaTime * speed);

            if (myCamera.transform.position.y > nextCameraTriggerPos) {
                createPartOfTree();
            }

            if (MenuController.isSoundOpen) {
                gameMusic.volume = 1;
            } else {
                gameMusic.volume = 0;
            }

            #region ScoreText

            scoreText.text = score.ToString();

            #endregion

            #region Diamonds

            // At most one diamond is awarded per frame. A score that jumps past several thresholds
            // at once catches up over the next frames.
            if (score > targetForNextDiamond) {
                targetForNextDiamond += 200;
                diamondCount++;
                diamondText.text = diamondCount.ToString();
            }

            #endregion

            #region PointAnimCreating
            if (willPointAnimPlay) {
                willPointAnimPlay = false;
                createPointObject(animStartPosition, cuttedFuritPoint);
            }
            #endregion

            #region Jokers

            // The saved time is the countdown value at opening, so lightning closes on the first
            // tick after that. Opened at time 42, it closes once time becomes 41.
            if (isLightningOpen && lightningOpenTime - 1 == time) {
                openLightning(false);
            }

            lightningCount.text = MenuController.player.flashCount.ToString();
            if (MenuController.player.flashCount > 0) {
                lightningBtn.interactable = !isLightningOpen;
            } else {
                lightningBtn.interactable = false;
            }

            extraTimeCount.text = MenuController.player.extraTimeCount.ToString();
            // This can only switch the button off. Only Start turns it back on, so after one use
            // it stays disabled for the rest of the scene.
            extraTimeBtn.interactable = extraTimeBtn.interactable && !isExtraTimeOpen;

            x2PointCount.text = MenuController.player.x2PointCount.ToString();
            if (MenuController.player.x2PointCount > 0) {
                if (isX2PointOpen) {
                    x2PointBtn.interactable = false;
                    // The third child of the x2 button is switched on only while the double-point
                    // joker is active.
                    x2PointBtn.transform.GetChild(2).gameObject.SetActive(true);
                } else {
                    x2PointBtn.interactable = true;
                    x2PointBtn.transform.GetChild(2).gameObject.SetActive(false);
                }
            } else {
                x2PointBtn.interactable = false;
                x2PointBtn.transform.GetChild(2).gameObject.SetActive(false);
            }

            #endregion

            #region Weapon Icon

            // During a cut the icon follows the pointer. Otherwise it moves 10% of the remaining
            // distance back to its rest position each frame.
            if (Blade.isCutting && !enabledButtonClicking) {
                weaponIcon.transform.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            } else {
                weaponIcon.transform.position = Vector2.Lerp(weaponIcon.transform.position, weaponNormalPos, 0.1f);
            }

            #endregion

        } else { //Next Level

            // When the result panel is up, other scripts signal the player's choice through these
            // static flags, because the level only resumes from here.
            if (isNextLevel) {
                isNextLevel = false;
                nextGame();
            } else if (isContinueGameWithExtraTime) {
                isContinueGameWithExtraTime = false;
                continueGameWithExtraTime();
            }

        } // else
    }

    /// <summary>
    /// Adds one randomly chosen chunk above the others, fills it with arms, and removes the oldest
    /// chunk so the number of chunks under container stays the same. The trigger moves first, so
    /// the next call waits for another 10 units of climb.
    /// </summary>
    void createPartOfTree() {
        nextCameraTriggerPos += 10;
        countCreatedTree++;

        Transform partOfTree = Instantiate(getRandomPartOfTree(), new Vector2(0, 0), Quaternion.identity, container);
        // The first added chunk has countCreatedTree 3, so its local y is 35, then 45, 55 and so
        // on, 10 apart like the camera triggers.
        partOfTree.localPosition = new Vector2(partOfTree.position.x, countCreatedTree * 10 + 5);

        // Slot offsets are relative to the chunk centre: with treeHeight 10 the slots i = 0, 3, 6
        // become y = -5, -2 and 1, and each gets arms with a 50% chance from isTrue.
        for (int i = 0; i < treeHeight - 2; i += (treeHeight / armCountInATree)) {
            if (isTrue()) {
                createArm(partOfTree, i - treeHeight / 2);
            }
        }

        deleteOldPartsOfTree();
    }

    /// <summary>
    /// Picks one of the children of tree as the template for the next chunk; Random.Range with int
    /// bounds never returns childCount, so the index is always valid.
    /// </summary>
    Transform getRandomPartOfTree() {
        int randomPartOfTreeChild = Random.Range(0, tree.transform.childCount);
        Transform partOfTree = tree.transform.GetChild(randomPartOfTreeChild);

        return partOfTree;
    }

    /// <summary>
    /// The new chunk is added as the last child, so child 0 is the oldest one, the one furthest
    /// below the camera.
    /// </summary>
    void deleteOldPartsOfTree() {
        Destroy(container.transform.GetChild(0).gameObject);
    }

    /// <summary>
    /// getCreateArmCount gives 0, 1 or 2 with equal odds: a right arm, a left arm, or both. Each
    /// arm is filled with fruit as soon as it is placed.
    /// </summary>
    void createArm(Transform parent, float yPos) {

        //0 RIGHT    1 LEFT
        int rightOrLeft = getCreateArmCount();

        //right arm
        if (rightOrLeft == 0) {
            Transform arm1 = Instantiate(arm, new Vector2(0, 0), Quaternion.identity, parent);
            arm1.localPosition = new Vector3(2.35f, yPos, 1);

            createFruit(arm1);

            //left arm
        } else if (rightOrLeft == 1) {

            Transform arm2 = Instantiate(arm, new Vector2(0, 0), Quaternion.identity, parent);
            arm2.localPosition = new Vector3(-2.35f, yPos, 1);
            // The left arm uses the same prefab as the right one, turned 180° about y so it points
            // the other way.
            arm2.eulerAngles = new Vector3(0, 180, 0);

            createFruit(arm2);

            //both
        } else {
            Transform arm1 = Instantiate(arm, new Vector2(0, 0), Quaternion.identity, parent);
            arm1.localPosition = new Vector3(2.35f, yPos, 1);

            createFruit(arm1);

            Transform arm2 = Instantiate(arm, new Vector2(0, 0), Quaternion.identity, parent);
            arm2.localPosition = new Vector3(-2.35f, yPos, 1);
            arm2.eulerAngles = new Vector3(0, 180, 0);

            createFruit(arm2);
        }
    }

    /// <summary>
    /// The arm prefab's second child holds one child per fruit slot. Each slot first passes a
    /// furitPossiblityInEveryCreating% check, then a 0–99 roll picks the item from the stacked
    /// weights.
    /// </summary>
    void createFruit(Transform parent) {
        int contChilds = parent.GetChild(1).transform.childCount;
        for (int i = 0; i < contChilds; i++) {

            //To Determine the Possibility of producing fruits
            if (isTrueWithRange(furitPossiblityInEveryCreating)) {

                Transform fruitCreatingPos = parent.GetChild(1).GetChild(i);

                #region Which fruit can be generated

                // Each end position adds one weight to the previous one. At level 0 the ends are
                // 0, 0, 0, 15, 30, 45, 60, 74, 74, 89, 94, 99, 100, so a roll of 50 lands in
                // apricot (45–59) and 99 in bomb.
                int bananaEndPos = bananaPossiblity;
                int strawberryEndPos = bananaEndPos + strawberryPossiblity;
                int grapeEndPos = strawberryEndPos + grapePossiblity;
                int cherryEndPos = grapeEndPos + cherryPossiblity;
                int appleEndPos = cherryEndPos + applePossiblity;
                int orangeEndPos = appleEndPos + orangePossiblity;
                int apricotEndPos = orangeEndPos + apricotPossiblity;
                int coconutEndPos = apricotEndPos + coconutPossiblity;
                int melonEndPos = coconutEndPos + melonPossiblity;
                int pearEndPos = melonEndPos + pearPossiblity;
                int pineappleEndPos = pearEndPos + pineapplePossiblity;
                int plumEndPos = pineappleEndPos + plumPossiblity;
                int bombEndPos = plumEndPos + bombPossiblity;
                int randomFruit = Random.Range(0, 100);

                if (randomFruit < bananaEndPos) {
                    createBanana(fruitCreatingPos);
                } else if (randomFruit >= bananaEndPos && randomFruit < strawberryEndPos) {
                    createStrawberry(fruitCreatingPos);
                } else if (randomFruit >= strawberryEndPos && randomFruit < grapeEndPos) {
                    createGrape(fruitCreatingPos);
                } else if (randomFruit >= grapeEndPos && randomFruit < cherryEndPos) {
                    createCherry(fruitCreatingPos);
                } else if (randomFruit >= cherryEndPos && randomFruit < appleEndPos) {
                    createApple(fruitCreatingPos);
                } else if (randomFruit >= appleEndPos && randomFruit < orangeEndPos) {
                    createOrange(fruitCreatingPos);
                } else if (randomFruit >= orangeEndPos && randomFruit < apricotEndPos) {
                    createApricot(fruitCreatingPos);
                } else if (randomFruit >= apricotEndPos && randomFruit < coconutEndPos) {
                    createCoconut(fruitCreatingPos);
                } else if (randomFruit >= coconutEndPos && randomFruit < melonEndPos) {
                    createMelon(fruitCreatingPos);
                } else if (randomFruit >= melonEndPos && randomFruit < pearEndPos) {
                    createPear(fruitCreatingPos);
                } else if (randomFruit >= pearEndPos && randomFruit < pineappleEndPos) {
                    createPineapple(fruitCreatingPos);
                } else if (randomFruit >= pineappleEndPos && randomFruit < plumEndPos) {
                    createPlum(fruitCreatingPos);
                } else {
                    createBomb(fruitCreatingPos);
                }

                #endregion

            }
        }
    }

    #region Fruit Instantiate

    /// <summary>
    /// Each helper puts its prefab under the slot and sets a fixed local offset for that fruit.
    /// Banana, strawberry, grape and bomb use z -1, while the others use z 1.
    /// </summary>
    void createCherry(Transform parent) {
        Transform cherryInstance = Instantiate(cherry, parent);
        cherryInstance.localPosition = new Vector3(-0.5f, -0.9f, 1f);
    }

    void createApple(Transform parent) {
        Transform appleInstance = Instantiate(apple, parent);
        appleInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createOrange(Transform parent) {
        Transform orangeInstance = Instantiate(orange, parent);
        orangeInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createApricot(Transform parent) {
        Transform apricotInstance = Instantiate(apricot, parent);
        apricotInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createCoconut(Transform parent) {
        Transform coconutInstance = Instantiate(coconut, parent);
        coconutInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createMelon(Transform parent) {
        Transform melonInstance = Instantiate(melon, parent);
        melonInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createPear(Transform parent) {
        Transform pearInstance = Instantiate(pear, parent);
        pearInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createPineapple(Transform parent) {
        Transform pineappleInstance = Instantiate(pineapple, parent);
        pineappleInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createPlum(Transform parent) {
        Transform plumInstance = Instantiate(plum, parent);
        plumInstance.localPosition = new Vector3(-0.25f, -0.65f, 1f);
    }

    void createStrawberry(Transform parent) {
        Transform strawberryInstance = Instantiate(strawberry, parent);
        strawberryInstance.localPosition = new Vector3(-0.4f, -0.87f, -1f);
    }

    void createBanana(Transform parent) {
        Transform bananaInstance = Instantiate(banana, parent);
        bananaInstance.localPosition = new Vector3(-0.5f, -0.6f, -1f);
    }

    void createGrape(Transform parent) {
        Transform grapeInstance = Instantiate(grape, parent);
        grapeInstance.localPosition = new Vector3(0, -0.9f, -1f);
    }

    void createBomb(Transform parent) {
        Transform bombInstance = Instantiate(bomb, parent);
        bombInstance.localPosition = new Vector3(0, -0.9f, -1f);
    }

    #endregion

    /// <summary>
    /// Rolls a bird count from stacked weights on 0–99, for example weights 40, 30, 20, 5, 3 give
    /// ends 40, 70, 90, 95, 98, so a roll of 97 spawns four birds. Birds are parented to the camera
    /// so they move with the view, and each one sets its own start position.
    /// </summary>
    void createBird() {

        int zeroBird = zeroBirdPossiblity;
        int oneBird = zeroBird + oneBirdPossiblity;
        int twoBird = oneBird + twoBirdPossiblity;
        int threeBird = twoBird + threeBirdPossiblity;
        int fourBird = threeBird + fourBirdPossiblity;

        int birdCount = 0;
        int randomBirdCount = Random.Range(0, 100);
        if (randomBirdCount >= 0 && randomBirdCount < zeroBird) {
            birdCount = 0;
        } else if (randomBirdCount >= zeroBird && randomBirdCount < oneBird) {
            birdCount = 1;
        } else if (randomBirdCount >= oneBird && randomBirdCount < twoBird) {
            birdCount = 2;
        } else if (randomBirdCount >= twoBird && randomBirdCount < threeBird) {
            birdCount = 3;
        } else if (randomBirdCount >= threeBird && randomBirdCount < fourBird) {
            birdCount = 4;
        } else {
            birdCount = 5;
        }

        for (int i = 0; i < birdCount; i++) {
            Transform birdObject = Instantiate(bird, myCamera.transform);
            birdObject.GetComponent<Bird>().setStartPosition();
        }
    }

    bool isTrue() {
        int randomValue = Random.Range(0, 2);
        return randomValue == 1;
    }

    /// <summary>
    /// True with possibleRange percent chance: 0 or less never passes, 100 or more always does.
    /// </summary>
    bool isTrueWithRange(int possibleRange) {
        int rand = Random.Range(0, 100);
        return rand < possibleRange;
    }

    int getCreateArmCount() {
        return Random.Range(0, 3); //0 right 1 left
    }

    #region Fruit Targets

    /// <summary>
    /// Static entry point for scoring: the point is doubled while x2 is active, added to score, and
    /// queued for Update to show as a popup. With speed starting at 5, the first call sets it to
    /// 10. Growth only happens when speed is already above 11, e.g. speed 12 and score 800 adds 800
    /// / 400 = 2.
    /// </summary>
    public static void addScore(int point, Vector3 pointAnimStartPosition) {
        point = isX2PointOpen ? point * 2 : point;
        score += point;

        animStartPosition = pointAnimStartPosition;
        cuttedFuritPoint = point;
        willPointAnimPlay = true;

        if (speed > 11) {
            speed += score / 400;
        } else {
            speed = 10;
        }
    }

    /// <summary>
    /// Subtracts without doubling and clamps score at 0. The popup still shows the full negative
    /// amount, even if less than that was removed.
    /// </summary>
    public static void removeScore(int point, Vector3 pointAnimStartPosition) {
        score -= point;
        if (score < 0) { score = 0; }

        animStartPosition = pointAnimStartPosition;
        cuttedFuritPoint = -point;
        willPointAnimPlay = true;
    }

    /// <summary>
    /// The popup is placed on the canvas at the given position, which becomes its world position,
    /// and gets the signed value to show.
    /// </summary>
    public void createPointObject(Vector3 startPosition, int point) {
        Transform pointObj = Instantiate(pointObject, canvas);
        pointObj.position = startPosition;
        pointObj.GetComponent<Point>().setPoint(point);
    }
    #endregion

    #region GameTimming
    /// <summary>
    /// Shows the value before decrementing, so a 60 second level shows 60 down to 0 over 61 ticks
    /// and ends on the tick that shows 0. It runs through InvokeRepeating, which follows scaled
    /// time, so it does not fire while timeScale is 0.
    /// </summary>
    void writeTime() {
        timeText.text = time.ToString();
        if (time == 0) {
            finishGame();
        } else {
            time--;
        }
    }
    #endregion

    #region Game Finish

    /// <summary>
    /// CancelInvoke stops both the countdown and bird spawning. The score is kept so
    /// continueGameWithExtraTime can resume with it, while speed and lightning are reset.
    /// </summary>
    void finishGame() {
        isGameStopped = true;
        Time.timeScale = 0;
        gameMusic.volume = 0;
        CancelInvoke();
        resultPanel.SetActive(true);

        //Passed 
        if (checkIfLevelPassed(score)) {
            resultText.text = "Level " + MenuController.player.level + " Completed!";
            resultText.color = Color.green;
            nextBtn.SetActive(true);
            continueBtn.SetActive(false);
            MenuController.levelSuccess(score, diamondCount);

            //Failed
        } else {
            resultText.text = "Level " + MenuController.player.level + " Failed!";
            resultText.color = Color.red;
            nextBtn.SetActive(false);
            continueBtn.SetActive(true);
        }

        cherryCount.text = " x " + cuttedCherryCount.ToString();
        pearCount.text = "x " + cuttedPearCount.ToString();
        appleCount.text = " x " + cuttedAppleCount.ToString();
        orangeCount.text = " x " + cuttedOrangeCount.ToString();
        apricotCount.text = "x " + cuttedApricotCount.ToString();
        coconutCount.text = "x " + cuttedCoconutCount.ToString();
        pineappleCount.text = "x " + cuttedPineappleCount.ToString();
        plumCount.text = "x " + cuttedPlumCount.ToString();
        strawberryCount.text = " x " + cuttedStrawberryCount.ToString();
        melonCount.text = "x " + cuttedMelonCount.ToString();
        bananaCount.text = " x " + cuttedBananaCount.ToString();
        grapeCount.text = " x " + cuttedGrapeCount.ToString();

        // These level bands match setFruitPossibilities: melon appears from level 10, strawberry
        // from 20, grape from 30 and banana from 40, so rows for fruits not yet in play are
        // hidden.
        if (MenuController.player.level < 10) {
            //0-10
            bananaCount.transform.parent.gameObject.SetActive(false);
            grapeCount.transform.parent.gameObject.SetActive(false);
            strawberryCount.transform.parent.gameObject.SetActive(false);
            melonCount.transform.parent.gameObject.SetActive(false);

        } else if (MenuController.player.level >= 10 && MenuController.player.level < 20) {
            //10-20
            bananaCount.transform.parent.gameObject.SetActive(false);
            grapeCount.transform.parent.gameObject.SetActive(false);
            strawberryCount.transform.parent.gameObject.SetActive(false);


        } else if (MenuController.player.level >= 20 && MenuController.player.level < 30) {
            //20-30
            bananaCount.transform.parent.gameObject.SetActive(false);
            grapeCount.transform.parent.gameObject.SetActive(false);

        } else if (MenuController.player.level >= 30 && MenuController.player.level < 40) {
            //30-40
            bananaCount.transform.parent.gameObject.SetActive(false);

        }

        resultScoreText.text = score.ToString();
        speed = 5; //default
        isLightningOpen = false;
    }

    /// <summary>
    /// Resumes with 30 seconds and restarts only the countdown. Bird spawning, cancelled in
    /// finishGame, is not started again here.
    /// </summary>
    public void continueGameWithExtraTime() {
        isGameStopped = false;
        Time.timeScale = 1;
        gameMusic.volume = 1;
        resultPanel.SetActive(false);
        time = 30;
        InvokeRepeating("writeTime", 0, 1);
    }

    #endregion

    /// <summary>
    /// Each call switches between paused and running. Time, music, gameplay and the pause panel
    /// change together, and isGameStopped also makes Update skip its work.
    /// </summary>
    public void pauseGame() {
        isPaused = !isPaused;
        if (isPaused) {
            Time.timeScale = 0;
            gameMusic.volume = 0;
            isGameStopped = true;
            pausePanel.SetActive(true);

        } else {
            Time.timeScale = 1;
            gameMusic.volume = 1;
            isGameStopped = false;
            pausePanel.SetActive(false);
        }
    }

    /// <summary>
    /// score and timeScale are static and would carry into the menu scene, so they are reset before
    /// loading it.
    /// </summary>
    public void exitGameScene() {
        score = 0;
        diamondCount = 0;
        Time.timeScale = 1;
        SceneManager.LoadScene("MenuScene");
    }
    public void restartGame() {
        score = 0;
        diamondCount = 0;
        Time.timeScale = 1;
        gameMusic.volume = 1;
        speed = 5;
        isGameStopped = false;
        SceneManager.LoadScene("GameScene");
    }

    /// <summary>
    /// Loads the loading scene rather than this one. The next Start reads
    /// MenuController.player.level again for the new target, time and fruit weights.
    /// </summary>
    public void nextGame() {
        score = 0;
        diamondCount = 0;
        Time.timeScale = 1;
        speed = 5;
        resultPanel.SetActive(false);
        isGameStopped = false;
        SceneManager.LoadScene("LoadingScene");

    }

    #region Game Methods

    /// <summary>
    /// Reaching the target exactly is enough, e.g. 570 passes level 3.
    /// </summary>
    public bool checkIfLevelPassed(int point) {
        return point >= targetScore;
    }

    /// <summary>
    /// false always closes lightning. true opens it only if the player has a flash, it is not
    /// already open, and it then costs one flash, saved through MenuController.updatePlayer.
    /// </summary>
    public void openLightning(bool isOpen) {

        if (!isOpen) {
            isLightningOpen = false;
            lightningOpenTime = -1f;
            lightning.SetActive(false);
        }

        if (MenuController.player.flashCount > 0 && !isLightningOpen && isOpen) {
            isLightningOpen = true;
            lightningOpenTime = time;
            lightning.SetActive(true);

            MenuController.player.flashCount--;
            MenuController.updatePlayer();
        }

    }

    /// <summary>
    /// Only spawns the joker object when the player has one. This method does not change the joker
    /// count.
    /// </summary>
    public void openExtraTime() {

        if (MenuController.player.extraTimeCount > 0) {
            Instantiate(extraTimeObject);
        }

    }

    public void openX2Point() {

        if (MenuController.player.x2PointCount > 0) {
            Instantiate(x2PointObject);
        }

    }

    public void setEnableButtonClicking(bool isEnable) {
        enabledButtonClicking = isEnable;
    }

    /// <summary>
    /// Takes the sprite from the fruit prefab's first grandchild along the first-child path, so the
    /// prefab must keep a SpriteRenderer there.
    /// </summary>
    private void playNewFruitAnim(Transform fruit) {
        newFruitAnim.GetComponent<NewFruitAnimScript>().setSprite(fruit.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>().sprite);
        newFruitAnim.SetActive(true);
    }

    #endregion

    #region Level System

    private int getLevelTargetPoint(int level) {
        return 450 + (level * 40);
    }

    private int getLevelTime(int level) {
        // Integer division adds one second per 10 levels: level 9 gives 60, level 10 gives 61, and
        // level 25 gives 60 + 5 / 2 = 62.
        return 60 + ((level / 5) / 2);
    }

    /// <summary>
    /// Weights are set per band of 10 levels, and each band adds one new fruit with a small weight.
    /// Rising and falling level / 2 terms cancel, e.g. at level 10 the weights are 3, 20, 19, 14,
    /// 10, 10, 12, 5, 5, 2, which sum to 100. At level 50 and above nothing is changed, so the
    /// inspector values stay in use.
    /// </summary>
    void setFruitPossibilities(int level) {

        if (level < 10) {
            //Default
            bananaPossiblity = 0;
            grapePossiblity = 0;
            strawberryPossiblity = 0;
            melonPossiblity = 0;
            pineapplePossiblity = 5;
            plumPossiblity = 5;
            apricotPossiblity = 15;
            coconutPossiblity = 14 + level / 2;
            cherryPossiblity = 15;
            pearPossiblity = 15 - (level / 2);
            applePossiblity = 15;
            orangePossiblity = 15;
            bombPossiblity = 1;

        } else if (level >= 10 && level < 20) {
            bananaPossiblity = 0;
            grapePossiblity = 0;
            strawberryPossiblity = 0;
            melonPossiblity = 1 + level / 4;
            pineapplePossiblity = 5;
            plumPossiblity = 5;
            apricotPossiblity = 15 + level / 2;
            coconutPossiblity = 14 + level / 2;
            cherryPossiblity = 14;
            pearPossiblity = 15 - (level / 2);
            applePossiblity = 15 - (level / 2);
            orangePossiblity = 14 - (level / 4);
            bombPossiblity = 2;

            //new Fruit
            if (level == 10) {
                playNewFruitAnim(melon);
            }

        } else if (level >= 20 && level < 30) {
            bananaPossiblity = 0;
            grapePossiblity = 0;
            strawberryPossiblity = 1;
            melonPossiblity = 5 + level / 4;
            pineapplePossiblity = 10;
            plumPossiblity = 5;
            apricotPossiblity = 15 + level / 2;
            coconutPossiblity = 14 + level / 2;
            cherryPossiblity = 9;
            pearPossiblity = 14 - (level / 2);
            applePossiblity = 14 - (level / 2);
            orangePossiblity = 10 - (level / 4);
            bombPossiblity = 3;

            //new Fruit
            if (level == 20) {
                playNewFruitAnim(strawberry);
            }

        } else if (level >= 30 && level < 40) {
            bananaPossiblity = 0;
            grapePossiblity = 1;
            strawberryPossiblity = 5;
            melonPossiblity = 5 + level / 4;
            pineapplePossiblity = 10;
            plumPossiblity = 5;
            apricotPossiblity = 15 + level / 2;
            coconutPossiblity = 14 + level / 2;
            cherryPossiblity = 10 - (level / 4);
            pearPossiblity = 13 - (level / 2);
            applePossiblity = 13 - (level / 2);
            orangePossiblity = 5;
            bombPossiblity = 4;

            //new Fruit
            if (level == 30) {
                playNewFruitAnim(grape);
            }

        } else if (level >= 40 && level < 50) {
            bananaPossiblity = 1;
            grapePossiblity = 3;
            strawberryPossiblity = 5;
            melonPossiblity = 5 + level / 4;
            pineapplePossiblity = 9;
            plumPossiblity = 5;
            apricotPossiblity = 14 + level / 2;
            coconutPossiblity = 14 + level / 2;
            cherryPossiblity = 10 - (level / 4);
            pearPossiblity = 12 - (level / 2);
            applePossiblity = 12 - (level / 2);
            orangePossiblity = 5;
            bombPossiblity = 5;

            //new Fruit
            if (level == 40) {
                playNewFruitAnim(banana);
            }
        }
    }
    #endregion

    /// <summary>
    /// Picks one background at random and sets the camera's clear colour to match it.
    /// </summary>
    void setGameBackground() {
        switch (Random.Range(1, 5)) {
            case 1:
                backgroundSprite.sprite = Resources.Load<Sprite>("Images/gamebg/game_bg_1");
                myCamera.GetComponent<Camera>().backgroundColor = new Color32(208, 243, 255, 255);
                break;
            case 2:
                backgroundSprite.sprite = Resources.Load<Sprite>("Images/gamebg/game_bg_2");
                myCamera.GetComponent<Camera>().backgroundColor = new Color32(255, 221, 179, 255);
                break;
            case 3:
                backgroundSprite.sprite = Resources.Load<Sprite>("Images/gamebg/game_bg_3");
                myCamera.GetComponent<Camera>().backgroundColor = new Color32(152, 139, 174, 255);
                break;
            case 4:
                backgroundSprite.sprite = Resources.Load<Sprite>("Images/gamebg/game_bg_4");
                myCamera.GetComponent<Camera>().backgroundColor = new Color32(43, 43, 43, 255);
                break;
            case 5:
                backgroundSprite.sprite = Resources.Load<Sprite>("Images/gamebg/game_bg_5");
                myCamera.GetComponent<Camera>().backgroundColor = new Color32(150, 119, 83, 255);
                break;
        }
    }

    void playClickSound() {
        clickSound.Play();
    }
}

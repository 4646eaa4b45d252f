// The player's part of Unity: the game's scenes and prefabs, built from GameObjects and the game's own
// components with their fields wired as the scripts expect. Art is missing: each sprite is a blank
// placeholder named after what the code shows with it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Cache of placeholder sprites by name. Art returns the same Sprite object for a repeated
    /// name, so sprites compare by reference, and Player prints each one by that name.
    /// </summary>
    static readonly Dictionary<string, Sprite> art = new Dictionary<string, Sprite>();

    /// <summary>
    /// Order matters: GamePlayScene builds its sprite lists by walking this array and the next, so
    /// an entry's place fixes its index.
    /// </summary>
    static readonly string[] sides = { "top", "left", "right", "bottom" };

    static readonly string[] pairs = { "top-left", "top-right", "top-bottom", "left-right", "left-bottom", "right-bottom" };

    /// <summary>
    /// Keys must match the names the scripts pass to SceneManager.LoadScene. Engine calls the
    /// builder when that scene loads, and a name missing here fails the dictionary lookup.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Loading"] = LoadingScene;
        Engine.scenes["Home"] = HomeScene;
        Engine.scenes["Level"] = LevelScene;
        Engine.scenes["Stage"] = StageScene;
        Engine.scenes["GamePlay"] = GamePlayScene;
    }

    /// <summary>a placeholder sprite, one for each name</summary>
    public static Sprite Art(string name)
    {
        if (!art.TryGetValue(name, out Sprite sprite))
        {
            art[name] = sprite = new Sprite { name = name };
        }
        return sprite;
    }

    /// <summary>
    /// An object without a parent becomes a root. The position is set after parenting, so it is
    /// local to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0f, float y = 0f)
    {
        GameObject gameObject = new GameObject(name);
        if (parent)
        {
            gameObject.transform.SetParent(parent);
        }
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        return gameObject;
    }

    static Text Label(string name, string text, Transform parent, float x = 0f, float y = 0f)
    {
        Text label = Make(name, parent, x, y).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Image Picture(string name, string sprite, Transform parent, float x = 0f, float y = 0f)
    {
        Image image = Make(name, parent, x, y).AddComponent<Image>();
        image.sprite = Art(sprite);
        return image;
    }

    /// <summary>
    /// A button made here has no Text child, so Player's click command finds it only by its object
    /// name.
    /// </summary>
    static GameObject Press(string name, Transform parent, UnityAction onClick, float x = 0f, float y = 0f)
    {
        GameObject gameObject = Make(name, parent, x, y);
        gameObject.AddComponent<Button>().onClick.AddListener(onClick);
        return gameObject;
    }

    /// <summary>a popup, inactive until the game shows it: a background, and content with a text and a button</summary>
    static GameObject MakePopup<T>(string name, Transform parent, string text, string button, System.Func<T, UnityAction> onClick) where T : Popup
    {
        T popup = Make(name, parent).AddComponent<T>();
        popup.rImage = Make("Background", popup.transform).AddComponent<RawImage>();
        popup.content = Make("Content", popup.transform);
        Label("Text", text, popup.content.transform, 0f, 100f);
        // onClick receives the popup, so the listener can be one of the popup's own methods, as in
        // fail => fail.OnClick.
        Press(button, popup.content.transform, onClick(popup), 0f, -150f);
        // Built inactive: Player neither shows it nor finds its button until it is activated.
        popup.gameObject.SetActive(false);
        return popup.gameObject;
    }

    static void MakeCamera()
    {
        // An orthographic size of 5 makes the view 10 world units tall. Engine.ToScreen and the
        // touch test divide that by Screen.height to turn units into pixels.
        Make("Main Camera", null).AddComponent<Camera>().orthographicSize = 5f;
    }

    static Transform Holder(bool keep)
    {
        GameObject holder = Make("Prefabs", null);
        // The inactive holder keeps prefabs from getting Start or Update and from showing.
        // Instantiate copies a prefab's own activeSelf, which stays true, so clones come out
        // active.
        holder.SetActive(false);
        if (keep)
        {
            // Kept only for the Loading scene, whose prefabs must outlive its unload; holders of
            // other scenes go with their scene.
            Object.DontDestroyOnLoad(holder);
        }
        return holder.transform;
    }

    static void LoadingScene()
    {
        MakeCamera();
        Loading loading = Make("Loading", null).AddComponent<Loading>();
        loading.loadingTxt = Label("Text", "Loading.", loading.transform);
        GameObject controllerObject = Make("Controller", null);
        Controller controller = controllerObject.AddComponent<Controller>();
        // Purchaser and Ads sit on the Controller object and run their Start on the frame after
        // this scene is built.
        controllerObject.AddComponent<Purchaser>();
        controllerObject.AddComponent<Ads>();
        // One AudioSource per clip, added in this order, each clip named after its sound.
        foreach (string clip in new[] { "button", "block move", "win", "lose", "prize", "finish", "three-star win" })
        {
            controllerObject.AddComponent<AudioSource>().clip = new AudioClip { name = clip };
        }
        // Player.Tint prints "(dark)" for exactly this colour.
        controller.colorDark = new Color(0.25f, 0.25f, 0.25f);
        Transform prefabs = Holder(true);
        controller.shopPrefab = ShopPrefab(prefabs);
        controller.ratePrefab = RatePrefab(prefabs);
    }

    static GameObject ShopPrefab(Transform prefabs)
    {
        GameObject root = Make("Shop", prefabs);
        Shop shop = root.AddComponent<Shop>();
        Label("Title", "Shop", root.transform, 0f, 560f);
        shop.txtNumberHint = Label("Hints", "0", root.transform, 250f, 560f);
        // These three arrays run in parallel: entry i gets actions[i] and texts[i], so they must
        // keep the same length and order.
        string[] entries = { "FreeHint", "Buy12Hint", "Buy30Hint", "Buy50Hint", "Buy200Hint", "RemoveAds" };
        UnityAction[] actions = { shop.FreeHint, shop.Buy12Hint, shop.Buy30Hint, shop.Buy50Hint, shop.Buy200Hint, shop.RemoveAdsButton };
        string[] texts = { "Free Hint", "12 Hints 0.99$", "30 Hints 1.99$", "50 Hints 2.99$", "200 Hints 4.99$", "Remove Ads 1.99$" };
        for (int i = 0; i < entries.Length; i++)
        {
            // Entries step down 170 units from 150: 150, -20, -190, -360, -530, -700.
            GameObject entry = Press(entries[i], root.transform, actions[i], 0f, 150f - i * 170f);
            entry.AddComponent<ShopSlider>();
            Text text = Label("Text", texts[i], entry.transform);
            // Only the free-hint entry's label is handed to Shop, as txtInfoFree.
            if (i == 0)
            {
                shop.txtInfoFree = text;
            }
        }
        Press("Back", root.transform, shop.OnBackButton, -300f, 580f);
        return root;
    }

    static GameObject RatePrefab(Transform prefabs)
    {
        GameObject root = Make("Rate", prefabs);
        GameObject popupObject = Make("PopupRate", root.transform);
        // PopupRate and Rate share one object under a plain root, and popup.parent points at that
        // root.
        PopupRate popup = popupObject.AddComponent<PopupRate>();
        Rate rate = popupObject.AddComponent<Rate>();
        popup.parent = root;
        popup.rImage = Make("Background", popupObject.transform).AddComponent<RawImage>();
        popup.content = Make("Content", popupObject.transform);
        Transform content = popup.content.transform;
        Label("Title", "Rate this game", content, 0f, 200f);
        rate.starTxt = Label("Stars", string.Empty, content, 0f, 120f);
        UnityAction[] picks = { rate.Star1, rate.Star2, rate.Star3, rate.Star4, rate.Star5 };
        Image[] stars = new Image[5];
        for (int i = 0; i < 5; i++)
        {
            // Five stars 100 units apart, from x -200 to 200; picks[i] handles a rating of i + 1
            // stars.
            GameObject star = Press("Star" + (i + 1), content, picks[i], -200f + i * 100f, 0f);
            // The star picture goes on the button's own object, so button and sprite print on one
            // line.
            stars[i] = star.AddComponent<Image>();
            stars[i].sprite = Art("star");
        }
        rate.star1 = stars[0];
        rate.star2 = stars[1];
        rate.star3 = stars[2];
        rate.star4 = stars[3];
        rate.star5 = stars[4];
        rate.RateBtn = Press("RateButton", content, rate.RateButton, 0f, -150f).GetComponent<Button>();
        return root;
    }

    static void HomeScene()
    {
        MakeCamera();
        HomeController home = Make("HomeController", null).AddComponent<HomeController>();
        GameObject canvas = Make("Canvas", null);
        // The canvas starts inactive, so none of its buttons can be shown or clicked until
        // CanvasOnScene is activated.
        canvas.SetActive(false);
        home.CanvasOnScene = canvas;
        Label("Title", "GodLine", canvas.transform, 0f, 400f);
        Press("Play", canvas.transform, home.OnButtonPlay, 0f, 0f);
        Press("Shop", canvas.transform, home.OnShopButton, 0f, -200f);
        GameObject sound = Press("Sound", canvas.transform, home.ButtonSound, -200f, -400f);
        home.renderSound = sound.AddComponent<Image>();
        home.spriteSoundOn = Art("sound on");
        home.spriteSoundOff = Art("sound off");
        GameObject share = Make("Share", canvas.transform, 0f, -400f);
        // The handler is on the Share component of this same object, so the button is built inline
        // instead of with Press.
        share.AddComponent<Button>().onClick.AddListener(share.AddComponent<Share>().OnAndroidTextSharingClick);
        Press("Rate", canvas.transform, home.ButtonRate, 200f, -400f);
    }

    static void LevelScene()
    {
        MakeCamera();
        Transform prefabs = Holder(false);
        GameObject entry = Make("Level", prefabs);
        Level level = entry.AddComponent<Level>();
        entry.AddComponent<Slider>();
        // Each clone's Button calls its own Level component, because Engine's Instantiate repoints
        // listener targets to the cloned components.
        entry.AddComponent<Button>().onClick.AddListener(level.ButtonClick);
        level.nameText = Label("Name", string.Empty, entry.transform, -100f, 0f);
        level.playText = Label("Play", string.Empty, entry.transform, 150f, 0f);
        GameObject canvas = Make("Canvas", null);
        LevelController levelController = canvas.AddComponent<LevelController>();
        levelController.levelPrefab = entry;
        Press("Back", canvas.transform, levelController.Back, -300f, 580f);
    }

    static void StageScene()
    {
        MakeCamera();
        Transform prefabs = Holder(false);
        GameObject stage = Make("Stage", prefabs);
        Stage open = stage.AddComponent<Stage>();
        stage.AddComponent<Image>().sprite = Art("stage");
        stage.AddComponent<StageSlider>();
        stage.AddComponent<Button>().onClick.AddListener(open.OnClick);
        Label("Number", string.Empty, stage.transform, 0f, 10f);
        open.star1 = Picture("Star1", "star", stage.transform, -40f, -40f);
        open.star2 = Picture("Star2", "star", stage.transform, 0f, -40f);
        open.star3 = Picture("Star3", "star", stage.transform, 40f, -40f);
        // The locked prefab has a Stage but no Button, label or stars, so a locked stage shows
        // only its sprite and cannot be clicked.
        GameObject locked = Make("LockedStage", prefabs);
        locked.AddComponent<Stage>();
        locked.AddComponent<Image>().sprite = Art("locked stage");
        locked.AddComponent<StageSlider>();
        GameObject canvas = Make("Canvas", null);
        StageController stageController = canvas.AddComponent<StageController>();
        stageController.stagePrefab = stage;
        stageController.lockStagePrefab = locked;
        stageController.spriteCurrentStage = Art("current stage");
        stageController.numberStage = Label("Count", string.Empty, canvas.transform, 250f, 580f);
        Press("Back", canvas.transform, stageController.Escape, -300f, 580f);
    }

    static void GamePlayScene()
    {
        MakeCamera();
        Transform prefabs = Holder(false);
        GameController game = Make("GameController", null).AddComponent<GameController>();
        // Both materials start fully transparent, so Player hides every renderer that uses them
        // until the alpha rises; an alpha below 1 prints as faint.
        game.hintMaterial = new Material { name = "hint", color = new Color(1f, 1f, 1f, 0f) };
        game.finishLineMaterial = new Material { name = "finish line", color = new Color(1f, 1f, 1f, 0f) };
        // Index layout of game.sprites: 0 bulb off, 1 battery, 2 blank, 3 blank static. Then come
        // each side and its static form (top 4 … bottom static 11), the six pairs at 12–23, the
        // crosses at 24–27, bulb on at 28, and the bulb pairs with their static forms at 29–40.
        List<string> tiles = new List<string> { "bulb off", "battery", "blank", "blank static" };
        List<string> hints = new List<string>();
        // Hints run sides 0–3, pairs 4–9 and crosses 10–11. Lines run sides 0–3 and pairs 4–9,
        // then the bulb pairs at 10–15 before the crosses at 16–17.
        List<string> lines = new List<string>();
        foreach (string side in sides)
        {
            tiles.Add(side);
            tiles.Add(side + " static");
            hints.Add("hint " + side);
            lines.Add("line " + side);
        }
        foreach (string pair in pairs)
        {
            tiles.Add(pair);
            tiles.Add(pair + " static");
            hints.Add("hint " + pair);
            lines.Add("line " + pair);
        }
        foreach (string pair in pairs)
        {
            lines.Add("line bulb " + pair);
        }
        foreach (string cross in new[] { "cross top-left", "cross top-right" })
        {
            tiles.Add(cross);
            tiles.Add(cross + " static");
            hints.Add("hint " + cross);
            lines.Add("line " + cross);
        }
        tiles.Add("bulb on");
        foreach (string pair in pairs)
        {
            tiles.Add("bulb " + pair);
            tiles.Add("bulb " + pair + " static");
        }
        game.sprites = tiles.ConvertAll(Art).ToArray();
        game.spriteHint = hints.ConvertAll(Art).ToArray();
        game.spriteFinishLine = lines.ConvertAll(Art).ToArray();

        GameObject tile = Make("Tile", prefabs);
        RTBObject rtb = tile.AddComponent<RTBObject>();
        rtb.render = tile.AddComponent<SpriteRenderer>();
        // A 5 by 5 unit box, scaled by the tile's lossyScale, is the only collider built in this
        // scene, so only tiles can receive OnMouseDown.
        tile.AddComponent<BoxCollider2D>().size = new Vector2(5f, 5f);
        // Each tile has three renderers: its own, a piece on top, and a finish line that starts
        // disabled and uses finishLineMaterial.
        rtb.renderChildren = Make("Piece", tile.transform).AddComponent<SpriteRenderer>();
        rtb.renderFinishLine = Make("FinishLine", tile.transform).AddComponent<SpriteRenderer>();
        rtb.renderFinishLine.sharedMaterial = game.finishLineMaterial;
        rtb.renderFinishLine.enabled = false;
        game.rtbObjectPrefab = tile;
        game.hintPrefab = Make("Hint", prefabs);
        // The hint prefab's renderer holds the same Material object as game.hintMaterial.
        game.hintPrefab.AddComponent<SpriteRenderer>().sharedMaterial = game.hintMaterial;

        Transform canvas = Make("Canvas", null).transform;
        game.textNumberLevel = Label("LevelNumber", string.Empty, canvas, 0f, 520f);
        game.textLevelName = Label("LevelName", string.Empty, canvas, 0f, 470f);
        game.textBest = Label("Best", string.Empty, canvas, -200f, 400f);
        game.textMove = Label("Moves", string.Empty, canvas, 200f, 400f);
        game.numberHint = Label("Hints", string.Empty, canvas, 300f, 560f);
        Press("Back", canvas, game.Escape, -300f, 580f);
        Press("Level", canvas, game.GotoLevel, -150f, 580f);
        Press("Hint", canvas, game.Hint, 250f, 580f);
        Press("Undo", canvas, game.Undo, -200f, -560f);
        Press("Reset", canvas, game.Reset, 200f, -560f);
        game.startText = Picture("Start", "START", canvas);
        game.startText.gameObject.SetActive(false);

        // The win popup is built by hand rather than with MakePopup, because it also carries three
        // star slots with stars, a percent label and a Next button.
        PopupWin win = Make("PopupWin", canvas).AddComponent<PopupWin>();
        win.rImage = Make("Background", win.transform).AddComponent<RawImage>();
        win.content = Make("Content", win.transform);
        win.starsAppear = new StarAppear[3];
        for (int i = 0; i < 3; i++)
        {
            Picture("Slot" + (i + 1), "star slot", win.content.transform, -120f + i * 120f, 100f);
            Image star = Picture("Star" + (i + 1), "star", win.content.transform, -120f + i * 120f, 100f);
            // Each star sits over its slot at scale 0, so Player hides it until its StarAppear
            // grows it.
            star.transform.localScale = new Vector3(0f, 0f, 1f);
            win.starsAppear[i] = star.gameObject.AddComponent<StarAppear>();
        }
        game.textProcessComplete = Label("Percent", string.Empty, win.content.transform, 0f, 0f);
        Press("Next", win.content.transform, win.OnClick, 0f, -150f);
        win.gameObject.SetActive(false);
        game.popupWin = win.gameObject;

        // Fail offers a retry and the invite popup leads to the shop; MakePopup leaves both
        // inactive.
        game.popupFail = MakePopup<PopupFail>("PopupFail", canvas, "Fail", "Retry", fail => fail.OnClick);
        game.popupInviteShop = MakePopup<PopupInvite>("PopupInvite", canvas, "No hints left", "Shop", invite => invite.ButtonShop);
    }
}

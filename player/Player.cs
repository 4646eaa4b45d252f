// The player's part of Unity at run time: it starts the Loading scene, runs frames, turns typed commands
// into touches and keys, and tells what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Player
{
    public const string Commands = "commands: click NAME, key Escape, drag X Y TOX TOY (screen pixels), wait SECONDS, quit";

    /// <summary>
    /// Index of the first entry of Engine.events not yet printed; Screen moves it forward, so each
    /// event appears in only one screen.
    /// </summary>
    int eventsShown;

    public Player()
    {
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        // Engine builds a scene that was asked for at the end of a frame, so after this single
        // step the Loading scene's objects exist; their Start waits for the next frame. Register
        // must come first because the builder is looked up by name.
        Engine.Step();
    }

    public bool HasQuit
    {
        // True once anything has recorded "quit"; Program then stops reading commands.
        get { return Engine.events.Contains("quit"); }
    }

    public void Run(float seconds)
    {
        // Runs seconds × 60 frames, rounded: 1 gives 60 steps, 0.5 gives 30 and 0.01 gives 1 (0.6
        // rounds up). Zero or a negative time runs none.
        for (int frame = 0; frame < Math.Round(seconds * 60f); frame++)
        {
            Engine.Step();
        }
    }

    /// <summary>one typed command, then about a second of game time; answers the screen</summary>
    public string Do(string command)
    {
        // Runs of spaces count as one separator. An empty command leaves no words, so words[0]
        // throws IndexOutOfRangeException, which the filter below turns into the help text.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words[0])
            {
                case "click":
                    // The rest of the words form the name, so "click Free Hint" looks for "Free
                    // Hint". Doubled spaces inside a name become single ones.
                    string name = string.Join(" ", words, 1, words.Length - 1);
                    if (!Click(name))
                    {
                        return "no button " + name + "\n";
                    }
                    break;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "drag":
                    // Needs four numbers: with fewer words the range words[1..5] throws
                    // ArgumentOutOfRangeException, an ArgumentException. Extra words are ignored,
                    // and the invariant culture makes a dot the decimal point.
                    float[] at = Array.ConvertAll(words[1..5], word => float.Parse(word, CultureInfo.InvariantCulture));
                    Drag(at[0], at[1], at[2], at[3]);
                    break;
                case "wait":
                    // wait runs just the given time, without the extra second the other commands
                    // get.
                    Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                    return Screen();
                default:
                    return Commands + "\n";
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is ArgumentException || e is FormatException)
        {
            return Commands + "\n";
        }
        // click, key and drag end here: 60 frames for the game to react before the screen is read.
        Run(1f);
        return Screen();
    }

    /// <summary>a touch on the button, then its onClick as Unity's UI calls it; false when no such button shows</summary>
    public bool Click(string name)
    {
        Button button = null;
        // Searches from the last root made back to the first and stops at the first match, so a
        // name found in two roots resolves to the later root.
        for (int i = Engine.roots.Count - 1; i >= 0 && !button; i--)
        {
            button = FindButton(Engine.roots[i], name);
        }
        if (!button)
        {
            return false;
        }
        Vector3 at = button.transform.position;
        // The button's world position is used as a pixel offset from the screen centre. The press
        // is held for exactly one frame so that Engine's OnMouseDown pass sees it, and is then
        // released.
        Engine.SetMouse(UnityEngine.Screen.width / 2f + at.x, UnityEngine.Screen.height / 2f + at.y, true);
        Engine.Step();
        Engine.SetMouse(UnityEngine.Screen.width / 2f + at.x, UnityEngine.Screen.height / 2f + at.y, false);
        // onClick is called directly, not through the touch. A button that is found but not
        // interactable still returns true, though it does not fire.
        if (button.interactable)
        {
            button.onClick.Invoke();
        }
        return true;
    }

    /// <summary>a button by its object's name or by the text it shows</summary>
    static Button FindButton(GameObject gameObject, string name)
    {
        // An inactive object hides its whole subtree, as it does in Screen.
        if (!gameObject.activeSelf)
        {
            return null;
        }
        Button button = gameObject.GetComponent<Button>();
        // The text may sit on a descendant, so a Shop entry answers to both its object name
        // "FreeHint" and its label "Free Hint".
        Text text = gameObject.GetComponentInChildren<Text>();
        if (button && (gameObject.name == name || (text && text.text == name)))
        {
            return button;
        }
        Button found = null;
        for (int i = 0; i < gameObject.transform.childCount && !found; i++)
        {
            found = FindButton(gameObject.transform.GetChild(i).gameObject, name);
        }
        return found;
    }

    /// <summary>press at a screen point, move to another over a few frames, release</summary>
    public void Drag(float x, float y, float toX, float toY)
    {
        // Seven evenly spaced held positions, one frame each: from (0, 0) to (60, 30) the pointer
        // visits x 0, 10, … 60 and y 0, 5, … 30. The release is set without a step, so the next
        // frame Do runs sees it.
        for (int step = 0; step <= 6; step++)
        {
            Engine.SetMouse(x + (toX - x) * step / 6f, y + (toY - y) * step / 6f, true);
            Engine.Step();
        }
        Engine.SetMouse(toX, toY, false);
    }

    /// <summary>each active object that shows something, indented by depth, then what was heard, opened or sent</summary>
    public string Screen()
    {
        StringBuilder screen = new StringBuilder("== " + Engine.sceneName + " ==\n");
        foreach (GameObject root in Engine.roots.ToArray())
        {
            Show(root, 0, screen);
        }
        for (; eventsShown < Engine.events.Count; eventsShown++)
        {
            screen.Append("-- " + Engine.events[eventsShown] + "\n");
        }
        return screen.ToString();
    }

    static void Show(GameObject gameObject, int depth, StringBuilder screen)
    {
        Transform transform = gameObject.transform;
        // Zero scale on either axis hides the object and its children, such as win-popup stars
        // before StarAppear grows them.
        if (!gameObject.activeSelf || transform.localScale.x == 0f || transform.localScale.y == 0f)
        {
            return;
        }
        List<string> parts = new List<string>();
        Button button = gameObject.GetComponent<Button>();
        if (button)
        {
            parts.Add("[" + gameObject.name + (button.interactable ? "]" : "] (off)"));
        }
        Text text = gameObject.GetComponent<Text>();
        if (text && text.text.Length > 0)
        {
            parts.Add("\"" + text.text + "\"");
        }
        Image image = gameObject.GetComponent<Image>();
        if (image && image.sprite)
        {
            parts.Add("<" + image.sprite.name + ">" + Tint(image.color));
        }
        SpriteRenderer render = gameObject.GetComponent<SpriteRenderer>();
        Material material = render ? render.sharedMaterial : null;
        // A sprite renderer shows only while it is enabled, has a sprite, and has either no
        // material or one with alpha above zero. An alpha below one adds "faint".
        if (render && render.enabled && render.sprite && (!material || material.color.a > 0f))
        {
            Vector2 at = Engine.ToScreen(transform.position);
            parts.Add(render.sprite.name + " @ (" + Math.Round(at.x) + ", " + Math.Round(at.y) + ")" + (material && material.color.a < 1f ? " faint" : string.Empty));
        }
        // Only objects that printed a line indent their children; a container that shows nothing
        // leaves its children at its own depth.
        if (parts.Count > 0)
        {
            screen.Append(new string(' ', depth * 2) + string.Join(" ", parts) + "\n");
            depth++;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            Show(transform.GetChild(i).gameObject, depth, screen);
        }
    }

    static string Tint(Color color)
    {
        // White prints nothing and the Controller's dark colour prints "(dark)". Any other colour
        // prints RGBA hex with each channel truncated: (1, 0.5, 0, 1) gives #FF7F00FF, since 0.5 ×
        // 255 = 127.5 becomes 127.
        if (color.Equals(Color.white))
        {
            return string.Empty;
        }
        if (Controller.main && color.Equals(Controller.main.colorDark))
        {
            return " (dark)";
        }
        return " (#" + ((int)(color.r * 255)).ToString("X2") + ((int)(color.g * 255)).ToString("X2") + ((int)(color.b * 255)).ToString("X2") + ((int)(color.a * 255)).ToString("X2") + ")";
    }
}

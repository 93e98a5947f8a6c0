/*
 * Drives the game from text: Start seeds Unity's random state and hands Engine the scene builders,
 * and Command turns each line into a touch, a release, a wait, a click or a printout. A touch, a
 * release and a click that finds its object each run one Engine.Frame, and wait runs one frame per
 * 0.02-second deltaTime. Show reads the live scene back through Unity's find methods, which see
 * only active objects.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Plays Unity's part for the player: starts at the title scene, turns commands into touches, clicks and
/// frames, and prints what the player would see. Screen pixels run from (0, 0) at the bottom left to
/// (1920, 1080); the magic wand is at pixel (420, 432).
/// </summary>
public static class Host
{
    static readonly string[] sceneNames = { "title", "game", "game over" };

    public static void Start(int? seed)
    {
        // Seeding comes before Engine.Start, so randomness used while the first scene starts
        // already follows the seed.
        if (seed != null) UnityEngine.Random.InitState(seed.Value);
        Engine.Start(Scenes.All);
    }

    public static void Down(float x, float y) => Touch(TouchPhase.Began, new Vector2(x, y));

    public static void Move(float x, float y) => Touch(TouchPhase.Moved, new Vector2(x, y));

    public static void Up()
    {
        // Releases where the held touch last was; with no touch held it still runs one frame, so
        // the command always advances time.
        if (Input.touchCount > 0) Touch(TouchPhase.Ended, Input.GetTouch(0).position);
        else Engine.Frame();
    }

    static void Touch(TouchPhase phase, Vector2 position)
    {
        Engine.SetTouch(phase, position);
        Engine.Frame();
    }

    public static void Wait(float seconds)
    {
        // One frame per deltaTime of 0.02 seconds, rounded: wait 2.5 runs 125 frames, and zero or
        // negative seconds run none.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Engine.Frame();
    }

    /// <summary>A pointer click on the active object of that name: it is selected, then its button runs if interactable.</summary>
    public static bool Click(string name)
    {
        // Find sees only active objects, so a button under a hidden parent cannot be clicked.
        GameObject target = GameObject.Find(name);
        if (target == null) return false;
        // Selecting first lets the select and deselect handlers run before the button's listeners.
        EventSystem.current.SetSelectedGameObject(target);
        Button button = target.GetComponent<Button>();
        // A locked button is still selected and still gets a frame, and the click counts as done.
        if (button != null && button.interactable) button.onClick.Invoke();
        Engine.Frame();
        return true;
    }

    public static void Command(string line)
    {
        // Empty entries are dropped so extra spaces are harmless; everything after the first word
        // is rejoined, so names with spaces such as magic wand still match.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = string.Join(" ", words.Skip(1));
        // Any other exception from the game's scripts goes to standard error, and the input loop
        // keeps reading.
        try
        {
            switch (words.FirstOrDefault())
            {
                case null: break;
                // A missing coordinate throws IndexOutOfRangeException and a non-number
                // FormatException; both print bad command.
                case "down": Down(Number(words[1]), Number(words[2])); break;
                case "move": Move(Number(words[1]), Number(words[2])); break;
                case "up": Up(); break;
                case "wait": Wait(Number(words[1])); break;
                case "click": if (!Click(name)) Console.WriteLine("no object to click named " + name); break;
                case "show": Console.Write(Show()); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine("bad command: " + line); }
        catch (Exception e) { Console.Error.WriteLine(e); }
    }

    /// <summary>
    /// Invariant culture, so 1.5 parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    public static string Show()
    {
        var s = new StringBuilder("scene " + sceneNames[Scenes.current] + "\n");
        s.Append("buttons " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name + (b.interactable ? "" : " (locked)"))) + "\n");
        if (Find<TMP_Text>("money") is TMP_Text money) s.Append("money " + money.text + "\n");
        // A banner's line breaks, written as space-newline-space, are joined into one line.
        foreach (fade banner in UnityEngine.Object.FindObjectsOfType<fade>()) s.Append("banner " + banner.text.text?.Replace(" \n ", " ") + "\n");
        if (Find<towerController>("tower") is towerController tower) s.Append($"tower health {tower.healthSlider.value}/{tower.healthSlider.maxValue}\n");
        // Cooldown buttons that are absent or hidden are skipped; child 0 is the countdown text,
        // shown as - while inactive, and the fill prints with two decimals.
        foreach (GameObject button in new[] { "airButton", "fireButton", "iceButton", "earthButton" }.Select(GameObject.Find).Where(b => b != null))
        {
            TMP_Text text = button.transform.GetChild(0).GetComponent<TMP_Text>();
            s.Append($"{button.name} cooldown {(text.gameObject.activeSelf ? text.text : "-")} fill {button.GetComponent<Image>().fillAmount:0.00}\n");
        }
        // The shop lines appear only while the shop canvas is active.
        if (GameObject.Find("newShopCanvas") != null)
        {
            s.Append("shop: " + Find<TMP_Text>("descriptionText").text?.Trim() + "\n");
            s.Append("cost " + Find<TMP_Text>("cost").text + "\n");
            s.Append("tiles " + string.Join(", ", GameObject.FindGameObjectsWithTag("shopButton").Select(t => t.GetComponent<shopButtonController>().text.GetComponent<TMP_Text>().text)) + "\n");
        }
        // Dots exist only after prepareDots has made them, and only the active ones print.
        if (Find<Trajectory>("Trajectory") is Trajectory trajectory && trajectory.transform.childCount > 0)
            s.Append("dots " + string.Join(" ", Enumerable.Range(0, trajectory.transform.childCount).Select(trajectory.transform.GetChild).Where(d => d.gameObject.activeSelf).Select(d => d.position)) + "\n");
        // Child 0 of an enemy is its canvas and that canvas's child 1 the status image, so the
        // status is the sprite's name, empty when none is set.
        foreach (enemyController enemy in UnityEngine.Object.FindObjectsOfType<enemyController>())
            s.Append($"enemy {enemy.name} at {enemy.transform.position} health {enemy.currentHealth}/{enemy.maxHealth} immune {enemy.immunity} status {enemy.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite?.name}\n");
        foreach (MonoBehaviour spell in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().Where(b => b is airMagicController || b is fireMagicController
            || b is iceMagicController || b is earthMagicController || b is iceFieldController))
            s.Append($"spell {spell.name} at {spell.transform.position}\n");
        return s.ToString();
    }

    /// <summary>
    /// Gives null when no active object has that name, which the is-patterns in Show rely on to
    /// skip a section.
    /// </summary>
    static T Find<T>(string name) => GameObject.Find(name) is GameObject g ? g.GetComponent<T>() : default;
}

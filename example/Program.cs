/*
 * Drives the game from standard input. Boot sets the platform and loads the first scene of
 * Scenes.BuildList, then each input line is split into words and handled as hold, wait, click,
 * swipe or show. Hold, wait, click and swipe move the engine forward with Engine.Frame, while show
 * only prints. Input.held and Input.touches are the state shared with the engine: they are set
 * before the frames and cleared after. A line that cannot be used prints "not a command" and runs
 * no frame.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's host part: loads the build list, starts in MainMenu, plays the commands typed on
/// standard input and prints a status line after each.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Boot(args.Contains("--android"));
        string line;
        while ((line = Console.ReadLine()) != null)
            Execute(line);
    }

    public static void Boot(bool android)
    {
        // Set before Engine.Boot, because booting loads scene 0 and sends Awake and OnEnable at
        // once, so scripts can already read the platform there.
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Engine.Boot(Scenes.BuildList());
    }

    public static void Execute(string line)
    {
        // Runs of spaces count as one, and a blank line returns here without even a status line.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        try
        {
            // Every word between hold and the frame count is rejoined and then split on +, so hold
            // left shift+w 30 holds "left shift" and "w" together for 30 frames.
            if (words[0] == "hold" && words.Length > 2)
                Hold(string.Join(" ", words.Skip(1).Take(words.Length - 2)).Split('+'), int.Parse(words.Last()));
            else if (words[0] == "wait" && words.Length == 2)
                Hold(new string[0], int.Parse(words[1]));
            else if (words[0] == "click" && words.Length >= 3)
                Click(words[1], words[2], words.Skip(3).Select(n => (object)int.Parse(n)).ToArray());
            else if (words[0] == "swipe" && words.Length == 5)
                Swipe(words.Skip(1).Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray());
            else if (words[0] == "show" && words.Length >= 2)
                Show(string.Join(" ", words.Skip(1)));
            else
            {
                Console.WriteLine("not a command: " + line);
                return;
            }
        }
        catch (Exception e) when (e is FormatException || e is TargetParameterCountException)
        {
            Console.WriteLine("not a command: " + line);
            return;
        }
        Console.WriteLine(Status());
    }

    /// <summary>
    /// Keys go by the engine's names (w, up, space, left shift...); keys joined by + are held
    /// together.
    /// </summary>
    static void Hold(string[] keys, int frames)
    {
        // With a frame count of zero or less, no frame runs; wait passes no keys, so it only lets
        // frames pass.
        Input.held.UnionWith(keys);
        for (int frame = 0; frame < frames; frame++)
            Engine.Frame();
        Input.held.ExceptWith(keys);
    }

    /// <summary>
    /// Calls a public handler on the scene's component of that type, as a UI button does.
    /// </summary>
    static void Click(string typeName, string methodName, object[] numbers)
    {
        // GetType needs the full type name and looks only in the assembly that holds GameState; an
        // unknown type or method prints a message, but one frame still runs.
        Type type = typeof(GameState).Assembly.GetType(typeName);
        MethodInfo method = type?.GetMethod(methodName);
        UnityEngine.Object target = type == null ? null : UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
        if (target == null || method == null)
            Console.WriteLine("nothing here to click: " + typeName + " " + methodName);
        else
            method.Invoke(target, numbers.Length == 0 ? null : numbers);
        Engine.Frame();
    }

    /// <summary>
    /// One touch: it begins at the first point, moves to the second in ten frames unless they are
    /// the same, and ends there.
    /// </summary>
    static void Swipe(float[] points)
    {
        // Each move covers a tenth of the distance: swipe 0 0 100 50 gives step (10, 5), Moved
        // touches at (10, 5) through (100, 50), then Ended there, twelve frames in all; equal
        // points give only Began and Ended.
        Vector2 step = new Vector2((points[2] - points[0]) / 10, (points[3] - points[1]) / 10);
        Touch(TouchPhase.Began, new Vector2(points[0], points[1]), new Vector2(0, 0));
        for (int moved = 1; moved <= 10 && (step.x != 0 || step.y != 0); moved++)
            Touch(TouchPhase.Moved, new Vector2(points[0] + step.x * moved, points[1] + step.y * moved), step);
        Touch(TouchPhase.Ended, new Vector2(points[2], points[3]), new Vector2(0, 0));
        // Cleared after the Ended frame, so later frames see no touch.
        Input.touches = new Touch[0];
    }

    static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        Input.touches = new[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
        Engine.Frame();
    }

    static void Show(string name)
    {
        // The name arrives rejoined with single spaces, so show Main Camera finds "Main Camera";
        // the first object with that exact name is printed along with its subtree.
        GameObject shown = Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(o => o.name == name);
        if (shown == null)
            Console.WriteLine("no " + name + " here");
        else
            Show(shown, "");
    }

    /// <summary>
    /// What a screen would show of the object and its children.
    /// </summary>
    static void Show(GameObject shown, string indent)
    {
        string line = indent + shown.name + (shown.activeSelf ? "" : " (inactive)") + " scale " + shown.transform.localScale;
        // UI objects, which have a RectTransform, get no world position or rotation.
        if (!(shown.transform is RectTransform))
            line += " at " + shown.transform.position + " turned " + shown.transform.rotation.eulerAngles;
        if (shown.GetComponent<Canvas>() != null)
            line += " scale factor " + shown.GetComponent<Canvas>().scaleFactor;
        if (shown.GetComponent<Text>() != null)
            line += " text \"" + shown.GetComponent<Text>().text + "\"";
        if (shown.GetComponent<TextMesh>() != null)
            line += " text \"" + shown.GetComponent<TextMesh>().text + "\"";
        Image image = shown.GetComponent<Image>();
        if (image != null)
            line += " colour " + image.color + " sprite " + (image.sprite == null ? "none" : image.sprite.name);
        if (shown.GetComponent<RawImage>() != null)
            line += " texture " + (shown.GetComponent<RawImage>().texture?.name ?? "none");
        // Only a renderer that exists and is disabled counts; a missing one gives null, which is
        // not false.
        if (shown.GetComponent<MeshRenderer>()?.enabled == false)
            line += " hidden";
        if (shown.GetComponent<ParticleSystem>()?.isPlaying == true)
            line += " particles playing";
        AudioSource audio = shown.GetComponent<AudioSource>();
        if (audio != null)
            line += " sound " + (audio.clip?.name ?? "none") + (audio.isPlaying ? " playing" : "");
        Console.WriteLine(line);
        for (int child = 0; child < shown.transform.childCount; child++)
            Show(shown.transform.GetChild(child).gameObject, indent + "  ");
    }

    /// <summary>
    /// Scene, GameState.CurrentState ("-" before the scene's first frame), timeScale, the ball's
    /// position and the stars shown on the HUD.
    /// </summary>
    static string Status()
    {
        GameObject ball = GameObject.Find("Boll");
        // A HUD star counts once Star1 to Star3 reach scale one; the scenes create them at scale
        // zero, and a missing star gives null, which never equals one.
        int stars = Enumerable.Range(1, 3).Count(n => GameObject.Find("Star" + n)?.transform.localScale == Vector3.one);
        // timeScale uses the invariant culture so its decimal mark stays a dot, and the ball part
        // is left out where no Boll exists, as in MainMenu.
        return SceneManager.GetActiveScene().name + " " + (Camera.main.GetComponent<GameState>().CurrentState ?? "-")
            + " time " + Time.timeScale.ToString(CultureInfo.InvariantCulture)
            + (ball == null ? "" : " ball " + ball.transform.position) + " stars " + stars;
    }
}

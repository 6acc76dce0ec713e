using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The build list: MainMenu, then Level0 to Level9, each created in code with the objects that the
/// scripts look up. The levels share one layout: the ball starts at the middle of the floor, the
/// star and then the win platform lie ahead (w), the gutter to the right (d), the all-axis platform
/// to the left (a), and the rival that waits to be touched behind (s).
/// </summary>
public static class Scenes
{
    public static List<(string name, Action create)> BuildList()
    {
        List<(string name, Action create)> buildList = new List<(string name, Action create)>();
        buildList.Add(("MainMenu", () => Common()));
        for (int level = 0; level < 10; level++)
            buildList.Add(("Level" + level, Level));
        return buildList;
    }

    static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        if (parent != null)
            made.transform.SetParent(parent.transform);
        return made;
    }

    /// <summary>
    /// What every scene holds: the camera, the canvas with the levels menu, and the music.
    /// </summary>
    static GameObject Common()
    {
        GameObject camera = Make("Main Camera", null, typeof(Camera), typeof(GameState), typeof(AudioSource));
        camera.tag = "MainCamera";
        GameObject canvas = Make("Canvas", null, typeof(RectTransform), typeof(Canvas));

        GameObject menu = Make("LevelsMenu", canvas, typeof(RectTransform));
        menu.tag = "UIScreen";
        menu.transform.localScale = Vector3.zero;
        Make("Title", menu, typeof(RectTransform));
        GameObject list = Make("List", menu, typeof(RectTransform));
        Make("Header", list, typeof(RectTransform));
        Make("CloseButton", list, typeof(RectTransform));
        Make("Divider", list, typeof(RectTransform));
        for (int level = 0; level <= 10; level++)
        {
            GameObject entry = Make("Level" + level, list, typeof(RectTransform), typeof(Button));
            for (int star = 0; star < 3; star++)
                Make("StarSlot" + star, entry, typeof(RectTransform), typeof(Image));
            Make("Label", entry, typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = level.ToString();
        }

        Make("MusicManager", null, typeof(AudioSource), typeof(MusicManager));
        return camera;
    }

    static void Level()
    {
        GameObject camera = Common();
        GameObject canvas = GameObject.Find("Canvas");
        GameState state = camera.GetComponent<GameState>();

        state.FlashImage = Make("Flash", canvas, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        state.FlashImage.color = new Color(1, 1, 1, 0);
        state.MovementButtons = Make("MovementButtons", canvas, typeof(RectTransform));
        foreach (string button in new[] { "Top", "Bottom", "Left", "Right" })
            Make(button, state.MovementButtons, typeof(RectTransform), typeof(Image));
        state.MovementButtons.SetActive(false);
        state.PauseMenu = Make("PauseMenu", canvas, typeof(RectTransform));
        state.PauseMenu.SetActive(false);

        GameObject hint = Make("HintMenu", canvas, typeof(RectTransform));
        hint.tag = "UIScreen";
        hint.transform.localScale = Vector3.zero;
        Make("HintInfoText", hint, typeof(RectTransform), typeof(Text));
        Make("HintVideo", hint, typeof(RectTransform), typeof(RawImage), typeof(VideoManager)).transform.localScale = Vector3.zero;
        for (int star = 1; star <= 3; star++)
            Make("Star" + star, canvas, typeof(RectTransform), typeof(Image)).transform.localScale = Vector3.zero;

        Make("Screen", Place(Make("TV", null), 4, 2, 8), typeof(TextMesh));
        Make("Fan", null, typeof(Rotator)).GetComponent<Rotator>().EAngles = new Vector3(0, 5, 0);

        GameObject ball = Body("Boll", 0, 0, 10, typeof(Bowl));
        Make("Arrow", ball);
        camera.AddComponent<CameraController>().Player = ball;
        camera.transform.rotation = Quaternion.Euler(new Vector3(30, 30, 0));
        camera.transform.position = ball.transform.position - camera.transform.rotation * Vector3.forward * 10;

        Box("Floor", 0, 0, 0, 10, 1, 30);
        Box("Gutter", 7, 0, 0, 4, 2, 30).GetComponent<Collider>().isTrigger = true;
        Box("AllAxisPlatform", -7, 0, 0, 4, 1, 6);
        GameObject win = Box("WinPlatform", 0, 0, 10, 2, 1, 2);
        win.AddComponent<Collider>().isTrigger = true;
        win.AddComponent<WinPlatform>();

        GameObject pickup = Box("Pickup", 0, 1, 4, 1, 1, 1);
        pickup.GetComponent<Collider>().isTrigger = true;
        pickup.AddComponent<MeshRenderer>();
        pickup.AddComponent<Star>();
        Make("Sparkle", pickup, typeof(ParticleSystem));

        Rival("Hater", 2, -3);
        GameObject waiting = Rival("TriggerHater", 0, -5);
        waiting.GetComponent<Hater>().OnTrigger = true;
        waiting.AddComponent<Collider>().isTrigger = true;
    }

    static GameObject Place(GameObject placed, float x, float y, float z)
    {
        placed.transform.position = new Vector3(x, y, z);
        return placed;
    }

    static GameObject Box(string name, float x, float y, float z, float width, float height, float depth)
    {
        GameObject box = Place(Make(name, null, typeof(Collider)), x, y, z);
        box.transform.localScale = new Vector3(width, height, depth);
        return box;
    }

    /// <summary>
    /// A unit ball standing on the floor.
    /// </summary>
    static GameObject Body(string name, float x, float z, float mass, Type script)
    {
        GameObject body = Place(Make(name, null, typeof(Rigidbody), typeof(Collider), script), x, 0.99f, z);
        body.GetComponent<Rigidbody>().mass = mass;
        return body;
    }

    /// <summary>
    /// Ten times the ball's mass, so the default Speed of 1000 moves it as the ball moves; it copies
    /// the vertical axis only, until the all-axis platform adds the horizontal one.
    /// </summary>
    static GameObject Rival(string name, float x, float z)
    {
        GameObject rival = Body(name, x, z, 100, typeof(Hater));
        rival.tag = "HaterBoll";
        rival.GetComponent<Hater>().VerticalCopy = Vector3.forward;
        for (int part = 0; part < 8; part++)
        {
            GameObject child = Make(name + "Part" + part, rival);
            if (part >= 4)
                child.AddComponent<ParticleSystem>();
        }
        return rival;
    }
}

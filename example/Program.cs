// The host's part, as Unity would do it: loads the scene, runs the frame loop and takes touches and clicks as typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        Scene.Load();
        // This first frame runs Start on each enabled behaviour on an active object, so the
        // opening state is in place before the first command is read.
        Engine.Step();
        Console.WriteLine("commands: click NAME, touch NAME, swipe DX DY, wait SECONDS, screen, quit");
        string line;
        // The loop ends at end of input or on quit, and either way it falls through to the save
        // below.
        while ((line = Console.ReadLine()) != null && Do(line))
        {
        }
        // Unity saves the prefs when the game quits
        PlayerPrefs.Save();
    }

    // Runs one command and the frames it asks for; false once the game should quit
    public static bool Do(string line)
    {
        // Repeated spaces give no empty words. A blank line gives none at all, so command is empty
        // and nothing happens.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "quit")
            return false;
        // A command with the wrong number of words, such as "click" alone, falls through to the
        // unknown-command message. A number float.Parse can't read throws. "wait 0.5" runs 30
        // frames at the default 60 a second.
        if (command == "wait" && words.Length == 2)
            Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
        else if (command == "screen")
            PrintScreen();
        else if (command == "click" && words.Length == 2)
            Click(words[1]);
        else if (command == "touch" && words.Length == 2)
            Touch(words[1]);
        else if (command == "swipe" && words.Length == 3)
            Swipe(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        else if (command != "")
            Console.WriteLine("unknown command: " + line);
        return true;
    }

    static void Click(string name)
    {
        // A missing object gives null through ?., and a disabled or non-interactable button is
        // refused the same way.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button != null && button.enabled && button.interactable)
        {
            // onClick is invoked directly, with no raycast, so whether the button is covered on
            // screen plays no part.
            button.onClick.Invoke();
            // One frame afterwards lets Update react to what the listener changed before the next
            // command.
            Engine.Step();
        }
        else
            Console.WriteLine("can't click " + name);
    }

    static void Touch(string name)
    {
        // Every pointer-down handler on the object gets the press at the screen centre. An unknown
        // name gives an empty array, which leads to the message below.
        IPointerDownHandler[] handlers = GameObject.Find(name)?.GetComponents<IPointerDownHandler>() ?? new IPointerDownHandler[0];
        foreach (IPointerDownHandler handler in handlers)
            handler.OnPointerDown(new PointerEventData { position = ScreenCentre });
        if (handlers.Length == 0)
            Console.WriteLine("can't touch " + name);
        // The frame runs even when nothing was touched.
        Engine.Step();
    }

    // A pointer down on ShootBG and up DX, DY pixels away, while its collider is on, as a raycaster would find it
    static void Swipe(float dx, float dy)
    {
        GameObject shootBG = GameObject.Find("ShootBG");
        // SwipeGesture turns this collider off when a throw starts, so a second swipe during
        // flight is refused here.
        if (shootBG == null || !shootBG.GetComponent<BoxCollider2D>().enabled)
        {
            Console.WriteLine("can't swipe now");
            return;
        }
        // Down and up are one frame apart. "swipe 300 400" releases at (1260, 940), a 500-pixel
        // swipe from the centre (960, 540).
        shootBG.GetComponent<SwipeGesture>().OnPointerDown(new PointerEventData { position = ScreenCentre });
        Engine.Step();
        shootBG.GetComponent<SwipeGesture>().OnPointerUp(new PointerEventData { position = ScreenCentre + new Vector2(dx, dy) });
        Engine.Step();
    }

    static Vector2 ScreenCentre => new Vector2(Screen.width / 2f, Screen.height / 2f);

    static readonly string[] sPanels = { "TapInstruction", "InstructionPanel", "BallSelection", "ResultScreen", "BallUnlockedPanel", "SettingsPanel", "ThemePanel", "DestinationPanel", "BestScorePanel" };

    static void PrintScreen()
    {
        // A panel is listed only when Find returns it; in Unity, Find skips inactive objects.
        Console.WriteLine("panels: " + string.Join(", ", sPanels.Where(p => GameObject.Find(p) != null)));
        // Buttons that are not interactable are marked as locked.
        Console.WriteLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.name + (b.interactable ? "" : " (locked)"))));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
            Console.WriteLine(text.name + ": " + text.text.Replace("\n", " "));
        Image comment = GameObject.Find("CommentText").GetComponent<Image>();
        // The comment counts as shown only when it has a sprite and its x offset is under half the
        // screen width, which is 960 at 1920 wide.
        if (comment.sprite != null && Math.Abs(comment.transform.localPosition.x) < Screen.width / 2f)
            Console.WriteLine("comment: " + comment.sprite.name);
        foreach (MeshRenderer mesh in UnityEngine.Object.FindObjectsOfType<MeshRenderer>())
            Console.WriteLine(mesh.name + ": " + (mesh.enabled ? "shown" : "hidden"));
        BallManager ball = BallManager.Instance;
        Console.WriteLine("ball: " + ball.transform.position + " " + ball._BallState);
    }
}

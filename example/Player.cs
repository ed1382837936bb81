// The host's side of a player: the touches, keys, tilt and looks that a phone would pass to
// Unity, typed as commands, and the player loop that runs between them.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DralaLin.UI;
using Assets.scripts.utils;

public static class Player
{
    public const float FrameTime = 1 / 60f;
    private static readonly FieldInfo progressState = typeof(ServerCommunication).GetField("progressState", BindingFlags.NonPublic | BindingFlags.Instance);

    /// <summary>
    /// Runs one command; returns what it shows, or null for quit.
    /// </summary>
    public static string Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : string.Empty;
        switch (command)
        {
            case "wait":
                Wait(Number(words[1]));
                return string.Empty;
            case "show":
                return Show();
            case "press":
                return Press(words[1]);
            case "type":
                return TypeInto(words[1], words.Length > 2 ? words[2] : string.Empty);
            case "back":
                Input.PressKey(KeyCode.Escape);
                Frame();
                return string.Empty;
            case "tap":
                Touch(new Vector2(500, 500), new Vector2(500, 500));
                return string.Empty;
            case "swipe":
                bool up = words.Length > 1 && words[1] == "up";
                Touch(new Vector2(500, up ? 300 : 700), new Vector2(500, up ? 700 : 300));
                return string.Empty;
            case "tilt":
                Input.gyro.gravity = new Vector3(Number(words[1]), 0, 0);
                return string.Empty;
            case "stick":
                return Stick(Number(words[1]), Number(words.Length > 2 ? words[2] : "0"));
            case "quit":
                return null;
        }
        return "commands: wait SECONDS, show, press NAME, type FIELD TEXT, back, tap, swipe up, swipe down, tilt X, stick X Y, quit";
    }

    /// <summary>
    /// Plays on for that much game time.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !PlayerLoop.quitRequested; i--)
        {
            Frame();
        }
    }

    /// <summary>
    /// One frame. A server command in flight is answered first, as a near server answers within
    /// a frame or two on a phone.
    /// </summary>
    public static void Frame()
    {
        ServerCommunication server = ServerCommunication.Instance;
        Stopwatch watch = Stopwatch.StartNew();
        while (server != null && InFlight(server) && watch.ElapsedMilliseconds < 15000)
        {
            Thread.Sleep(1);
        }
        PlayerLoop.Frame(FrameTime);
    }

    private static bool InFlight(ServerCommunication server)
    {
        int state = (int)progressState.GetValue(server);
        return state == (int)ProgressState.REQUEST || state == (int)ProgressState.CONNECT;
    }

    /// <summary>
    /// The menus on the screen, top last: each with its texts, input fields and images; a menu
    /// whose Hide clip has begun is marked as leaving.
    /// </summary>
    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (Menu menu in OpenMenus(true))
        {
            screen.AppendLine(menu.GetType().Name + (Leaving(menu) ? " (leaving)" : string.Empty));
            foreach (Graphic graphic in menu.GetComponentsInChildren<Graphic>())
            {
                Text text = graphic as Text;
                Image image = graphic as Image;
                if (text != null)
                {
                    screen.AppendLine("  " + Path(menu, graphic.transform) + ": " + text.text);
                }
                else if (image != null)
                {
                    screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0}: angle {1:0}, height {2:0}", Path(menu, graphic.transform), image.transform.rotation.eulerAngles.z, image.rectTransform.sizeDelta.y));
                }
            }
            foreach (InputField field in menu.GetComponentsInChildren<InputField>())
            {
                screen.AppendLine("  " + Path(menu, field.transform) + ": [" + field.text + "]");
            }
        }
        return screen.ToString();
    }

    /// <summary>
    /// The menus shown on the Canvas, in their order, top last; those leaving only when asked for.
    /// </summary>
    public static Menu[] OpenMenus(bool leaving = false)
    {
        System.Collections.Generic.List<Menu> open = new System.Collections.Generic.List<Menu>();
        foreach (Transform child in GameObject.Find("Canvas").transform)
        {
            Menu menu = child.GetComponent<Menu>();
            if (menu != null && child.gameObject.activeInHierarchy && (leaving || !Leaving(menu)))
            {
                open.Add(menu);
            }
        }
        return open.ToArray();
    }

    private static bool Leaving(Menu menu)
    {
        return menu.GetComponent<Animator>().state == "Hide";
    }

    private static string Path(Menu menu, Transform part)
    {
        string path = part.name == "Text" ? string.Empty : part.name;
        for (Transform t = part.parent; t != menu.transform; t = t.parent)
        {
            path = t.name + (path.Length > 0 ? "/" + path : string.Empty);
        }
        return path;
    }

    /// <summary>
    /// The click on the top menu's button: its public method of that name, or its Button field.
    /// </summary>
    private static string Press(string name)
    {
        Menu[] open = OpenMenus();
        if (open.Length == 0)
        {
            return "no menu is open";
        }
        Menu top = open[open.Length - 1];
        MethodInfo method = top.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, null, System.Type.EmptyTypes, null);
        FieldInfo field = top.GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        try
        {
            if (method != null)
            {
                method.Invoke(top, null);
            }
            else if (field != null && field.FieldType == typeof(Button))
            {
                ((Button)field.GetValue(top)).onClick.Invoke();
            }
            else
            {
                return top.GetType().Name + " has no button " + name;
            }
        }
        catch (TargetInvocationException e)
        {
            UnityEngine.Debug.LogException(e.InnerException);
        }
        Frame();
        return string.Empty;
    }

    private static string TypeInto(string name, string text)
    {
        Menu[] open = OpenMenus();
        FieldInfo field = open.Length == 0 ? null : open[open.Length - 1].GetType().GetField(name);
        if (field == null || field.FieldType != typeof(InputField))
        {
            return "no input field " + name;
        }
        ((InputField)field.GetValue(open[open.Length - 1])).text = text;
        return string.Empty;
    }

    private static void Touch(Vector2 from, Vector2 to)
    {
        Input.AddTouch(TouchPhase.Began, from);
        Frame();
        Input.AddTouch(TouchPhase.Ended, to);
        Frame();
    }

    /// <summary>
    /// Drags the on-screen stick to that offset from its centre; 0 0 lets it go.
    /// </summary>
    private static string Stick(float x, float y)
    {
        GameObject stick = DralaLin.Common.GameObjectUtils.FindChild(GameObject.Find("Canvas"), "Joystick");
        if (stick == null || !stick.activeInHierarchy)
        {
            return "the joystick is not shown";
        }
        Joystick joystick = stick.GetComponent<Joystick>();
        PointerEventData data = new PointerEventData();
        data.position = (Vector2)stick.transform.position + new Vector2(x, y) * joystick.radius;
        if (x == 0 && y == 0)
        {
            joystick.OnEndDrag(data);
        }
        else
        {
            joystick.OnDrag(data);
        }
        return string.Empty;
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}

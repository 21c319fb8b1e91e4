// Console player: stands in for the Unity host that loads the game. It builds the game's scenes
// from the project's behaviours (Scenes), runs frames on the engine stand-in, and turns commands
// typed on standard input, one a line, into the pointer and the touch keyboard:
//   wait SECONDS   run frames for that much game time
//   click NAME     pointer onto the topmost visible display object of that name (PARENT/NAME
//                  where a name repeats), then mouse down, up and click on it
//   press NAME     pointer onto it and mouse down;  move X Y: pointer to stage X Y;  release: mouse up
//   type TEXT      the open touch keyboard's text becomes TEXT;  done: the keyboard closes
//   show           print what the screen holds
// Each command but wait and show is followed by one frame. The optional argument is the stats
// server's address. The end of input ends the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;

public static class Program
{
    private static DisplayObject hovered;
    private static DisplayObject pressed;

    private static Stage stage => MovieClipOverlayCameraBehaviour.instance.stage;

    public static void Main(string[] args)
    {
        if (args.Length > 0) Gamestats.serverUrl = args[0];
        Scenes.Register();
        Application.LoadLevel(0);
        Host.LoadPending();
        string line;
        while ((line = Console.ReadLine()) != null) Run(line.Trim());
    }

    private static void Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : string.Empty;
        switch (words[0])
        {
            case "wait":
                for (int n = (int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Time.deltaTime); n > 0; n--) Host.Frame();
                return;
            case "show":
                Show();
                return;
            case "click":
                DisplayObject target = Point(arg);
                if (target == null) return;
                target.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_DOWN));
                target.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_UP));
                target.dispatchEvent(new MouseEvent(MouseEvent.CLICK));
                break;
            case "press":
                pressed = Point(arg);
                pressed?.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_DOWN));
                break;
            case "move":
                string[] xy = arg.Split(' ');
                stage.mouseX = float.Parse(xy[0], CultureInfo.InvariantCulture);
                stage.mouseY = float.Parse(xy[1], CultureInfo.InvariantCulture);
                break;
            case "release":
                (pressed ?? stage).dispatchEvent(new MouseEvent(MouseEvent.MOUSE_UP));
                pressed = null;
                break;
            case "type":
            case "done":
                TouchScreenKeyboard keyboard = TouchScreenKeyboard.current;
                if (keyboard == null || !keyboard.active)
                {
                    Console.WriteLine("no keyboard open");
                    return;
                }
                if (words[0] == "type") keyboard.text = arg;
                else keyboard.active = false;
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                return;
        }
        Host.Frame();
    }

    /// <summary>Moves the pointer onto the named object: the one it leaves gets MOUSE_LEAVE, it gets MOUSE_ENTER.</summary>
    private static DisplayObject Point(string path)
    {
        string[] names = path.Split('/');
        DisplayObject target = Visible(stage).LastOrDefault(o => o.name == names[^1] && (names.Length == 1 || o.parent?.name == names[^2]));
        if (target == null)
        {
            Console.WriteLine("nothing visible named " + path);
            return null;
        }
        float x = target.x, y = target.y;
        for (DisplayObject p = target.parent; p != null; p = p.parent)
        {
            x = p.x + x * p.scaleX;
            y = p.y + y * p.scaleY;
        }
        stage.mouseX = x;
        stage.mouseY = y;
        if (hovered != target)
        {
            hovered?.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_LEAVE));
            target.dispatchEvent(new MouseEvent(MouseEvent.MOUSE_ENTER));
            hovered = target;
        }
        return target;
    }

    /// <summary>The visible display objects in drawing order, the topmost last.</summary>
    private static IEnumerable<DisplayObject> Visible(DisplayObjectContainer container)
    {
        foreach (DisplayObject child in container.children.Where(c => c.visible))
        {
            yield return child;
            if (child is DisplayObjectContainer inner)
                foreach (DisplayObject o in Visible(inner)) yield return o;
        }
    }

    private static void Show()
    {
        Console.WriteLine($"screen {Host.sceneName} antiAliasing={QualitySettings.antiAliasing}");
        foreach ((Texture2D texture, float alpha) in GUI.drawn) Console.WriteLine($"texture {texture.name} alpha={F(alpha)}");
        foreach (DisplayObject o in Visible(stage))
        {
            string path = o.parent == stage ? o.name : o.parent.name + "/" + o.name;
            string place = $"{path} x={F(o.x)} y={F(o.y)} scale={F(o.scaleX)},{F(o.scaleY)} rotation={F(o.rotation)}";
            Console.WriteLine(o is pumpkin.text.TextField field
                ? $"text {place} text=\"{field.text.Replace("\n", "\\n")}\""
                : $"clip {place} frame={(o as MovieClip)?.currentFrame}");
        }
        foreach (GameObject g in Host.objects)
        {
            Transform t = g.transform;
            string line = $"object {g.name} position={V(t.position)} rotation={V(t.localEulerAngles)} scale={V(t.localScale)}";
            if (g.GetComponent<Renderer>() is Renderer r)
                line += $" color=({F(r.material.color.r)}, {F(r.material.color.g)}, {F(r.material.color.b)}, {F(r.material.color.a)})";
            if (g.GetComponent<ParticleSystem>() is ParticleSystem ps)
                line += $" particles={ps.emitted} lifetime={F(ps.startLifetime)} speed={F(ps.startSpeed)} size={F(ps.startSize)}";
            if (g.GetComponent<AudioSource>() is AudioSource a)
                line += $" sound={a.clip?.name} {(a.isPlaying ? "playing" : "stopped")}";
            Console.WriteLine(line);
        }
    }

    private static string F(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);

    private static string V(Vector3 v) => $"({F(v.x)}, {F(v.y)}, {F(v.z)})";
}

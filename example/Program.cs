/*
 * Reads one command per line from standard input and turns it into Host calls: wait runs frames,
 * click, hold, release, drag and send act on named objects, and show prints the screen plus the
 * player's state. Run returns text only when a command fails or is unknown, and Main prints it.
 * Missing or unreadable arguments are caught per line, so the loop keeps going.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The start: plays Unity's part for the game. Registers the scenes, loads "Loading", then runs
// commands from standard input until it ends, "quit", or the game quits.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.Reset();
        Host.Load("Loading");
        string line;
        // Quit is checked before each read, so a quit set by a button or by the Android exit ends
        // the loop once the current command has run.
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (p.Length == 0) continue;
            if (p[0] == "quit") break;
            // A missing argument (p[1] past the end) throws IndexOutOfRangeException and a bad
            // number throws FormatException; both only report the line.
            try
            {
                string why = Run(p);
                if (why != null) Console.WriteLine(why);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
            {
                Console.WriteLine("can't read the command: " + line);
            }
        }
    }

    /// <summary>
    /// Parsed with the invariant culture, so "0.5" reads the same under every system locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // In GameScene: where the penguin, the sled and a placed jumper are, and what the penguin is doing.
    static string Players()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Outside GameScene there is no Player, so show then adds nothing after the screen.
        if (player == null) return "";
        Animator anm = player.GetComponent<Animator>();
        // walk, run and swim are Animator bool parameters, while atk, behit and jump are tested as
        // the name of the current state on layer 0.
        var doing = new[] { "walk", "run", "swim" }.Where(anm.GetBool).Concat(new[] { "atk", "behit", "jump" }.Where(anm.GetCurrentAnimatorStateInfo(0).IsName));
        GameObject sled = GameObject.FindGameObjectWithTag("car"), jumper = GameObject.FindGameObjectWithTag("jumper");
        return "\nPlayer: " + player.transform.position + " " + string.Join(" ", doing)
            + "\nsled: " + sled.transform.position + (sled.GetComponent<VeicleControll>().isOnCar ? " driven" : "")
            + (jumper == null ? "" : "\njumper: " + jumper.transform.position);
    }

    static string Run(string[] p)
    {
        switch (p[0])
        {
            case "wait": Host.Run(Number(p[1])); return null;
            case "click": return Host.Tap(p[1]);
            case "hold": return Host.Hold(p[1]);
            case "release": return Host.Release(p[1]);
            case "drag": return Host.Drag(p[1], Number(p[2]), Number(p[3]));
            // The fourth word is optional and is sent as the empty string when it is missing.
            case "send": return Host.Send(p[1], p[2], p.Length > 3 ? p[3] : "");
            case "show": Console.WriteLine(Host.Show() + Players()); return null;
            default: return "unknown command " + p[0] + " (wait, click, hold, release, drag, send, show, quit)";
        }
    }
}

// The host example: plays Unity's part. It builds the scene, runs the player loop and reads commands,
// one a line: click NAME, touch X Y PHASE [FINGER], key KEYCODE, wait SECONDS, show, quit.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
    /// <summary>
    /// Each simulated frame advances the player by one sixtieth of a second, and every Engine.Frame
    /// and Engine.Run call below uses it.
    /// </summary>
    const float FrameTime = 1f / 60f;

    static void Main()
    {
        // The data folder is set before the scene is built so that anything saved goes there;
        // without GAME_DATA it is a game-example folder under the system temp path.
        Application.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Path.GetTempPath(), "game-example");
        GameScene.Build();
        // The built scene gets a frame before the first command is read.
        Engine.Frame(FrameTime);

        // Reading stops when the game asks to quit or when input ends and ReadLine returns null.
        for (string line; !Engine.QuitRequested && (line = Console.ReadLine()) != null;)
        {
            // Words are split on spaces with empty ones dropped, so a blank or all-space line is
            // skipped and gets no frame.
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            switch (w[0])
            {
                case "click":
                    tk2dUIItem item = GameScene.Find<tk2dUIItem>(w[1]);
                    if (item == null) Console.WriteLine("no active button " + w[1]);
                    else item.SimulateClick();
                    break;
                case "touch":
                    // An optional fifth word picks the finger, or else finger 0, and the phase
                    // name matches in any case: "touch 300 110 began" touches finger 0 at (300,
                    // 110) with Began.
                    Input.SetTouch(w.Length > 4 ? int.Parse(w[4]) : 0, new Vector2(Number(w[1]), Number(w[2])), Enum.Parse<TouchPhase>(w[3], true));
                    break;
                case "key":
                    if (!Enum.TryParse(w[1], true, out KeyCode key)) Console.WriteLine("keys: " + string.Join(", ", Enum.GetNames<KeyCode>()));
                    Input.PressKey(key);
                    // A key gets a frame of its own here and then the frame after the switch, two
                    // frames in all.
                    Engine.Frame(FrameTime);
                    break;
                case "wait":
                    Engine.Run(Number(w[1]), FrameTime);
                    break;
                case "show":
                    GameScene.Show();
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    Console.WriteLine("commands: click NAME | touch X Y PHASE [FINGER] | key KEYCODE | wait SECONDS | show | quit");
                    break;
            }
            // Every read command, unknown ones included, is followed by one frame.
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}

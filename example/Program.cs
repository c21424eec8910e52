// The host example: plays the engine's part. Loads the scene with the state given (MainMenu, Local,
// LocalLoad or Join), then runs one frame for each line of standard input, with the keys named on the
// line pressed (E uses, Tab changes mode), and prints the HUD's text after each frame.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 1 || !Enum.TryParse(args[0], true, out InterSceneDataHolder.GameState state))
        {
            Console.Error.WriteLine("usage: Example MainMenu|Local|LocalLoad|Join   (then one line of keys a frame: E, Tab)");
            return 2;
        }
        HostScene.load(state);
        int frame = 0;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            foreach (string key in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (Enum.TryParse(key, true, out KeyCode keyCode))
                {
                    Input.keysDown.Add(keyCode);
                }
            }
            PlayerLoop.RunFrame();
            Console.WriteLine($"frame {++frame}: {HostScene.hudText()}");
        }
        return 0;
    }
}

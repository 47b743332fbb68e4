using System;
using System.Globalization;
using System.IO;
using LethalLegends.Example;

// Starts the plug-in as the game's loader does, then reads typed commands:
//   frames N    run N frames (1/60 s each)
//   key K       press a key (K opens the achievements menu)
//   click X Y   click a screen point on the next frame
//   screen      print the texts drawn on the last repainted frame
//   quit        quit the game (OnApplicationQuit, then the plug-in is destroyed)
string configFolder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "lethal-legends-config");
GameHost host = GameHost.Start(configFolder);
Console.WriteLine($"Config file: {host.ConfigFile}");

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    switch (words[0].ToLowerInvariant())
    {
        case "frames" when words.Length == 2 && int.TryParse(words[1], out int count):
            host.RunFrames(count);
            break;
        case "key" when words.Length == 2:
            host.PressKey(words[1]);
            break;
        case "click" when words.Length == 3
            && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
            host.Click(x, y);
            break;
        case "screen":
            foreach (string text in host.Screen()) Console.WriteLine(text);
            break;
        case "quit":
            host.Quit();
            return;
        default:
            Console.WriteLine("Commands: frames N | key K | click X Y | screen | quit");
            break;
    }
}
host.Quit();

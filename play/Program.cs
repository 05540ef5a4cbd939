/*
 * Drives the game from standard input: it registers the two scene builders, starts the engine on
 * scene 0 and prints the state. Then, for each line, it runs the named command through Scenes or
 * Engine, which advance frames, and prints the state again. Show only reads what Scenes keeps,
 * picking the menu or round view by Engine.scene. The invariant culture makes typed and printed
 * numbers use a dot.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The host: starts the engine on the menu, turns typed commands into keys and clicks, and prints what the screen shows.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
// Must come before Engine.Start, which reads scenes[0] to find the assemblies to scan and then
// builds that scene.
Scenes.Register();
Engine.Start(0);
Show();
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A missing or unreadable second word gives 0 seconds, so "wait" alone runs no frames; "left
    // 0.5" holds for 25 frames of 0.02 s.
    float seconds = words.Length > 1 && float.TryParse(words[1], out float value) ? value : 0;
    switch (words.FirstOrDefault())
    {
        case "wait": Engine.Run(seconds); break;
        case "left": Scenes.Hold("Horizontal", -1, seconds); break;
        case "right": Scenes.Hold("Horizontal", 1, seconds); break;
        case "up": Scenes.Hold("Vertical", 1, seconds); break;
        case "down": Scenes.Hold("Vertical", -1, seconds); break;
        case "space": Scenes.Space(); break;
        case "click": if (!Scenes.Click()) Console.WriteLine("no button shows"); break;
        case "gizmos": Engine.Broadcast("OnDrawGizmos"); break;
        default:
            Console.WriteLine("commands: wait S | left S | right S | up S | down S | space | click | gizmos");
            // Skips Show, so an unknown or blank line only prints the help.
            continue;
    }
    Show();
}

static void Show()
{
    Console.Write($"[{Engine.time:0.00}s] transition {Scenes.transition.GetFloat("Radius"):0.00} | ");
    if (Engine.scene == 0)
    {
        Console.WriteLine($"menu | UI {(Scenes.menu.myUI.activeSelf ? "shows" : "hidden")} | title {Scenes.title.sprite}");
        return;
    }
    AudioSource sounds = Scenes.player.GetComponent<AudioSource>(), music = Scenes.end.myAudio;
    Console.WriteLine($"round | sound {sounds.lastPlayed?.name ?? "-"} | ending audio {music.lastPlayed?.name ?? "-"}{(music.isPlaying ? " (playing)" : "")}");
    if (Scenes.hud.activeSelf) Console.Write($"  HUD {Scenes.timer.text} {Scenes.friends.text} |");
    Console.WriteLine($"  player {(Vector2)Scenes.player.transform.position}{(Scenes.alert.activeSelf ? " with alert" : "")} | camera {(Vector2)Camera.main.transform.position}");
    Console.WriteLine("  icons: " + string.Join(", ", Scenes.manager.npcGrabbed.Where(i => i.activeSelf)));
    // Where(o => o) uses Object's bool conversion to drop destroyed or null entries.
    Console.WriteLine("  obstacles: " + string.Join(", ", Scenes.obstacles.Where(o => o).Select(o => $"{o.gameObject} {(Vector2)o.position}")));
    Console.WriteLine("  friends hidden: " + string.Join(", ", Scenes.manager.npcs.Where(f => f).Select(f => f.gameObject)));
    if (Scenes.message.activeSelf) Console.WriteLine($"  {Scenes.message} | {(Scenes.ending.gameObject.activeSelf ? Scenes.ending.text : "")}{(Scenes.button.activeSelf ? " | [play again]" : "")}");
}

/*
 * Drives the game from standard input: the scenes are registered and the menu opens after one
 * frame. Each input line then becomes a handler method call, a key press or a run of 0.02-second
 * frames, after which the scene's texts and troops are printed. A quitting button sets
 * Engine.quit, which ends the loop before the next read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the game from standard input, one command a line: a button, a key or "wait N".
/// </summary>
public static class Program
{
    const float frame = 0.02f;

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MenuScene");
        Engine.Frame(frame);
        Show();
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Buttons are the public methods of the scene's menu handlers.
            var button = Engine.scene.SelectMany(o => o.components)
                .Where(c => c is MenuHandler || c is InstructionsHandler || c is BackToMenuHandler)
                .Select(c => (handler: c, method: c.GetType().GetMethod(line, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)))
                .FirstOrDefault(b => b.method != null);
            // The trimmed line must equal the name of a public method declared on one of the three
            // handler types. It is invoked with no arguments, and the first match in scene order
            // wins.
            if (button.method != null)
            {
                button.method.Invoke(button.handler, null);
                // A quitting button skips both the frame and the printout.
                if (Engine.quit)
                {
                    break;
                }
                Engine.Frame(frame);
            } else if (line.Length == 1 && "q12345p67890".Contains(line))
            {
                // Only the twelve bound keys are pressed; any other one-letter line falls through
                // to the unknown-command branch.
                InputAction.Press(line);
                Engine.Frame(frame);
            } else if (words.Length == 2 && words[0] == "wait"
                && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            {
                // Seconds become whole frames, so "wait 1" runs 50 frames and zero or a negative
                // value runs none.
                for (int i = 0; i < Math.Round(seconds / frame); i++)
                {
                    Engine.Frame(frame);
                }
            } else
            {
                Console.WriteLine("Unknown command: " + line);
                // Skipping Show keeps an unknown command's output to its one line.
                continue;
            }
            Show();
        }
    }

    //Scene name, each text display and each troop on the field
    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.activeScene);
        foreach (GameObject o in Engine.scene)
        {
            TextMeshPro text = o.GetComponent<TextMeshPro>();
            if (text != null)
            {
                Console.WriteLine(o.name + ": " + text.text);
            }
            if (o.GetComponent<TroopHandler>() != null)
            {
                Vector3 position = o.transform.position;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} at ({1:0.00}, {2:0.00}) {3}",
                    o.name, position.x, position.y, o.GetComponent<Animator>().trigger));
            }
        }
    }
}

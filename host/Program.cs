using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>The start: runs the game's scenes on the stand-in engine at a fixed step, prints each
    /// scene change and the game's log, and types into the menus what the console gives it.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Engine.Log = line => Console.WriteLine("  | " + line);
            Engine.DataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
            Engine.SceneLoaded += (name, index) => Console.WriteLine("Scene " + index + ": " + name);
            Scenes.Register();
            Engine.Load(0);
            bool asked = false;
            while (Engine.Time < 600f)
            {
                Engine.Step();
                GameObject mail = GameObject.Find("MailPanel");
                if (mail != null)
                {
                    // The panel stays up until both are given: ask again, as a player types again.
                    Console.WriteLine(asked ? "Both a name and an e-mail are needed." : "Steam is not running. Enter your player name and e-mail.");
                    asked = true;
                    if (!Type(mail.transform, "NameInput", "NameButton", "Name: ") || !Type(mail.transform, "EmailInput", "EmailButton", "E-mail: "))
                    {
                        Console.WriteLine();
                        Console.WriteLine("The input ended before a name and an e-mail were given.");
                        return 1;
                    }
                    Engine.RunUntil(() => mail == null, 2f);
                }
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Title_Screen" && GameControl.control != null)
                {
                    Engine.Step();
                    return Title();
                }
            }
            return 1;
        }

        /// <summary>Fills an entry field from the console and presses its button; false when the
        /// console's input has ended.</summary>
        static bool Type(Transform panel, string field, string button, string prompt)
        {
            Console.Write(prompt);
            string line = Console.ReadLine();
            if (line == null) return false;
            panel.Find(field).GetComponent<Text>().text = line.Trim();
            panel.Find(button).GetComponent<Button>().onClick.Invoke();
            return true;
        }

        /// <summary>The title screen: prints the player, stats and loadout, then presses its buttons as
        /// the console says: char 1|2, loadout 1|2|3, equip ITEM SLOT (the item's button, then the slot
        /// button Weapon1-6: 1 primary, 2 sidearm, 3 gadget, 4 to 6 grenades and shields), play (saves
        /// and leaves for the match).</summary>
        const string Commands = "Commands: char 1|2, loadout 1|2|3, equip ITEM SLOT, play";

        static int Title()
        {
            Console.WriteLine("Player " + PlayerPrefs.GetString("PlayerName") + " <" + PlayerPrefs.GetString("PlayerEmail") + ">");
            Show();
            Console.WriteLine(Commands);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (word.Length == 2 && word[0] == "char") Press("Characters/Char" + word[1]);
                else if (word.Length == 2 && word[0] == "loadout") Press("Loadout/Loadout" + word[1]);
                else if (word.Length == 3 && word[0] == "equip")
                {
                    if (!Press("Loadout/Item_" + word[1]) || !Press("Loadout/Weapon" + word[2]))
                    {
                        Console.WriteLine("Slot " + word[2] + " does not take " + word[1]);
                        continue;
                    }
                }
                else if (line.Trim() == "play")
                {
                    Press("PlayButton/Click");
                    Engine.Step();
                    return Match();
                }
                else
                {
                    Console.WriteLine(Commands);
                    continue;
                }
                Engine.Step();
                Show();
            }
            return 0;
        }

        /// <summary>The match: the Mainframe's hub asks for its code page before it searches for,
        /// creates or joins a match. The page never comes, so the check is refused and the start ends
        /// there, as the game does.</summary>
        static int Match()
        {
            if (!Engine.RunUntil(() => Engine.Requests.Count > 0, 10f)) return 1;
            Engine.Run(1f);
            Console.WriteLine("The hub's code check was refused (no answer from its code page), so no match is searched, created or joined.");
            return 0;
        }

        /// <summary>The stats as the title's labels show them, and the loadout being edited.</summary>
        static void Show()
        {
            GameControl gc = GameControl.control;
            Console.WriteLine("Stats: " + string.Join(", ", new[] { "Speed", "Stamina", "Shield", "Health" }.Select(s => s + " " + GameObject.Find("Characters/" + s).GetComponent<Text>().text)));
            int loadout = gc.weaponloadout3 ? 3 : gc.weaponloadout2 ? 2 : 1;
            Console.WriteLine("Loadout " + loadout + ": " + string.Join(", ", new[] { gc.Weapon1, gc.Weapon2, gc.Weapon3, gc.Weapon4, gc.Weapon5 }) + "; gadget " + gc.Gadget);
        }

        /// <summary>Presses a button as a player can: only one that is there and takes clicks.</summary>
        static bool Press(string path)
        {
            Button button = GameObject.Find(path)?.GetComponent<Button>();
            if (button == null || !button.interactable) return false;
            button.onClick.Invoke();
            return true;
        }
    }
}

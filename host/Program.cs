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
                if (mail != null && !asked)
                {
                    asked = true;
                    Console.WriteLine("Steam is not running. Enter your player name and e-mail.");
                    Type(mail.transform, "NameInput", "NameButton", "Name: ");
                    Type(mail.transform, "EmailInput", "EmailButton", "E-mail: ");
                }
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Title_Screen" && GameControl.control != null)
                {
                    Engine.Step();
                    return Title();
                }
            }
            return 1;
        }

        /// <summary>Fills an entry field from the console and presses its button.</summary>
        static void Type(Transform panel, string field, string button, string prompt)
        {
            Console.Write(prompt);
            string line = Console.ReadLine() ?? "";
            panel.Find(field).GetComponent<Text>().text = line.Trim();
            panel.Find(button).GetComponent<Button>().onClick.Invoke();
        }

        static int Title()
        {
            GameControl gc = GameControl.control;
            Console.WriteLine("Player " + PlayerPrefs.GetString("PlayerName") + " <" + PlayerPrefs.GetString("PlayerEmail") + ">");
            Console.WriteLine("Stats: Speed " + gc.Speed + ", Stamina " + gc.Stamina + ", Shield " + gc.Shield + ", Health " + gc.Health);
            Console.WriteLine("Loadout: " + string.Join(", ", new[] { gc.Weapon1, gc.Weapon2, gc.Weapon3, gc.Weapon4, gc.Weapon5 }) + "; gadget " + gc.Gadget);
            return 0;
        }
    }
}

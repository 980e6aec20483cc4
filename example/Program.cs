/*
 * Runs the game headless from text commands, reading one line of standard input at a time. Main
 * resets the engine and registers the two scene builders, then loads the menu and reads commands
 * until the game quits or input ends. Each line becomes either a button click or a run of frames
 * with keys held, and its reply is the one-line Status summary. Status reads the live singletons
 * and scene objects, so it assumes the scene that Scenes.current names is fully built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The host's part: registers the scenes, loads the menu, and runs frames of 1/60 s on the
    /// commands read from standard input, printing what a player would see after each one.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Engine.Reset();
            Application.isEditor = Array.IndexOf(args, "--editor") >= 0;
            int seed = Array.IndexOf(args, "--seed");
            // With "--seed 42" the random generator starts from 42 and runs repeat exactly;
            // without it the tick count makes each run differ.
            UnityEngine.Random.InitState(seed >= 0 ? int.Parse(args[seed + 1]) : Environment.TickCount);
            Scenes.Register();
            Engine.LoadScene(0);

            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                // Anything after '#' is a comment, and words split on any whitespace: "w+space 30
                // # walk" gives ["w+space", "30"], while a blank or comment-only line gives no
                // words and no reply.
                string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0) Console.WriteLine("> " + Run(words));
            }
            Console.WriteLine("> quit");
            return 0;
        }

        static string Run(string[] words)
        {
            if (words[0] == "click")
            {
                string name = words.Length > 1 ? words[1] : "";
                // Matches the button's object name as built in Scenes, so "click Jouer" finds the
                // menu's play button; with no name it looks for a button named "".
                Button button = Array.Find(UnityEngine.Object.FindObjectsOfType<Button>(), b => b.name == name);
                if (button == null) return "no active button " + name;
                // One frame follows the click so that whatever the listener started shows up in
                // the status.
                button.onClick.Invoke();
                Engine.Frame();
                return Status();
            }
            List<KeyCode> keys = new List<KeyCode>();
            // "-" means no key held; otherwise keys are joined by '+' and parsed ignoring case, so
            // "space+w" holds Space and W.
            foreach (string key in words[0] == "-" ? new string[0] : words[0].Split('+'))
            {
                if (!Enum.TryParse(key, true, out KeyCode code)) return "unknown key " + key;
                keys.Add(code);
            }
            int frames = words.Length > 1 ? int.Parse(words[1]) : 1;
            // Stops early once a frame requests quit, so "- 600" after a quit runs no further
            // frames.
            for (int i = 0; i < frames && !Application.quitRequested; i++) Engine.Frame(keys.ToArray());
            return Status();
        }

        public static string Status()
        {
            if (Scenes.current == 0)
            {
                MainMenu menu = UnityEngine.Object.FindObjectsOfType<MainMenu>()[0];
                return string.Format("menu | selected {0} | Chargement {1}", Button.selected ? Button.selected.name : "-",
                    menu.m_Chargement.activeSelf ? "shown" : "hidden");
            }
            Character host = global::Main.instance.m_ActiveCharacter;
            // Right after the game scene loads there is no active character yet, so only the phase
            // is shown.
            if (host == null) return "game | loading";
            GaugeAndScore hud = GaugeAndScore.instance;
            List<string> pictos = new List<string>();
            foreach (Image picto in hud.m_PanelPictos.GetComponentsInChildren<Image>()) pictos.Add(picto.sprite.name);
            List<string> crowd = new List<string>();
            // InvariantCulture keeps '.' as the decimal mark; a character at x 3.2, z 5.9 prints
            // as "Bob:State(3,6)".
            foreach (Character c in UnityEngine.Object.FindObjectsOfType<Character>()) crowd.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}({2:F0},{3:F0})", c.name, c.m_State, c.transform.position.x, c.transform.position.z));
            return string.Format(CultureInfo.InvariantCulture,
                "game | host {0} | kills {1} | score {2} | gauge {3:F2} | pictos {4} | popup {5} | postfx {6} | camera {7} | {8}",
                host.name + " " + host.m_State + " life " + Math.Round(100 * (1 - Mathf.Clamp01(host.LifePercent))) + "%",
                global::Main.instance.m_TotalKills, hud.m_Score.text, hud.m_Content.fillAmount,
                pictos.Count > 0 ? string.Join(",", pictos) : "-", hud.m_PopupGameOver.activeSelf ? "shown" : "hidden",
                CameraManager.instance.m_PostProcessing.enabled ? "on" : "off",
                CameraManager.instance.m_Camera.transform.position, string.Join(" ", crowd));
        }
    }
}

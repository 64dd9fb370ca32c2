// The host: does what the engine's player does. It starts the game at scene "init", then reads commands
// from standard input, one a line, and runs 5 seconds of frames at 60 a second after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// One fixed frame step of a sixtieth of a second, so Run(5f) plays Math.Round(5 / (1/60))
        /// = 300 frames.
        /// </summary>
        const float FrameTime = 1f / 60f;

        public static void Main()
        {
            // Both the thread default and the current culture are set to invariant, so int.Parse
            // and printed numbers read and write the same way on any machine.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // The PREFS variable can point the saved preferences at another file; a relative path
            // is fixed against the working directory once, at start.
            PlayerPrefs.Path = Path.GetFullPath(Environment.GetEnvironmentVariable("PREFS") ?? "playerprefs.json");
            Scenes.Register();
            Engine.LoadNow("init");
            Run(5f);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without being echoed or
                // followed by frames.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                // A failing command is logged and the loop goes on; a TargetInvocationException
                // from Click's reflective call is unwrapped so the game's own exception is logged.
                try { Command(line); }
                catch (Exception e) { Engine.LogException(e is TargetInvocationException t ? t.InnerException : e); }
                // "wait" plays its own frames and "show" only prints, so neither is followed by
                // the usual 5 seconds.
                if (!line.StartsWith("wait") && !line.StartsWith("show")) Run(5f);
            }
        }

        public static void Run(float seconds)
        {
            // The count is rounded, so "wait 0.01" gives Math.Round(0.6) = 1 frame and "wait
            // 0.005" gives none.
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Engine.Frame(FrameTime);
        }

        static void Command(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Everything after the first word, with inner spaces kept: "tap Play Button" gives the
            // name "Play Button".
            string rest = line.Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "tap": Tap(rest); break;
                case "tile": Input.Tap(Input.Tile(int.Parse(words[1]), int.Parse(words[2])).gameObject); break;
                case "draw": Input.Draw(words[1], words[2]); break;
                // The argument is the text after the target, so it may hold spaces: "click
                // Menu.Send hi there" passes "hi there".
                case "click": Click(words[1], words.Length > 2 ? rest.Substring(words[1].Length).Trim() : null); break;
                case "answer": EtceteraAndroidManager.Answer(rest); break;
                case "cancel": EtceteraAndroidManager.Cancel(); break;
                case "dice": Dice(words.Skip(1).ToArray()); break;
                // Only the seconds may have a decimal point, read with an invariant culture: "wait
                // 2.5" plays 150 frames.
                case "wait": Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Screen.Show(); break;
                default: Console.WriteLine("[host] unknown command " + words[0]); break;
            }
        }

        static void Tap(string name)
        {
            GameObject go = Engine.FindActive(name);
            if (go == null) Console.WriteLine("[host] nothing named " + name + " is on screen");
            else Input.Tap(go);
        }

        /// <summary>
        /// What an on-screen button's On Click does: Class.Method or Class#N.Method, with an optional argument
        /// (an int, a string, or for a byte[] parameter the text's bytes, as a match service hands them on);
        /// a value the method returns is printed.
        /// </summary>
        static void Click(string target, string argument)
        {
            int dot = target.LastIndexOf('.');
            // "MainMenuControl#2.Play" splits at the last dot into the class "MainMenuControl#2"
            // and the method "Play"; a target with no dot fails here.
            string typeName = target.Substring(0, dot), method = target.Substring(dot + 1);
            int index = 1;
            if (typeName.Contains('#'))
            {
                index = int.Parse(typeName.Substring(typeName.IndexOf('#') + 1));
                typeName = typeName.Substring(0, typeName.IndexOf('#'));
            }
            // The class is looked up by full name among the game's own classes.
            Type type = typeof(GameController).Assembly.GetType(typeName) ?? throw new ArgumentException("no class " + typeName);
            List<Component> found = Engine.ActiveOf(type);
            // The number after # counts from 1 over the active components of that class, in the
            // order Engine.ActiveOf returns them.
            if (found.Count < index) throw new ArgumentException("no active " + target);
            // A method is matched only by name and by having zero or one parameter; among
            // overloads with the same count, the first one listed wins.
            MethodInfo m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1))
                .FirstOrDefault() ?? throw new ArgumentException("no method " + target);
            Type parameter = argument == null ? null : m.GetParameters()[0].ParameterType;
            // An int or byte[] parameter is converted; any other type receives the raw string.
            object[] args = argument == null ? null
                : new object[] { parameter == typeof(int) ? int.Parse(argument) : parameter == typeof(byte[]) ? Encoding.UTF8.GetBytes(argument) : argument };
            object result = m.Invoke(found[index - 1], args);
            if (m.ReturnType != typeof(void))
                Console.WriteLine("[host] returned " + (result is byte[] bytes ? Encoding.UTF8.GetString(bytes) : result));
        }

        /// <summary>The rolls from now on: blue first, as the inspector sets DebugSettings.ChooseDice and dice.</summary>
        static void Dice(string[] faces)
        {
            // "dice off" stops chosen rolls but keeps the last list.
            if (faces.Length == 1 && faces[0] == "off") { DebugSettings.instance.ChooseDice = false; return; }
            // Each face is an integer cast to DiceEnum.DiceSide, and the new list replaces any
            // earlier one.
            DebugSettings.instance.dice = faces.Select(f => (DiceEnum.DiceSide)int.Parse(f)).ToList();
            DebugSettings.instance.ChooseDice = true;
        }
    }
}

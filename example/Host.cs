// The example host standing in for Unity's player: the engine's settings, the first scene, the
// frames at 60 a simulated second, and the commands that pass on taps, swipes and keys.
// Everything is public so that tests/ drive the same program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using RALTADEX.Common.UI;
using RALTADEX.Darts.GameLogic.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public static class Host
    {
        public const string FirstScene = "_Scenes/Start";
        public const string ShootTestScene = "_Scenes/ShootTest";
        public const string Usage = "usage: wait S | click Type.Method [N] | swipe X0 Y0 X1 Y1 S | key K | show";

        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>Starts the game as the player would, with PlayerPrefs kept in prefsFile.</summary>
        public static void Boot(string prefsFile = "playerprefs.txt", Action<string> output = null)
        {
            Setup(output);
            Engine.PrefsFile = Path.GetFullPath(prefsFile);
            Scenes.RegisterGame();
            Engine.LoadFirstScene(FirstScene);
            Frames(3);
        }

        /// <summary>Starts the trajectory rig (a board, the rig's dart and ShootTest) in place of the game.</summary>
        public static void BootShootTest(Action<string> output = null)
        {
            Setup(output);
            Engine.RegisterScene(ShootTestScene, Scenes.ShootTestRig);
            Engine.LoadFirstScene(ShootTestScene);
            Frames(1);
        }

        static void Setup(Action<string> output)
        {
            CultureInfo.CurrentCulture = Inv;
            Engine.Reset();
            if (output != null) Engine.Output = output;
            Engine.SetScreen(1080, 1920);
            Engine.SetPlatform(RuntimePlatform.Android);
            Engine.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
        }

        /// <summary>Runs one command line; unknown or malformed commands print the usage line.</summary>
        public static void Run(string commandLine)
        {
            string[] a = commandLine.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0) return;
            float[] f = new float[a.Length];
            bool numbers = true;
            for (int i = 1; i < a.Length; i++) numbers &= float.TryParse(a[i], NumberStyles.Float, Inv, out f[i]);
            KeyCode key;
            if (a[0] == "wait" && a.Length == 2 && numbers) Wait(f[1]);
            else if (a[0] == "click" && a.Length == 2) Click(a[1]);
            else if (a[0] == "click" && a.Length == 3 && int.TryParse(a[2], NumberStyles.None, Inv, out int n)) Click(a[1], n);
            else if (a[0] == "swipe" && a.Length == 6 && numbers) Swipe(f[1], f[2], f[3], f[4], f[5]);
            else if (a[0] == "key" && a.Length == 2 && Enum.TryParse(a[1], out key) && Enum.IsDefined(typeof(KeyCode), key)) Key(key);
            else if (a[0] == "show" && a.Length == 1) Show();
            else Print(Usage);
        }

        public static void Print(string line)
        {
            Debug.Log(line);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Step();
        }

        public static void Wait(float seconds)
        {
            Frames((int)Math.Round(seconds * 60f));
        }

        /// <summary>
        /// Calls the public parameterless method on the n-th active component of that class, as its
        /// button would, then runs one frame. Refused (false) while its window is not interactable.
        /// </summary>
        public static bool Click(string typeDotMethod, int n = 0)
        {
            int dot = typeDotMethod.LastIndexOf('.');
            string typeName = typeDotMethod.Substring(0, Math.Max(dot, 0));
            string methodName = typeDotMethod.Substring(dot + 1);
            List<Component> found = new List<Component>();
            foreach (Component c in Engine.FindAll<Component>())
            {
                if (c.GetType().Name == typeName && c.gameObject.activeInHierarchy) found.Add(c);
            }
            if (n < 0 || n >= found.Count)
            {
                Print("click: no active " + typeName + " #" + n);
                return false;
            }
            Component target = found[n];
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (method == null)
            {
                Print("click: " + typeName + " has no public method " + methodName + "()");
                return false;
            }
            Interactable owner = target.GetComponentInParent<Interactable>();
            if (owner != null && !owner.interactable)
            {
                Print("click: " + typeDotMethod + " refused, " + owner.GetType().Name + " is not interactable");
                return false;
            }
            try
            {
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            Engine.Step();
            return true;
        }

        /// <summary>
        /// A finger down at (x0, y0) for one frame, moving evenly to (x1, y1) over the given seconds,
        /// then up for one frame (screen pixels, y up). Refused while a pop-up window is open.
        /// </summary>
        public static void Swipe(float x0, float y0, float x1, float y1, float seconds)
        {
            // A pop-up window's panel takes the touch in the game; the stand-in has no raycaster to say so.
            foreach (UIWindow win in Engine.FindAll<UIWindow>())
            {
                if (win.windowMode == UIWindow.EWindowMode.Popup && win.gameObject.activeInHierarchy)
                {
                    Print("swipe: refused, " + win.GetType().Name + " is open");
                    return;
                }
            }
            int frames = Math.Max(1, (int)Math.Round(seconds * 60f));
            Vector2 from = new Vector2(x0, y0), to = new Vector2(x1, y1);
            Vector2 step = (to - from) / frames;
            Touch(from, Vector2.zero, TouchPhase.Began);
            for (int i = 1; i <= frames; i++)
            {
                Touch(from + step * i, step, TouchPhase.Moved);
            }
            Touch(to, Vector2.zero, TouchPhase.Ended);
            Engine.SetTouches();
        }

        static void Touch(Vector2 position, Vector2 delta, TouchPhase phase)
        {
            Engine.SetTouches(new Touch { fingerId = 0, position = position, deltaPosition = delta, phase = phase });
            Engine.Step();
        }

        /// <summary>Presses the key for one frame.</summary>
        public static void Key(KeyCode key)
        {
            Engine.PressKey(key);
            Engine.Step();
        }

        /// <summary>
        /// Prints the open windows (interactable or not), the text of every active Text, cricket's
        /// lock slots that have marks, and the rig's dart when ShootTest runs; returns the printed lines.
        /// </summary>
        public static List<string> Show()
        {
            List<string> lines = new List<string>();
            foreach (UIWindow win in Engine.FindAll<UIWindow>())
            {
                if (win.gameObject.activeInHierarchy)
                {
                    lines.Add(win.GetType().Name + (win.interactable ? " (interactable)" : " (not interactable)"));
                }
            }
            foreach (Text text in Engine.FindAll<Text>())
            {
                if (text.gameObject.activeInHierarchy && !string.IsNullOrEmpty(text.text))
                {
                    lines.Add(text.gameObject.name + ": " + text.text.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", "\\n"));
                }
            }
            foreach (CricketLockControl slot in Engine.FindAll<CricketLockControl>())
            {
                int marks = 0;
                foreach (Image sign in slot.lockSignImgs) if (sign.gameObject.activeInHierarchy) marks++;
                if (marks > 0) lines.Add(slot.gameObject.name + ": " + marks + (marks == 1 ? " mark" : " marks"));
            }
            foreach (ShootTest rig in Engine.FindAll<ShootTest>())
            {
                lines.Add(rig.gameObject.name + ": position " + rig.transform.position);
            }
            foreach (string line in lines) Print(line);
            return lines;
        }
    }
}

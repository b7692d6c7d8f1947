// Stand-in for Unity's UnityEngine.Animator, RuntimeAnimatorController, AnimationClip and AnimatorStateInfo (no engine here):
// a controller is a list of states (one clip each) with bool-parameter transitions; only the current state's time runs.
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public class RuntimeAnimatorController : Object
    {
        private readonly List<AnimationClip> states = new List<AnimationClip>();
        internal readonly List<string[]> transitions = new List<string[]>();

        public AnimationClip[] animationClips => states.ToArray();

        // The first state added is the default one.
        public void AddState(string name, float length)
        {
            states.Add(new AnimationClip { name = name, length = length });
        }

        public void AddTransition(string from, string to, string boolParameter)
        {
            transitions.Add(new[] { from, to, boolParameter });
        }

        internal AnimationClip State(string name)
        {
            return name == null ? (states.Count > 0 ? states[0] : null) : states.Find(s => s.name == name);
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; }
        public int shortNameHash { get; }

        internal AnimatorStateInfo(string stateName, float normalizedTime)
        {
            this.normalizedTime = normalizedTime;
            shortNameHash = Animator.StringToHash(stateName);
        }
    }

    public class Animator : Behaviour
    {
        private RuntimeAnimatorController controller;
        private AnimationClip state;
        private float time;
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set { controller = value; Enter(null); }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        // No blending: the state starts at once from its beginning; an unknown state name changes nothing.
        public void CrossFade(string stateName, float transitionDuration)
        {
            if (controller != null && controller.State(stateName) != null)
            {
                Enter(stateName);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return state == null ? default : new AnimatorStateInfo(state.name, time / state.length);
        }

        // CRC-32 of the name's UTF-8 bytes.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            return (int)~crc;
        }

        private void Enter(string stateName)
        {
            state = controller?.State(stateName);
            time = 0f;
        }

        private void Update()
        {
            if (state == null)
            {
                return;
            }
            foreach (string[] t in controller.transitions)
            {
                if (t[0] == state.name && bools.TryGetValue(t[2], out bool on) && on && controller.State(t[1]) != null)
                {
                    Enter(t[1]);
                    break;
                }
            }
            time += Time.deltaTime;
        }

        // As Unity does by default, a disabled animator forgets its state and parameters.
        private void OnDisable()
        {
            bools.Clear();
            Enter(null);
        }
    }
}

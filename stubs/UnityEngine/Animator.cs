// Stand-in for Unity's Animator, AnimatorStateInfo and StateMachineBehaviour: plain, not the engine (no clips play).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // Unity attaches these to controller states; here a view or test lists them, and every state uses all of them.
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        AnimatorStateInfo m_state;
        bool m_hasState;

        // Leaves the current state (OnStateExit) and enters the named one (OnStateEnter).
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            int index = layer < 0 ? 0 : layer;
            var list = new List<StateMachineBehaviour>(behaviours);
            if (m_hasState)
            {
                foreach (StateMachineBehaviour b in list)
                {
                    b.OnStateExit(this, m_state, index);
                }
            }
            m_state = new AnimatorStateInfo(stateName);
            m_hasState = true;
            foreach (StateMachineBehaviour b in list)
            {
                b.OnStateEnter(this, m_state, index);
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => m_state;

        internal static int StringToHash(string name)
        {
            // FNV-1a: any fixed string hash will do here.
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name)
                {
                    h = (h ^ c) * 16777619;
                }
                return h;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(string name)
        {
            shortNameHash = Animator.StringToHash(name);
            fullPathHash = Animator.StringToHash("Base Layer." + name);
        }

        public int shortNameHash { get; }
        public int fullPathHash { get; }

        // Accepts "State" or "Base Layer.State".
        public bool IsName(string name)
        {
            int h = Animator.StringToHash(name);
            return h == shortNameHash || h == fullPathHash;
        }
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}

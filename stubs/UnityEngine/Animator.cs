// Stand-in for the game engine's Animator. There are no animation assets, so no state machine runs:
// the parameters are kept as set, and the current state is the one last named by Play or
// CrossFade (by the scripts, or by the host standing in for the state machine). The bones of a
// humanoid are found as children named after them. The layers whose IK pass the controller asset
// turns on are set by the host (EngineHost.SetIKPass); each frame the animator's tick sends
// OnAnimatorIK(layer) for each of them to the scripts on its object.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour, IEngineTick
    {
        internal int[] ikLayers = new int[0];
        // Parameter values by name: bool, float, int, or true for a trigger that is set.
        private Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string currentState = "";
        private float animatorSpeed = 1f;
        private bool rootMotion;

        public float speed
        {
            get { return animatorSpeed; }
            set { animatorSpeed = value; }
        }

        public bool applyRootMotion
        {
            get { return rootMotion; }
            set { rootMotion = value; }
        }

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        /// <summary>Makes stateName the current state at once.</summary>
        public void Play(string stateName)
        {
            currentState = stateName ?? "";
        }

        /// <summary>Makes stateName the current state; the blend time is not modelled.</summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            currentState = stateName ?? "";
        }

        /// <summary>The current state (there is one layer: every index reads it).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(currentState);
        }

        /// <summary>
        /// The child, at any depth, named after the bone (e.g. "Hips"); this animator's own
        /// transform when there is none.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId)
        {
            Transform bone = FindDescendant(transform, humanBoneId.ToString());
            return bone != null ? bone : transform;
        }

        internal override void EngineOnAdded()
        {
            // A copy made by Instantiate starts from the controller's defaults, as in the engine,
            // not from the original's parameter values.
            parameters = new Dictionary<string, object>();
        }

        void IEngineTick.EngineTick(float deltaTime)
        {
            foreach (int layer in ikLayers)
            {
                ScriptMessages.Send(gameObject, "OnAnimatorIK", layer, SendMessageOptions.DontRequireReceiver);
            }
        }

        private static Transform FindDescendant(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name)
                {
                    return child;
                }
                Transform found = FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}

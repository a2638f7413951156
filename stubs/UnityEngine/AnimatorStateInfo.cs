// Stand-in for the game engine's AnimatorStateInfo: what an Animator tells of its current state.
// The stand-in's states are known only by name, and a state's tag is taken to be its name.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName ?? "";
        }

        public bool IsTag(string tag)
        {
            return stateName == tag;
        }

        /// <summary>True for the state's name, alone or after its layer ("Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            return stateName == name || "Base Layer." + stateName == name;
        }
    }
}

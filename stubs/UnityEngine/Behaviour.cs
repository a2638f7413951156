// Stand-in for the game engine's Behaviour: a component that can be enabled or disabled. Turning a
// script on or off while its object is active calls its OnEnable or OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool behaviourEnabled = true;

        public bool enabled
        {
            get { return behaviourEnabled; }
            set
            {
                if (behaviourEnabled == value)
                {
                    return;
                }
                behaviourEnabled = value;
                EngineScene.RefreshComponent(this);
            }
        }

        /// <summary>Sets the flag without running any script (used while copying a component).</summary>
        internal void SetEnabledWithoutNotice(bool value)
        {
            behaviourEnabled = value;
        }
    }
}

// Stand-in for the Fibrum store SDK (Assets.FibrumAPI.Scripts.FibrumAPI): it marks that the trial's
// level end was reached and answers unpaid. There is no purchase here, so the full version is
// never bought: nothing in the program can make it so.
using UnityEngine;

namespace Assets.FibrumAPI.Scripts
{
    public class FibrumAPI : MonoBehaviour
    {
        private static FibrumAPI instance;

        // Only a purchase could set this, and the stand-in has none.
        private readonly bool fullVersionBought;

        /// <summary>
        /// The SDK's object, made on first use (again after the engine was reset).
        /// </summary>
        public static FibrumAPI Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = SdkObject.Create<FibrumAPI>("FibrumAPI");
                }
                return instance;
            }
        }

        public bool TrialLevelEndReached { get; private set; }

        public bool FullVersionBought => fullVersionBought;

        /// <summary>
        /// Marks the trial's level end as reached; the store answers that the full version is not
        /// bought.
        /// </summary>
        public void SetTrialLevelEndReached()
        {
            TrialLevelEndReached = true;
            Debug.Log("FibrumAPI: trial level end reached; full version bought: " + FullVersionBought);
        }
    }
}

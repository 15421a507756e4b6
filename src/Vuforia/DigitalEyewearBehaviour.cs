/*
 * Gives the eyewear behaviour a static Instance that finds the scene object on first access and
 * caches it.
 */
using UnityEngine;

namespace Vuforia
{
    public class DigitalEyewearBehaviour : DigitalEyewearAbstractBehaviour
    {
        static DigitalEyewearBehaviour mDigitalEyewearBehaviour = null;

        public static DigitalEyewearBehaviour Instance
        {
            get
            {

                // The lookup repeats while the cache is null, so when no object exists each access
                // searches again and returns null.
                if (mDigitalEyewearBehaviour == null)
                {
                    mDigitalEyewearBehaviour = Object.FindObjectOfType<DigitalEyewearBehaviour>();
                }

                return mDigitalEyewearBehaviour;
            }
        }
    }
}

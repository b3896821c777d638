/*
 * Turns on this object's direct children once enough frames have passed. Update counts frames, and
 * from the frame where the count reaches frameWait it activates the children again on every later
 * frame.
 */
using UnityEngine;

namespace TELRATEC.APB.Game
{
    [AddComponentMenu("APB/Activation Scripts/Basic Activator")]
    public class ActivatorBasic : MonoBehaviour
    {
        int framesWaited = 0;
        public int frameWait = 30;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (framesWaited >= frameWait)
            {
                ActivateChildren();
            }
            // With the default of 30, the first activation happens on the 31st Update, when the
            // count has reached 30.
            framesWaited++;
        }

        protected void ActivateChildren()
        {
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.SetActive(true);
            }
        }

        protected void DeactivateChildren()
        {
            foreach (Transform child in gameObject.transform)
            {
                child.gameObject.SetActive(false);
            }
        }
    }
}

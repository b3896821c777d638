using UnityEngine;
namespace TELRATEC.APB.Game
{
    public abstract class AudioReference : MonoBehaviour, System.IComparable<AudioReference>
    {
        public int ID;
        public AudioClip Clip;

        // Use this for initialization
        void Start()
        {

        }

        protected abstract void register();

        // Update is called once per frame
        void Update()
        {

        }

        public int CompareTo(AudioReference other)
        {
            // If other is not valid object reference, this instance is greater.
            if (other == null)
            {
                return 1;
            }
            // Orders by ID ascending. Subtraction could overflow only for extreme ID values.
            return (ID - other.ID);
        }
    }
}

/*
 * Wraps a child Text and Slider as a slide-in top bar. Display and Hide tween its local Y to 199
 * or 255 over one second, and WatchHealth ties the slider to an IHealth's heart count.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace TELRATEC.APB.Game.UI {
    public class APBUITopBar : MonoBehaviour {

        //Public Fields
        public Text BarText { get { return gameObject.GetComponentInChildren<Text>(); } }
        /// <summary>
        /// Each access to these properties searches the children again; nothing is cached.
        /// </summary>
        public Slider BarSlider { get { return gameObject.GetComponentInChildren<Slider>(); } }
        public string Content { get { return BarText.text; } set { BarText.text = value; } }
        public float Fill { get { return BarSlider.value; } set { BarSlider.value = value; } }

        //Game Events
        // Use this for initialization
        public void Start ()
        {
        
        }

        //Public Methods


        public void Display()
        {
            transform.DOLocalMoveY(199, 1).SetEase(Ease.InOutExpo);
        }

        public void Hide()
        {
            transform.DOLocalMoveY(255, 1).SetEase(Ease.InOutExpo);
        }

        public void WatchHealth(IHealth health) {
            health.EntityHealthChange += HealthChange;
            // The slider's range is set to the maximum heart count, so Fill later holds the
            // current heart count directly.
            BarSlider.maxValue = health.HeartsMax;
            BarSlider.value = health.Hearts;
        }

        private void HealthChange(object sender, GameEvent e)
        {
            Debug.LogWarning(sender.GetType());
            // This is an exact type test, so a subclass of BasicHealth goes to the error branch.
            if (sender.GetType() == typeof(BasicHealth))
            {
                var ihealth = (IHealth)sender;
                this.Fill = ihealth.Hearts;

            }
            else
                Debug.LogError("No Component Found!");
        }
    }
}

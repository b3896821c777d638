/*
 * Shows encounter progress and results on the HUD. When GameCore raises EncounterStart,
 * GetEncounterInfo finds the encounter component on the object tagged EncounterJunction and stores
 * it in one of three typed fields. While encounterActive is set, Update polls that encounter every
 * frame, drawing a kill counter whose colour follows progress and, for timed encounters, a clock
 * sprite for the time left. A UIMessage of encounterSuccess or encounterFailure stops polling and
 * runs VictoryCondition, which picks a random result text and starts a DOTween flash of the text
 * and a direction arrow, then raises EncounterSuccess or EncounterFail. TrainStart clears the
 * stored encounter and hides the counter.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace TELRATEC.APB.Game.UI
{
    public class APBUIEncounter : MonoBehaviour {

        #region Public Fields
        public Text amountText;
        public Image timedImage;
        public Text resultText;
        /// <summary>
        /// Filled in Start from Resources sprite sheets; clock frames are read at indices 0 to 8,
        /// and arrow frames at 0 for failure and 1 for success.
        /// </summary>
        [HideInInspector] public Sprite[] clockSprites;
        [HideInInspector] public Sprite[] arrowSprites;
        #endregion

        #region Private Fields
        /// <summary>
        /// Holds the component found in GetEncounterInfo; it is set back to null once it has been
        /// cast into one of the typed fields.
        /// </summary>
        private Component comp;
        /// <summary>
        /// GetEncounterInfo sets at most one of these per call, and DeactivateUI clears all three.
        /// </summary>
        private AmountEncounter amountEnc;
        private TimedEncounter timedEnc;
        private ItemEncounter itemEnc;
        /// <summary>
        /// The keys must run from 0 to Count-1 without gaps, because VictoryCondition draws a
        /// random int in that range and uses it directly as the key.
        /// </summary>
        private Dictionary<int, string> successText;
        private Dictionary<int, string> failureText;
        /// <summary>
        /// Set by VictoryCondition before a sequence is built, so victoryArrow can pick the success
        /// or failure arrow from it.
        /// </summary>
        private bool encSuccess;
        /// <summary>
        /// Gates the per-frame polling in Update; GetEncounterInfo sets it and EvaluateMessage
        /// clears it.
        /// </summary>
        private bool encounterActive;
        /// <summary>
        /// The four compass arrows; victoryArrow swaps the success or failure sprite onto the one
        /// it returns.
        /// </summary>
        [SerializeField] private Image northArrow;
        [SerializeField] private Image southArrow;
        [SerializeField] private Image eastArrow;
        [SerializeField] private Image westArrow;

        /// <summary>
        /// Reading this property has a side effect: it sets the chosen arrow's sprite to
        /// arrowSprites[1] on success or arrowSprites[0] on failure. Timed encounters are checked
        /// before amount encounters, so if both fields are set the timed one's direction wins. For
        /// an item encounter, or when no encounter is stored, it returns null. Example: with
        /// amountEnc set, encSuccess false and failureDir West, it returns westArrow carrying the
        /// failure sprite.
        /// </summary>
        private Image victoryArrow
        {
            get
            {
                if (timedEnc != null && encSuccess) //Time Encounter Success Arrows
                {

                    if (timedEnc.successDir == successDirection.North)
                    {
                        northArrow.sprite = arrowSprites[1];
                        return northArrow;
                    }
                        
                    else if (timedEnc.successDir == successDirection.South)
                    {
                        southArrow.sprite = arrowSprites[1];
                        return southArrow;
                    }
                        
                    else if (timedEnc.successDir == successDirection.East)
                    {
                        eastArrow.sprite = arrowSprites[1];
                        return eastArrow;
                    }
                       
                    else if (timedEnc.successDir == successDirection.West)
                    {
                        westArrow.sprite = arrowSprites[1];
                        return westArrow;
                    }                    
                }

                if(timedEnc != null && !encSuccess) //Time Encounter Failure Arrows
                {                    
                    if (timedEnc.failureDir == failureDirection.North)
                    {
                        northArrow.sprite = arrowSprites[0];
                        return northArrow;
                    }
                        
                    else if (timedEnc.failureDir == failureDirection.South)
                    {
                        southArrow.sprite = arrowSprites[0];
                        return southArrow;
                    }
                        
                    else if (timedEnc.failureDir == failureDirection.East)
                    {
                        eastArrow.sprite = arrowSprites[0];
                        return eastArrow;
                    }                    
                    else if (timedEnc.failureDir == failureDirection.West)
                    {
                        westArrow.sprite = arrowSprites[0];
                        return westArrow;
                    }
                        
                }

                if (amountEnc != null && encSuccess)  //Amount Encounter Success Arrows
                {

                    if (amountEnc.successDir == successDirection.North)
                    {
                        northArrow.sprite = arrowSprites[1];
                        return northArrow;
                    }

                    else if (amountEnc.successDir == successDirection.South)
                    {
                        southArrow.sprite = arrowSprites[1];
                        return southArrow;
                    }

                    else if (amountEnc.successDir == successDirection.East)
                    {
                        eastArrow.sprite = arrowSprites[1];
                        return eastArrow;
                    }

                    else if (amountEnc.successDir == successDirection.West)
                    {
                        westArrow.sprite = arrowSprites[1];
                        return westArrow;
                    }
                }

                if (amountEnc != null && !encSuccess)  //Amount Encounter Failure Arrows
                {
                    if (amountEnc.failureDir == failureDirection.North)
                    {
                        northArrow.sprite = arrowSprites[0];
                        return northArrow;
                    }

                    else if (amountEnc.failureDir == failureDirection.South)
                    {
                        southArrow.sprite = arrowSprites[0];
                        return southArrow;
                    }

                    else if (amountEnc.failureDir == failureDirection.East)
                    {
                        eastArrow.sprite = arrowSprites[0];
                        return eastArrow;
                    }
                    else if (amountEnc.failureDir == failureDirection.West)
                    {
                        westArrow.sprite = arrowSprites[0];
                        return westArrow;

                    }

                }

                else if (itemEnc != null)
                {
                    return null;
                }

                else
                    return null;

                return null;
            }

        }
        #endregion


        #region Game Event Functions
        private void Start()
        {
            
            // LoadAll returns the sprites sliced from the sheet asset at that Resources path; the
            // index lookups elsewhere use the order in which it returns them.
            clockSprites = Resources.LoadAll<Sprite>("ClockSheet/clockSheet");
            arrowSprites = Resources.LoadAll<Sprite>("ArrowSprites/Arrows[64x16]");
            successText = new Dictionary<int, string>()
            {
                { 0,"Awesome!"},
                { 1,"Good Job!"},
                { 2,"Success!"},
                { 3,"This Way" },
            };
            failureText = new Dictionary<int, string>()
            {
                {0,"Oh No!" },
                {1,"Good Try!" },
                {2,"This Way!" },
                {3,"Better Luck Next Time!" }
            };
            // These subscriptions to the shared GameCore events are matched by CleanUp, which
            // removes the same four when the entity is destroyed, so any handler added here must
            // also be removed there.
            var gameCore = GameCore.Instance;
            gameCore.EncounterStart += InitializeUI;
            gameCore.TrainStart += DeactivateUI;
            gameCore.UIMessage += EvaluateMessage;
            this.gameObject.GetEntityCore().EntityDestroy += CleanUp;
                        
            
        }

        /// <summary>
        /// Only the exact strings encounterSuccess and encounterFailure are acted on; any other
        /// UIMessage is ignored. Clearing encounterActive stops Update from running the counter
        /// logic again while the result sequence plays.
        /// </summary>
        void EvaluateMessage(object sender, GameEvent e)
        {
            if(e.Message == "encounterSuccess")
            {
                VictoryCondition("success");
                encounterActive = false;
            }
            else if(e.Message == "encounterFailure")
            {
                VictoryCondition("failure");
                encounterActive = false;
            }

        }

        /// <summary>
        /// Runs on EncounterStart; all of the work is done in GetEncounterInfo.
        /// </summary>
        void InitializeUI(object sender, GameEvent e)
        {
            
            GetEncounterInfo();
        }

        /// <summary>
        /// Runs on TrainStart. encounterActive is left unchanged, but with all three encounter
        /// fields null, none of UpdateEncounterInfo's branches run, so polling does nothing until
        /// the next encounter is found.
        /// </summary>
        void DeactivateUI(object sender, GameEvent e)
        {
            amountEnc = null;
            timedEnc = null;
            itemEnc = null;
            amountText.gameObject.SetActive(false);
            // Alpha 0 hides the clock image without deactivating it; UpdateEncounterInfo makes it
            // visible again for a timed encounter.
            timedImage.color = new Color(255,255,255,0);
            amountText.text = "0";
        }

        void GetEncounterInfo()
        {
            // Takes whichever MonoBehaviour GetComponent returns from the tagged object, so the
            // encounter script must be that one for the switch below to match.
            comp = GameObject.FindGameObjectWithTag("EncounterJunction").GetComponent<MonoBehaviour>();

            // Matches on the full runtime type name, so a subclass of one of these encounter types
            // falls to the default case and leaves the fields unchanged.
            switch (comp.GetType().ToString())
            {

                case ("TELRATEC.APB.Game.AmountEncounter"):
                    amountEnc = (AmountEncounter)comp;
                    comp = null;
                    break;

                case ("TELRATEC.APB.Game.TimedEncounter"):
                    timedEnc = (TimedEncounter)comp;
                    comp = null;
                    break;

                case ("TELRATEC.APB.Game.ItemEncounter"):
                    itemEnc = (ItemEncounter)comp;
                    comp = null;
                    break;

                default:
                    break;
            }

            // Set in every case, including default, so polling starts even when no encounter field
            // was filled.
            encounterActive = true;

        }

        /// <summary>
        /// Called each frame while an encounter is active. The first stored encounter whose
        /// GameObject is active is used, checked in the order amount, timed, item; the item branch
        /// draws nothing.
        /// </summary>
        void UpdateEncounterInfo()
        {
            if (amountEnc != null && amountEnc.gameObject.activeSelf)
            {
                amountText.gameObject.SetActive(true);
                // Alpha 0 keeps the clock image hidden for amount encounters.
                timedImage.color = new Color(255,255,255,0);
                //Amount Encounter is update amount text
                amountText.text = amountEnc.enemiesKilled.ToString() + " / " + amountEnc.amountRequired.ToString();
                UpdateAmountEncUI();
            }
            //Timed Encounter is set amount text, image text, and update those texts
            else if (timedEnc != null && timedEnc.gameObject.activeSelf)
            {
                amountText.gameObject.SetActive(true);
                timedImage.gameObject.SetActive(true);
                timedImage.color = new Color(255,255,255,255);
                // Resets the clock to the first frame on every call; UpdateTimeEncUI then replaces
                // it with the frame for the current time band, so the first frame stays while more
                // than 87.5% of the time remains.
                timedImage.sprite = clockSprites[0];
                amountText.text = timedEnc.enemiesKilled.ToString() + " / " + timedEnc.amountRequired.ToString();
                UpdateTimeEncUI();
            }
            else if (itemEnc != null && itemEnc.gameObject.activeSelf)
            {

            }

                         
        }

        /// <summary>
        /// Colours the counter by the share of required kills reached. Example: with amountRequired
        /// 8, the counter is red at 2 kills or fewer and yellow from 4 up to 8.
        /// </summary>
        void UpdateAmountEncUI()
        {
            if (amountEnc.enemiesKilled <= amountEnc.amountRequired * 0.25f) //RED if enemies killed is less than or at 25% of the required amount
            {
                 amountText.color = Color.red;
            }

            else if (amountEnc.enemiesKilled >= amountEnc.amountRequired * 0.5f && amountEnc.enemiesKilled <= amountEnc.amountRequired)  //YELLOW if enemies killed is between 50% and 100% of required amount
            {
                amountText.color = Color.yellow;
            }

            else if (amountEnc.enemiesKilled == amountEnc.amountRequired)
            {
                amountText.color = Color.green;
                VictoryCondition("Success");
            }
        }

        /// <summary>
        /// Example: with amountRequired 16, the counter is red at 2 kills or fewer and yellow from
        /// 4 kills on.
        /// </summary>
        void UpdateTimeEncUI()
        {
            if (timedEnc.enemiesKilled <= timedEnc.amountRequired * 0.125f) //RED if enemies killed is less than or at 12.5% of the required amount
            {
                amountText.color = Color.red;
            }

            else if (timedEnc.enemiesKilled >= timedEnc.amountRequired * 0.25f )
            {
                amountText.color = Color.yellow;
            }
            else if (timedEnc.enemiesKilled >= timedEnc.amountRequired * 0.5f)
            {
                amountText.color = Color.yellow;
            }

            else if (timedEnc.enemiesKilled == timedEnc.amountRequired)
            {
                amountText.color = Color.green;
            }

            //For Timed Encounters, it updates the clock image over regular intervals to let you know how much time is left
            if (timedEnc.timeLeft <= timedEnc.timeLimit * 0.875f && timedEnc.timeLeft >= timedEnc.timeLimit * 0.75f)
            {
                timedImage.sprite = clockSprites[1];
            }
            else if (timedEnc.timeLeft <= timedEnc.timeLimit * 0.75f && timedEnc.timeLeft >= timedEnc.timeLimit * 0.625f)
            {
                // Clock frames 1 to 7 each cover one eighth of timeLimit and step forward as time
                // runs out; the tests run in order, so a value on a boundary takes the earlier
                // band. Example: timeLimit 40 and timeLeft 27 fail the first band, since 27 is
                // below 30, and match this one, 25 to 30, giving frame 2.
                timedImage.sprite = clockSprites[2];
            }
            else if (timedEnc.timeLeft <= timedEnc.timeLimit * 0.625f && timedEnc.timeLeft >= timedEnc.timeLimit * 0.50f)
            {
                timedImage.sprite = clockSprites[3];
            }
            else if (timedEnc.timeLeft <= timedEnc.timeLimit * 0.50f && timedEnc.timeLeft >= timedEnc.timeLimit * 0.375f)
            {
                timedImage.sprite = clockSprites[4];
            }
            else if (timedEnc.timeLeft <= timedEnc.timeLimit * 0.375f && timedEnc.timeLeft >= timedEnc.timeLimit * 0.25f)
            {
                timedImage.sprite = clockSprites[5];
            }
            else if (timedEnc.timeLeft <= timedEnc.timeLimit * 0.25f && timedEnc.timeLeft >= timedEnc.timeLimit * 0.125f)
            {
                timedImage.sprite = clockSprites[6];
            }
            else if (timedEnc.timeLeft <= timedEnc.timeLimit * 0.125f && timedEnc.timeLeft >= 0f)
            {
                timedImage.sprite = clockSprites[7];
            }
            else if (timedEnc.timeLeft <= 0.0f)
            {
                // A timeLeft of exactly 0 is caught by the band above and gets frame 7. Only a
                // negative value reaches this branch, which shows the last frame and ends the
                // encounter through deactivateEncounter.
                timedImage.sprite = clockSprites[8];
                timedEnc.deactivateEncounter();
            }


        }

        /// <summary>
        /// Takes the strings success or failure; anything else only logs an error. The result
        /// text's alpha is set to 0 so that the first fade of the sequence brings it into view.
        /// </summary>
        void VictoryCondition(string result)
        {
            switch (result)
            {
                case ("success"):
                    encSuccess = true;
                    // Random.Range with int arguments excludes the maximum, so the index is always a
                    // valid key from 0 to Count-1.
                    int successIndex = Random.Range(0, successText.Keys.Count);
                    resultText.color = new Color(0,255,0,0);
                    resultText.text = successText[successIndex];
                    // StartCoroutine runs only up to the first yield, so this method returns at
                    // once and the encounter event fires only after the flash finishes.
                    StartCoroutine(SuccessSequence());
                    break;

                case ("failure"):
                    encSuccess = false;
                    int failureIndex = Random.Range(0, failureText.Keys.Count);
                    resultText.color = new Color(255, 0, 0, 0);
                    resultText.text = failureText[failureIndex];
                    StartCoroutine(FailureSequence());
                    break;
                default:
                    Debug.LogError("No result detected. Please make sure you entered result specified in the description");
                    break;

            }



        }

        /// <summary>
        /// Flashes the message five times and then the arrow five times, each step 0.1 s, about 2 s
        /// in all. victoryArrow is read when the sequence is built, after encSuccess is set; the
        /// fades of a null arrow (an item encounter) are dropped by DOTween's safe mode.
        /// </summary>
        IEnumerator SuccessSequence()
        {         
            Sequence successSeq = DOTween.Sequence();
            successSeq.Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f));
            successSeq.Play();
            yield return successSeq.WaitForCompletion();
            // EncounterSuccess is raised before deactivateEncounter is called on the stored
            // encounter.
            GameCore.Instance.EncounterSuccess.Invoke();

            // Deactivates whichever stored encounter is still active, checking amount before
            // timed; an item encounter is left as it is.
            if (amountEnc != null && amountEnc.gameObject.activeSelf)
            {
                amountEnc.deactivateEncounter();
            }

            else if (timedEnc != null && timedEnc.gameObject.activeSelf)
            {
                timedEnc.deactivateEncounter();
            }

            else if (itemEnc != null && itemEnc.gameObject.activeSelf)
            {

            }
            
        }

        /// <summary>
        /// Uses the same flash pattern as SuccessSequence, with the failure text and arrow; when
        /// done it raises EncounterFail and does not call deactivateEncounter itself.
        /// </summary>
        IEnumerator FailureSequence()
        {
            Sequence failureSeq = DOTween.Sequence();
            failureSeq.Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(resultText.DOFade(1, 0.1f))
                    .Append(resultText.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f))
                    .Append(victoryArrow.DOFade(1, 0.1f))
                    .Append(victoryArrow.DOFade(0, 0.1f));
            failureSeq.Play();
            yield return failureSeq.WaitForCompletion();
            GameCore.Instance.EncounterFail.Invoke();
            
        }

        /// <summary>
        /// Polling runs only between GetEncounterInfo and a result message.
        /// </summary>
        private void Update()
        {
            if(encounterActive)
                UpdateEncounterInfo();
        }

        /// <summary>
        /// Removes exactly the subscriptions made in Start, so GameCore keeps no reference to the
        /// handlers of this destroyed component.
        /// </summary>
        private void CleanUp(object source, GameEvent message)
        {
            var gameCore = GameCore.Instance;
            gameCore.EncounterStart -= InitializeUI;
            gameCore.TrainStart -= DeactivateUI;
            gameCore.UIMessage -= EvaluateMessage;
            this.gameObject.GetEntityCore().EntityDestroy -= CleanUp;
        }
        #endregion
    
        #region Private Methods

        

        #endregion
    }
}

/*
 * Runs a step-by-step tutorial panel in which each serialized step gives a title, text, picture,
 * an optional event and an optional UI target to point at. SetStepOfIndex shows a step and updates
 * the navigation buttons. PrevStep and NextStep move CurentIndex within the list. InitTutorialTip
 * puts the arrow tip on the target and offsets the panel beside it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Tutorial : MonoBehaviour
{

    [System.Serializable]
    public class TutorialStep
    {
        [System.Serializable]
        public class StepEvent : UnityEvent { }

        public Sprite Illustration;
        public string TitleText;
        public string ExplanatoryText;
        public StepEvent Start = new StepEvent();
        public RectTransform TipPointTarget;
        public int ArrowDirection;

        /// <summary>
        /// Private, so no outside code builds a step directly; entries come from the serialized
        /// TutorialSteps list.
        /// </summary>
        private TutorialStep()
        {
        }

        public void InitTutorialTip(TutorialTips Tips,GameObject Tutorial)
        {
            if (TipPointTarget)
            {
                if (!Tips.gameObject.activeSelf)
                {
                    Tips.gameObject.SetActive(true);
                }

                Tips.SetTips(TipPointTarget.gameObject, ArrowDirection);
                // Offsets scale with screen width: at 1920 pixels Y is 180 and X is about 280.
                float InTutorialY = 0.09375f * Screen.width;
                float InTutorialX = 0.14583333f * Screen.width;
                // Codes 0 to 7 place the panel below, above, right, left, right-below, left-below,
                // right-above and left-above the target; any other code leaves its position
                // unchanged.
                if (ArrowDirection == 0)
                {
                    Tutorial.transform.position = TipPointTarget.position - new Vector3(0, InTutorialY, 0);
                }
                if (ArrowDirection == 1)
                {
                    Tutorial.transform.position = TipPointTarget.position + new Vector3(0, InTutorialY, 0);

                }
                if (ArrowDirection == 2)
                {
                    Tutorial.transform.position = TipPointTarget.position + new Vector3(InTutorialX, 0, 0);
                }
                if (ArrowDirection == 3)
                {
                    Tutorial.transform.position = TipPointTarget.position - new Vector3(InTutorialX, 0, 0);
                }
                if (ArrowDirection == 4)
                {
                    Tutorial.transform.position = TipPointTarget.position - new Vector3(-InTutorialX, InTutorialY, 0);

                }
                if (ArrowDirection == 5)
                {
                    Tutorial.transform.position = TipPointTarget.position - new Vector3(InTutorialX, InTutorialY, 0);
                }
                if (ArrowDirection == 6)
                {
                    Tutorial.transform.position = TipPointTarget.position + new Vector3(InTutorialX, InTutorialY, 0);

                }
                if (ArrowDirection == 7)
                {
                    Tutorial.transform.position = TipPointTarget.position + new Vector3(-InTutorialX, InTutorialY, 0);
                }
            }
            else
            {
                // With no target the tip is hidden and the panel goes back to its parent's origin.
                Tips.gameObject.SetActive(false);
                Tutorial.transform.localPosition = Vector3.zero;
            }
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region UI
    public Button PrevBtn;
    public Button NextBtn;
    public Button OverBtn;
    public Text TitleText;
    public Text ExplanatoryText;
    public Image Illustration;
    #endregion

    public TutorialTips TutorialTipsObj;

    public List<TutorialStep> TutorialSteps;

    private TutorialStep CurentStep;

    private int CurentIndex;

    public void SetStepOfIndex(int index)
    {
        // An index outside the list throws; this method does not change CurentIndex, which
        // PrevStep and NextStep keep.
        CurentStep = TutorialSteps[index];        
        TitleText.text = CurentStep.TitleText;
        Illustration.sprite = CurentStep.Illustration;
        ExplanatoryText.text = CurentStep.ExplanatoryText;

        // The last step swaps Next for the finish button; with a single step the first-step and
        // last-step rules both apply.
        if (index + 1 == TutorialSteps.Count)
        {
            NextBtn.gameObject.SetActive(false);
            OverBtn.gameObject.SetActive(true);
        }
        else
        {
            NextBtn.gameObject.SetActive(true);
            if (OverBtn.gameObject.activeSelf)
            {
                OverBtn.gameObject.SetActive(false);
            }
        }

        if (index == 0)
        {
            PrevBtn.gameObject.SetActive(false);
        }
        else
        {
            PrevBtn.gameObject.SetActive(true);
        }


        // Step listeners run before the tip is placed, so any target they move or reveal is read
        // in its new state.
        CurentStep.Start.Invoke();

        CurentStep.InitTutorialTip(TutorialTipsObj, gameObject);
    }

    public void StartTutorial()
    {
        // An empty list leaves the panel as it is.
        if (TutorialSteps.Count > 0)
        {
            // Shows step 0 but leaves CurentIndex unchanged; EndTutorial is what sets it back to
            // 0.
            SetStepOfIndex(0);
            gameObject.SetActive(true);
        }
    }

    public void PrevStep()
    {
        if (CurentIndex > 0)
        {
            CurentIndex--;
            SetStepOfIndex(CurentIndex);
        }
    }

    public void NextStep()
    {       
        // Stops at the last index, so extra presses do nothing.
        if (CurentIndex + 1 < TutorialSteps.Count)
        {
            CurentIndex++;
            SetStepOfIndex(CurentIndex);
        }
    }

    public void EndTutorial()
    {
        CurentIndex = 0;
        // Hides only the arrow tip; the panel's own active state is not changed here.
        TutorialTipsObj.gameObject.SetActive(false);
    }

    /// <summary>
    /// 一些工具提示
    /// </summary>
    public void ShowBlockList(GameObject button)
    {
        // Buttons without a Toggle are ignored; switching one on from off fires its onValueChanged
        // listeners.
        Toggle toggle = button.GetComponent<Toggle>();
        if (toggle)
        {
            toggle.isOn = true;
        }
    }

}

// Stand-in for the Easy Feedback Form asset's FeedbackForm: opens the form object; the feedback service is not reached.
using UnityEngine;

namespace EasyFeedback
{
    public class FeedbackForm : MonoBehaviour
    {
        public GameObject Form;

        public void Show()
        {
            (Form != null ? Form : gameObject).SetActive(true);
            Debug.Log("[Feedback] form open (the feedback service is not reached)");
        }
    }
}

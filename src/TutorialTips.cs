/*
 * Moves an arrow marker onto a target UI element and shows the single arrow image chosen by a
 * direction code, the same codes Tutorial steps use.
 */
using UnityEngine;

public class TutorialTips : MonoBehaviour {

    public GameObject TopObj;
    public GameObject DownObj;
    public GameObject LeftObj;
    public GameObject RightObj;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void SetTips(GameObject Target,int Arrow)
    {
        // All four arrows are cleared first, so at most one stays visible.
        TopObj.SetActive(false);
        DownObj.SetActive(false);
        LeftObj.SetActive(false);
        RightObj.SetActive(false);
        RectTransform rtf = Target.GetComponent<RectTransform>();
        transform.position = rtf.position;
        if (Arrow == 0)
        {
            TopObj.SetActive(true); 
        }
        if (Arrow == 1)
        {
            DownObj.SetActive(true);
        }
        if (Arrow == 2)
        {
            LeftObj.SetActive(true);
        }
        if (Arrow == 3)
        {
            RightObj.SetActive(true);
        }
        // Codes 4 to 7 reuse the plain arrows: 4 and 6 show left, 5 right, 7 down; codes outside 0
        // to 7 show none.
        if (Arrow == 4)
        {
            LeftObj.SetActive(true);
        }
        if (Arrow == 5)
        {
            RightObj.SetActive(true);
        }
        if (Arrow == 6)
        {
            LeftObj.SetActive(true);
        }
        if (Arrow == 7)
        {
            DownObj.SetActive(true);
        }
    }
}

/*
 * Turns a two-finger pinch into per-frame zoom deltas sent through CallBackPinchGesture, and ends
 * the selection box once more than one finger is down. Update sets the baseline distance when the
 * second finger lands, and GetGetPinchDistance moves it forward each frame.
 */
using UnityEngine;

public class TouchGestures : MonoBehaviour {

    public delegate void PinchGestureRecognizer(Vector3 vector);                 //缩放操作
    public PinchGestureRecognizer CallBackPinchGesture;


    private float StartDistance;
    private float NowDistance;
    private Vector2 Touch1 = Vector3.zero;
    private Vector2 Touch2 = Vector3.zero;
    private bool IsScaleBlock = false;


	// Use this for initialization
	void Start () {
		
	}
    
	void Update () {

        if (Global.TouchMode)
        {
            if (Input.touchCount == 2)
            {
                // The baseline is taken only when the second finger begins, so fingers that were
                // already down do not start tracking.
                if (Input.GetTouch(1).phase == TouchPhase.Began)
                {
                    IsScaleBlock = true;
                    Touch1 = Input.touches[0].position;
                    Touch2 = Input.touches[1].position;
                    StartDistance = Vector2.Distance(Touch1, Touch2);
                }
                if (IsScaleBlock && CallBackPinchGesture != null)
                {
                    CallBackPinchGesture(new Vector3(0, 0, GetGetPinchDistance()));
                }
                // Lifting either finger stops tracking and sends a zero vector as the last value.
                if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(1).phase == TouchPhase.Ended)
                {
                    IsScaleBlock = false;
                    Touch1 = Vector3.zero;
                    Touch2 = Vector3.zero;
                    if (CallBackPinchGesture != null)
                    {
                        CallBackPinchGesture(new Vector3(0, 0, 0));
                    }
                }
            }

            if (Input.touchCount > 1)
            {
                Creator.Instance.SelectionBox.Finish();
            }

        }
    }

	/// <summary>
	/// 获取手指滑动距离
	/// </summary>
	public float GetGetPinchDistance() {
        Touch1 = Input.touches[0].position;
        Touch2 = Input.touches[1].position;
        NowDistance = Vector2.Distance(Touch1, Touch2);
        // Returns the change since the previous call divided by 100, then stores the new distance:
        // going from 200 to 250 gives 0.5, and a next frame at 240 gives -0.1. Needs two active
        // touches.
        float x = (NowDistance - StartDistance) / 100;
        StartDistance = NowDistance;
        return x;
    }
}

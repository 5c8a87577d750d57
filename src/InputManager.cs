/*
 * Wraps Unity input so callers read one pointer and one zoom value on both mouse and touch
 * platforms. On mobile, UpdateInputSmoothing applies an exponential filter to the single-touch
 * position and the pinch distance. GetPrimaryPointerPosition and GetZoomDelta return those
 * filtered values, which change only when UpdateInputSmoothing runs. While more than one finger is
 * down, the primary pointer queries report nothing.
 */
using UnityEngine;

public static class InputManager
{
	private const float TOUCH_INTERVAL = 1f/60f;
	/// <summary>
	/// The share of the remaining gap closed per update, assuming 60 updates a second: an interval
	/// define of 0.1 gives about 0.167.
	/// </summary>
	private const float TOUCH_FILTER_FACTOR = TOUCH_INTERVAL / GlobalDefines.CONTROLS_MOBILE_TOUCH_FILTER_INTERVAL;
	
	static Vector2 m_FilteredValue = Vector2.zero;
	static float m_FilteredZoomMagnitude = 0.0f;
	static float m_FilteredZoomDelta = 0.0f;
	static int m_LastTouchCount = 0;

	public static float GetZoomDelta()
	{
		if ( Application.isMobilePlatform )
		{
			if (Input.touchCount == 2)
			{
				Touch touch0 = Input.GetTouch(0);
				Touch touch1 = Input.GetTouch(1);
				
				// Returns no zoom on the frame a finger lands, matching the reset of the filtered
				// delta in UpdateInputSmoothing.
				if (touch0.phase == TouchPhase.Began || touch1.phase == TouchPhase.Began)
					return 0.0f;
				
				return (m_FilteredZoomDelta * GlobalDefines.CONTROLS_MOBILE_TOUCH_ZOOM_SENSITIVITY);
			}
		}
		else
		{
			return Input.GetAxis("Mouse ScrollWheel");
		}
		
		return 0.0f;
	}

	public static bool GetPrimaryPointerPressed()
	{
		if ( Application.isMobilePlatform && Input.touchCount > 1 )
			return false;

		// On touch devices this relies on Unity reporting the first touch as mouse button 0.
		return Input.GetMouseButtonDown(0);
	}

	public static bool GetPrimaryPointerReleased()
	{
		if ( Application.isMobilePlatform && Input.touchCount > 1 )
			return false;

		return Input.GetMouseButtonUp(0);
	}

	public static bool GetPrimaryPointerIsDown()
	{
		if ( Application.isMobilePlatform && Input.touchCount > 1 )
			return false;
		
		return Input.GetMouseButton(0);
	}

	public static Vector2 GetPrimaryPointerPosition()
	{
		if ( Application.isMobilePlatform && Input.touchCount == 1 )
		{
			Touch touch0 = Input.GetTouch(0);
			// A fresh touch returns its raw position so the pointer does not start from the older
			// filtered value.
			if (touch0.phase == TouchPhase.Began)
				return touch0.position;
			else
				return m_FilteredValue;
		}
		else
		{
			return Input.mousePosition;
		}
	}

	public static void UpdateInputSmoothing()
	{
		if ( Application.isMobilePlatform )
		{
			if (Input.touchCount == 1)
			{
				Touch touch0 = Input.GetTouch(0);
				// Also snaps when a pinch ends with one finger left down.
				if (touch0.phase == TouchPhase.Began || m_LastTouchCount != 1)
				{
					m_FilteredValue = touch0.position;
				}
				else
				{
					m_FilteredValue = Vector2.Lerp(m_FilteredValue, touch0.position, TOUCH_FILTER_FACTOR);
				}
			}
	
			if (Input.touchCount == 2)
			{
				Touch touch0 = Input.GetTouch(0);
				Touch touch1 = Input.GetTouch(1);

				float currentMagnitude = (touch0.position - touch1.position).magnitude;
				if (touch1.phase == TouchPhase.Began || touch0.phase == TouchPhase.Began)
				{
					m_FilteredZoomMagnitude = currentMagnitude;
					m_FilteredZoomDelta = 0.0f;
				}
				else
				{
					float filteredMagnitude = Mathf.Lerp(m_FilteredZoomMagnitude, currentMagnitude, TOUCH_FILTER_FACTOR);
					// The delta is the step the smoothed distance takes: filtered 100, current 160
					// and factor 0.1 give 106 and a delta of 6.
					m_FilteredZoomDelta = filteredMagnitude - m_FilteredZoomMagnitude;
					m_FilteredZoomMagnitude = filteredMagnitude;
				}
			}
			m_LastTouchCount = Input.touchCount;
		}
	}
}

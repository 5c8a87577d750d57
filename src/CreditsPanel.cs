using UnityEngine;

public class CreditsPanel : MonoBehaviour {

	public float scrollSpeed;
	private RectTransform messageRect;
	private Vector2 messagePos;
	private float messageRect_originHeight;

	private float messageTime;

	// Use this for initialization
	void Start () {
		messageTime = 0;
		messageRect = GetComponent<RectTransform>();
		messagePos = messageRect.anchoredPosition;
		// The wrap threshold is 544 × 1.75 = 952. At that point the text jumps back to y = -1280.
		messageRect_originHeight = 544;

	}
	
	// Update is called once per frame
	void Update () {

		if(messageRect.anchoredPosition.y >= (messageRect_originHeight * 1.75f))
		{
			messageRect.anchoredPosition = new Vector2(0, -1280);
			messagePos = messageRect.anchoredPosition;
			messageTime = 0;
		}
		else
		{
			messageTime = messageTime + Time.deltaTime;
			// y is where the text stood at Start or the last wrap plus the time since then
			// multiplied by scrollSpeed.
			messageRect.anchoredPosition = new Vector2(0, messagePos.y + (messageTime * scrollSpeed));
		}



	}
}

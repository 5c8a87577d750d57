using UnityEngine;
using UnityEngine.UI;
public class NewsFeedTicker : MonoBehaviour
{
    public float scrollSpeed;

    RectTransform messageRect;
    Vector2 messagePos;
    float messageRect_originWidth;
    float messageTime;
    Text m_Text;
    // Use this for initialization
    void Start()
    {
        messageTime = 0.0f;
        m_Text = this.GetComponent<Text>();
        messageRect = GetComponent<Text>().rectTransform;
        messagePos = messageRect.anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (string.IsNullOrEmpty(m_Text.text))
            return;

        // Restarts once x reaches minus twice the width: with width 500, at -1000.
        if (messageRect.anchoredPosition.x + messageRect_originWidth <= -messageRect_originWidth)
        {
            messageRect.anchoredPosition = new Vector2(messageRect_originWidth, 0);
            messagePos = messageRect.anchoredPosition;
            messageTime = 0.0f;
            return;
        }
        messageTime += Time.deltaTime;

        // x is where the text stood at Start or the last restart, less the time since then
        // multiplied by scrollSpeed.
        messageRect.anchoredPosition = new Vector2(messagePos.x - messageTime * scrollSpeed, 0);
    }

    public void SetText(string txt)
    {
        // Before Start runs, m_Text is null, so text set earlier is dropped.
        if (m_Text)
        {
            m_Text.text = txt;
            messageRect_originWidth = m_Text.preferredWidth;
            // Short messages are widened to nearly screen width: on a 1920 screen, 800 becomes
            // 1872.
            if (messageRect_originWidth <= Screen.width - 64)
            {
                messageRect_originWidth = Screen.width - 48;
            }
            messageRect.sizeDelta = new Vector2(messageRect_originWidth, 24);
        }
    }
}

/*
 * Shows the remaining time and npc count from GameManager each frame, and offers the steps End
 * uses: hiding the HUD and messages, setting the ending text, revealing messages one at a time and
 * reversing the ScreenTransition.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHandler : MonoBehaviour
{
    [SerializeField]
    private Text timerText;
    [SerializeField]
    private Text friends;
    [SerializeField]
    private ScreenTransition transition;
    [SerializeField]
    private GameObject hud;
    [SerializeField]
    private GameObject message;
    [SerializeField]
    private GameObject message2;
    [SerializeField]
    private GameObject button;
    
    void Update()
    {
        // The cast truncates, so 29.9 seconds shows as 29; GameManager.instance is read every
        // frame, so a live GameManager is needed.
        int tempTime = (int)GameManager.instance.timeRemaining;
        timerText.text = tempTime.ToString();

        friends.text = "left: " + GameManager.instance.countNpcs.ToString();
    }

    public void ToggleTransition()
    {
        transition.isStarting = !transition.isStarting;
    }

    public void hideUI()
    {
        hud.SetActive(false);
        message.SetActive(false);
        message2.SetActive(false);
        button.SetActive(false);
    }

    public void ChangeEndingMessage(string message)
    {
        message2.GetComponent<Text>().text = message;
    }

    public void ShowMessage(int step)
    {
        // Steps other than 1, 2 and 3 do nothing.
        switch (step)
        {
            case 1:
                message.SetActive(true);
                break;
            case 2:
                message2.SetActive(true);
                break;
            case 3:
                button.SetActive(true);
                break;
        }
    }
}

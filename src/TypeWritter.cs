/*
 * Reveals a UI Text one character at a time. Start saves the full text, clears the display and
 * hides the start button. Each Update with type set appends the next character, plays a key sound,
 * clears type and starts WaitForDelay, which sets type again after waitTime of unscaled real time.
 * After the last character the button is shown and type stays false, so that final step happens
 * once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class TypeWritter : MonoBehaviour
{
    [SerializeField]
    private float waitTime = 0.0001f;
    private string typewriterText = string.Empty;
    private string wholeText;
    private bool type = true;
    private int currentIndex = 0;
    private interactive_sound_player sound_player;
    private int counter = 0;

    private Text thisText;
    public GameObject startButton;
    // Use this for initialization
    void Start()
    {
        

        sound_player = GameObject.FindGameObjectWithTag("interactive_sound").GetComponent<interactive_sound_player>();
        thisText = this.GetComponent<Text>();
        this.wholeText = thisText.text;

        this.GetComponent<Text>().text = string.Empty;

        if(startButton)
        {
            startButton.SetActive(false);
        }
    }

    IEnumerator WaitForDelay()
    {
        // A realtime wait keeps the typing going even while Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(waitTime);
        type = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (type == true)
        {
            if (currentIndex < wholeText.Length)
            {
                
                    sound_player.SendMessage("keyboard_sound_play");

                this.typewriterText += wholeText[currentIndex];

                thisText.text = this.typewriterText;

                currentIndex++;
                type = false;
                StartCoroutine("WaitForDelay");
            }
            else
            {
                if(startButton)
                {
                    startButton.SetActive(true);
                }
                type = false;
            }
        }
    }
}

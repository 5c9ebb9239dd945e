/*
 * Runs the loading screen: an animated LOADING caption, plus a bar and percentage fed by an
 * asynchronous scene load. Other scripts send start_loading with a scene name, or
 * start_loading_loaded to reload the active scene. OnEnable resets the state so the screen can be
 * shown again. Activation is held until Unity reports 0.9 progress and the 99% hold has lasted 15
 * more frames.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class loading_text : MonoBehaviour
{
    public Text loading_string;
    public GameObject[] objs;
    public Text percentage_loaded;
    public Image loading_bar;

    public Image loading_bar_bg;

    private int changer = 0;
    private int looper = 0;

    private bool loaded = false;
    private bool next_pressed = false;
    private int counter = 0;

    void Start()
    {


    }

    /// <summary>
    /// Resets the loaded state and the 99% hold each time the screen is shown.
    /// </summary>
    void OnEnable()
    {
        loaded = false;
        counter = 0;
        if (objs.Length > 0)
        {
            foreach (GameObject g in objs)
            {
                if (g != null)
                {
                    g.SetActive(false);
                }
            }
        }

    }

    /// <summary>
    /// The caption advances every 8 frames, so its speed depends on the frame rate.
    /// </summary>
    void Update()
    {
        looper++;
        if (looper >= 8)
        {
            looper = 0;
            changer++;
            assign_string();
        }
    }


    public void start_loading(string scene_name)
    {
        StartCoroutine(AsynchronousLoad(scene_name));
    }

    public void start_loading_loaded()
    {
        string level = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        StartCoroutine(AsynchronousLoad(level));
    }

    IEnumerator AsynchronousLoad(string scene)
    {
        // Lets one frame pass before LoadSceneAsync is called.
        yield return null;

        AsyncOperation ao = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scene);
        // With activation off, Unity stops progress at 0.9 until allowSceneActivation is set to
        // true below.
        ao.allowSceneActivation = false;


        while (!ao.isDone && !loaded)
        {
            // Progress is rescaled so 0.9 reads as 100%: a raw 0.45 shows "50%", while the bar
            // itself uses the raw value.
            float progress = Mathf.Clamp01(ao.progress / 0.9f);

            loading_bar.fillAmount = ao.progress;

            float progress_float = progress * 100f;
            int percentage = (int)progress_float;

            // At the held 0.9 the bar shows 0.98 and "99%" for 15 frames; on the next frame loaded
            // is set, activation is allowed and the loop ends.
            if (ao.progress == 0.9f)
            {
                if (counter >= 15)
                {
                    loaded = true;
                    loading_bar.fillAmount = 1f;

                    ao.allowSceneActivation = true;
                }
                else
                {
                    loading_bar.fillAmount = 0.98f;
                    counter++;
                    percentage_loaded.text = "99%";
                }

            }
            else
            {
                percentage_loaded.text = percentage.ToString() + "%";
            }

            yield return null;
        }
    }

    public void onlick_next_pressed()
    {
        if (loaded)
        {
            next_pressed = true;


        }
    }

    public void assign_string()
    {
        if (!loaded)
        {
            // changer modulo 3 cycles three dots, one, then two; once loaded the caption stops
            // changing.
            if (changer % 3 == 0)
            {
                loading_string.text = "LOADING ...";
            }
            else if (changer % 3 == 1)
            {
                loading_string.text = "LOADING .";
            }
            else
            {
                loading_string.text = "LOADING ..";
            }
        }
        else
        {

        }
    }

}

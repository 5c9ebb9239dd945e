// Attach this script to image where you want to detect click
using UnityEngine;
using UnityEngine.UI;

public class continous_clicked : Button
{
    public MoveController input_controller_script;

    // Start is called before the first frame update
    new void Start()
    {
        // Grab your player object from scene maybe by giving a tag then store into input_controller script
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            // The player is looked up only once, so with no Player at start the button never
            // fires.
            input_controller_script = GameObject.FindGameObjectWithTag("Player").GetComponent<MoveController>();
        }
        else
        {
            Debug.Log("Player object is not found");
        }
    }

    // Update is called once per frame
    new void Update()
    {
        // fire is sent every frame, true while the button is held and false otherwise, so firing
        // stops on release.
        if (IsPressed())
        {
            if (input_controller_script != null)
            {
                input_controller_script.fire(true);
            }
        }
        else
        {
            if (input_controller_script != null)
            {
                input_controller_script.fire(false);
            }
        }
    }


}

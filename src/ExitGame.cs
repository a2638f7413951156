using UnityEngine;


public class ExitGame : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape quits; in the editor Application.Quit has no effect.
            Application.Quit();
        }
    }
}

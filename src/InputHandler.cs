using System;
using UnityEngine;
using UnityEngine.SceneManagement;

//The script that handles the android back button
public class InputHandler : MonoBehaviour
{ 	// Use this for initialization
	void Awake ()
    {
        // Survives scene loads so the back button works everywhere. Placing it in a scene that is
        // loaded again creates one more copy each time.
        DontDestroyOnLoad(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

        // Once per press, so a held back key does not also quit the menu it loads.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().name == "Menu") {
                //Get the DIM game object, quit when it is hidden, hide it when it is fully visible;
               var grayScreen = GameObject.Find("Dim");

                if (grayScreen != null)
                {
                    TweenAlpha tween = grayScreen.GetComponent<TweenAlpha>();
                    // Alpha at 0 means the dim is hidden, so back quits the app.
                    if (Math.Abs(tween.value) < double.Epsilon) {
                        Application.Quit();
                    }
                    //if it's the same value then the dim is visible
                    if (Math.Abs(tween.value - tween.to) < double.Epsilon)
                    {
                        grayScreen.GetComponent<TweenAlpha>().PlayReverse();
                    }
                }
                //Achieve the same grey screen by moving the levels
                var levelsPosition = GameObject.Find("Levels");
                
                if (levelsPosition != null)
                {
                    TweenPosition tween = levelsPosition.GetComponent<TweenPosition>();
                    // The Levels panel closes only once its tween has fully arrived.
                    if (tween.value == tween.to)
                    {
                        tween.PlayReverse();
                    }
                }
            }else
                SceneManager.LoadScene("Menu");
        }

    }
}

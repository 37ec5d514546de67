/*
 * Shows a full-screen intro texture that fades in and back out, then loads the main menu after six
 * seconds of fixed-step time, or at once on any key or touch. FixedUpdate owns the timer and the
 * scene switch, and OnGUI reads the same timer to pick the fade phase. isLoading stops both once
 * loading begins.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour {

    public Texture IntroTexture;

    private float wait = 0.0f;
    public float fadeSpeed = 0.1f;
    private float fadeDir = -1;
    private float alpha = 0;
    public int drawDepth = -1000;
    private bool isLoading;


    void FixedUpdate() {

        if(isLoading)
        {
            return;
        }

        wait = wait + Time.fixedDeltaTime;
        
        if (Input.touches.Length > 0 || Input.anyKey)
        {
            // Any input jumps the timer to the limit, so the check below loads the menu in the
            // same step.
            wait = 6.0f;
        }

        if(wait >= 6.0f)
        {
            isLoading = true;
            SceneManager.LoadScene("main_menu");
        }
    }

    private void OnGUI()
    {
        if(isLoading)
        {
            return;
        }
        if(wait >= 1.7f)
        {
            if(wait >= 3.5f && wait <= 6f) {
                alpha += fadeDir * fadeSpeed * Time.deltaTime * 2;
                alpha = Mathf.Clamp01(alpha); 
            }
            else
            {
                alpha -= fadeDir * fadeSpeed * Time.deltaTime * 2;
                alpha = Mathf.Clamp01(alpha);
            }
        } else
        {
            alpha -= fadeDir * fadeSpeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
        }
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), IntroTexture);
    }

    public void fadeIn()
    {
        fadeDir = -1;
    }

    public void fadeOut()
    {
        fadeDir = 1;
    }
}

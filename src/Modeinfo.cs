/*
 * Shows one of three game-mode description texts at a time and hides it again after 45 seconds.
 * Dm, data and lava call visibility with modes 1 to 3. visibility activates one text, deactivates
 * the others and the end timer, fades the chosen text in, and restarts the countdown. Update
 * counts the countdown down and fades every text out over 2 seconds. turnoffobjects then
 * deactivates them 2.5 seconds later, so the fade finishes first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Modeinfo : MonoBehaviour
{
    #region Public Fields
    public Text dminfo;
    public Text datainfo;
    public Text lavainfo;
    public Transform endTimer;

    public Image background;
    #endregion
    #region Private Fields
    public float Timer;
    public bool timerBool;
    #endregion

    #region Public Methods
    public void Start()
    {
        // Texts start faded to zero and inactive, so the 0.2-second fade in visibility goes from
        // invisible to full.
        dminfo.CrossFadeAlpha(0f, 2f, false);
        datainfo.CrossFadeAlpha(0f, 2f, false);
        lavainfo.CrossFadeAlpha(0f, 2f, false);
        dminfo.gameObject.SetActive(false);
        datainfo.gameObject.SetActive(false);
        lavainfo.gameObject.SetActive(false);
    }

    public void Dm()
    {
        visibility(1);
    }

    public void data()
    {
        visibility(2);
    }

    public void lava()
    {
        visibility(3);
    }


    public void visibility(int mode)
    {

        if (mode == 1)
        {
            endTimer.gameObject.SetActive(false);
            dminfo.gameObject.SetActive(true);
            datainfo.gameObject.SetActive(false);
            lavainfo.gameObject.SetActive(false);

            dminfo.CrossFadeAlpha(1f, 0.2f, false);
        }

        if (mode == 2)
        {
            endTimer.gameObject.SetActive(false);
            dminfo.gameObject.SetActive(false);
            datainfo.gameObject.SetActive(true);
            lavainfo.gameObject.SetActive(false);

            datainfo.CrossFadeAlpha(1f, 0.2f, false);
        }

        if (mode == 3)
        {

            endTimer.gameObject.SetActive(false);
            dminfo.gameObject.SetActive(false);
            datainfo.gameObject.SetActive(false);
            lavainfo.gameObject.SetActive(true);

            lavainfo.CrossFadeAlpha(1f, 0.2f, false);
        }

        // Cancelling the pending turnoffobjects keeps a mode chosen during a fade-out from being
        // switched off. A mode outside 1 to 3 still restarts the timer but changes no text.
        CancelInvoke("turnoffobjects");
        timerBool = true;
        Timer = 45f;
    }

    public void EndTimerOn()
    {
        // The end timer stays visible until the next visibility call hides it.
        endTimer.gameObject.SetActive(true);
    }
    #endregion
    #region Private Methods
    public  void Update()
    {
        
        if (timerBool)
        {
            // The timer can overshoot below zero and is clamped; for example, 0.01 minus a 0.016
            // frame gives -0.006, which is set to 0.
            Timer -= Time.deltaTime;
            if (Timer < 0)
            {
                Timer = 0f;
                timerBool = false;

                dminfo.CrossFadeAlpha(0f, 2f, false);
                datainfo.CrossFadeAlpha(0f, 2f, false);
                lavainfo.CrossFadeAlpha(0f, 2f, false);
                Invoke("turnoffobjects", 2.5f);
            }
        }

    }

    public void turnoffobjects()
    {
        dminfo.gameObject.SetActive(false);
        datainfo.gameObject.SetActive(false);
        lavainfo.gameObject.SetActive(false);
    }
    #endregion
    #region Delegates
    #endregion

}

/*
 * Shows the average frame rate in a UI Text on the object named "FPS", refreshing it every
 * updateInterval seconds. The text is red below 15, yellow below 25 and green otherwise; without
 * that object, Update does nothing.
 */
using UnityEngine;

public class HUDFPS : MonoBehaviour
{
    public float updateInterval = 0.5F;

    private float accum = 0; // FPS accumulated over the interval
    private int frames = 0; // Frames drawn over the interval
    private float timeleft; // Left time for current interval

    private UnityEngine.UI.Text fpsText;

    void Start()
    {
        if (GameObject.Find("FPS") != null)
            fpsText = GameObject.Find("FPS").transform.gameObject.GetComponent<UnityEngine.UI.Text>();
        timeleft = updateInterval;
    }

    void Update()
    {
        if(fpsText != null)
        {
            timeleft -= Time.deltaTime;
            // Sums per-frame rates scaled by timeScale, skipping zero-length frames. For example,
            // 30 frames at a deltaTime of 1/60 with timeScale 1 add up to 1800, and 1800 / 30
            // gives 60.
            accum += Time.deltaTime > 0 ? Time.timeScale / Time.deltaTime : 0;
            ++frames;

            if (timeleft <= 0.0)
            {
                float fps = accum / frames;
                fpsText.text = System.String.Format("{0:F2} ", fps);

                if (fps < 15)
                {
                    fpsText.color = Color.red;
                }
                else
                {
                    if (fps < 25)
                    {
                        fpsText.color = Color.yellow;
                    }
                    else
                    {
                        fpsText.color = Color.green;
                    }
                }
                // Resetting all three starts a fresh averaging window.
                timeleft = updateInterval;
                accum = 0.0F;
                frames = 0;
            }
        }
        
    }
}

/*
 * Shows a loading bar that fills on time alone, labelled with a localized percentage. Update
 * starts InitLocalizator once; it keeps the label blank until Localizator is ready and then hands
 * over to SliderLoad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingInterface : MonoBehaviour
{
    public Slider slideLoad;
    public Text textLoad;
    int percentLoad;
    bool started;

    private void Start()
    {
        // Percent is value over maxValue, rounded: a value of 0.5 out of 1 shows 50.
        percentLoad = Mathf.RoundToInt((slideLoad.value / slideLoad.maxValue) * 100);
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.HandleNewSceneEvent();
        }
    }

    private void Update()
    {
        // InitLocalizator starts once, on the first frame, so one slider loop runs.
        if (!started)
        {
            started = true;
            StartCoroutine(InitLocalizator());
        }
    }
    
    IEnumerator InitLocalizator()
    {
        do
        {
            textLoad.text = string.Empty;
            yield return new WaitForSeconds(0.01f);
        } while (Localizator.isInited == false);
        textLoad.text = Localizator.GetString("Loading") + ": " + percentLoad + "%";
        StopCoroutine(InitLocalizator());
        StartCoroutine(SliderLoad());
    }

    IEnumerator SliderLoad()
    {
        do
        {
            // Each step adds 0.005 times the frame time, so the fill speed follows the frame rate;
            // the loop ends once value reaches 1.
            slideLoad.value += 0.005f * Time.deltaTime;
            percentLoad = Mathf.RoundToInt((slideLoad.value / slideLoad.maxValue) * 100);
            textLoad.text = Localizator.GetString("Loading") + ": " + percentLoad + "%";

            yield return new WaitForSeconds(0.01f);
        } while (slideLoad.value < 1);
        StopCoroutine(SliderLoad());
    }
}

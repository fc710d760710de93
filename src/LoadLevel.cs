/*
 * Shows a random car picture and loads the scene named by the "loadlevel" PlayerPrefs key in the
 * background, holding activation back. The coroutine eases a displayed percentage toward load
 * progress and updates the text and fill image; Update activates the scene once that percentage
 * reaches 100.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadLevel : MonoBehaviour
{

    private AsyncOperation async;   
    public Image BGLoad;
    public Text ProgressProcent;
    float progressFloat = 0;
    float progressFloat_last = 0;
	public Image CarShow;
	public Sprite[] CarsImgs;

    bool one_start = true;

    void Start()
    {
		CarShow.sprite = CarsImgs [Random.Range (0, CarsImgs.Length)];
        StartCoroutine("_Start");
    }

    IEnumerator _Start()
    {
        async = Application.LoadLevelAsync(PlayerPrefs.GetString("loadlevel"));
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            // While activation is held, progress stops at 0.9, so adding 0.1 makes 100 reachable;
            // the shown value moves at most 30 points per second.
            progressFloat = Mathf.MoveTowards(progressFloat, (async.progress + 0.1f) * 100, Time.deltaTime * 30f);
            if (progressFloat < progressFloat_last) progressFloat = progressFloat_last; else progressFloat_last = progressFloat;

            ProgressProcent.text = "[" + Mathf.Round(progressFloat) + "%]";
            // Fill shrinks as progress grows, e.g. 50% gives 0.54 and 100% leaves 0.04.
            BGLoad.fillAmount = 1f - (progressFloat / 100f)+0.04f;
            yield return null;
        }
        yield return async;
    }

    public void StartScene()
    {
        async.allowSceneActivation = true;
    }

    void Update()
    {
        // one_start keeps activation from being requested more than once.
        if (progressFloat >= 100 && one_start)
        {
            one_start = false;
            StartScene();
        }
    }
}

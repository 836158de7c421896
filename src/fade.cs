/*
 * Plays a fade-out when the scene starts. On request it plays a fade and loads the named scene 0.5
 * seconds later. anim stays true for the life of the component, so only the first startFade call
 * in a scene takes effect.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class fade : MonoBehaviour
{
    public GameObject fadeObject;

    private bool anim = false;

    void Start() {
        fadeObject.GetComponent<Animator>().SetTrigger("fadeOut");
    }

    public void startFade(string sceneName) {

        if (!anim) {
            anim = true;
            fadeObject.GetComponent<Animator>().SetTrigger("fade");
            StartCoroutine(WaitAndLoadScene(0.5f, sceneName));
        }

    }

    private IEnumerator WaitAndLoadScene(float waitTime, string sceneName)
    {
        // WaitForSeconds counts scaled time, so with Time.timeScale at 0 the load never happens.
        yield return new WaitForSeconds(waitTime);
        SceneManager.LoadScene(sceneName);
    }
}

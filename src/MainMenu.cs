/*
 * Waits on the title panel for any key. The first press hides that panel and shows the intro
 * panel, then after timer seconds (10 by default) loads scene 1 through menuStart. clicked keeps
 * later presses from starting more coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public GameObject panel;
    public GameObject panel_intro;
    public Text loading;
    public float timer = 10;
    IEnumerator coroutine;
    private bool clicked = false;

    void Start()
    {

    }


    void Update()
    {
        if (Input.anyKey && !clicked)
        {
            clicked = true;
            panel.SetActive(false);
            panel_intro.SetActive(true);
            coroutine = WaitAndPrint(timer);
            StartCoroutine(coroutine);
        }
    }

    IEnumerator WaitAndPrint(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        print("WaitAndPrint " + Time.time);
        menuStart();
    }

    public void menuStart()
    {
        loading.text = "Loading...";
        SceneManager.LoadScene(1);
    }
}

/*
 * Runs the game-over sequence: it picks one of three ending texts from how many npcs remain, plays
 * a transition sound, then after two seconds switches to end music, sends the camera unclamped to
 * endPos and reveals the messages step by step. ReloadLevelACtivation closes the transition and
 * reloads build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class End : MonoBehaviour
{
    public string allFounded = "";
    public string noneFounded = "";
    public string someFounded = "";

    public UIHandler myUI;
    CameraFollow myCam;
    public Transform endPos;

    public AudioSource myAudio;
    public AudioClip transAudio;
    public AudioClip endmusic;

    private void Start()
    {
        myCam = Camera.main.GetComponent<CameraFollow>();
    }

    public void initializeGameOverScene()
    {
        StartCoroutine(initializeScene());        
    }

    private IEnumerator initializeScene()
    {
        // countNpcs starts at npcs.Length and drops by one per find, so 0 means all were found and
        // npcs.Length means none; with 3 npcs, a value of 1 selects someFounded.
        int friends = GameManager.instance.countNpcs;

        if (friends == 0)
        {
            myUI.ChangeEndingMessage(allFounded);
        }
        else if (friends == GameManager.instance.npcs.Length)
        {
            myUI.ChangeEndingMessage(noneFounded);
        }
        else
        {
            myUI.ChangeEndingMessage(someFounded);
        }

        myAudio.Stop();
        myAudio.PlayOneShot(transAudio);
        yield return new WaitForSeconds(2);

        myAudio.clip = endmusic;
        myAudio.Play();

        // Clamping is turned off so the camera can reach endPos outside its usual bounds.
        myCam.clamped = false;
        myCam.target = endPos;
        myUI.hideUI();
        yield return new WaitForSeconds(0.5f);
        myUI.ToggleTransition();
        yield return new WaitForSeconds(1);
        myUI.ShowMessage(1);
        yield return new WaitForSeconds(3);
        myUI.ShowMessage(2);
        yield return new WaitForSeconds(3);
        myUI.ShowMessage(3);
    }

    public void ReloadLevelACtivation()
    {
        StopAllCoroutines();
        StartCoroutine(ReloadLevel());
    }

    private IEnumerator ReloadLevel()
    {
        myUI.hideUI();
        myUI.ToggleTransition();
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(1);
        
    }
}

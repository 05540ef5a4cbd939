/*
 * Loads a scene by build index two seconds after the request, first setting the transition to
 * close so the circle shrinks during the wait; a new request cancels a pending one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenLoader : MonoBehaviour
{
    public ScreenTransition myTransition;

    public void ChangeScene(int scene)
    {
        StopAllCoroutines();
        StartCoroutine(DelaySceneLoader(scene));
    }

    private IEnumerator DelaySceneLoader(int index)
    {
        myTransition.isStarting = false;
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(index);
    }
}

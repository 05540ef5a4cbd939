/*
 * Shows the menu UI 1.3 seconds after the scene starts; EndMenu hides it again and asks the
 * ScreenLoader to load build index 1 after its transition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject myUI;
    public ScreenLoader sceneLoader;

    void Start()
    {
        StopAllCoroutines();
        StartCoroutine(DelayLoadScene());
    }

    private void ShowUI(bool value)
    {
        myUI.SetActive(value);
    }

    private IEnumerator DelayLoadScene()
    {
        yield return new WaitForSeconds(1.3f);
        ShowUI(true);
    }

    public void EndMenu()
    {
        ShowUI(false);
        sceneLoader.ChangeScene(1);
    }
}

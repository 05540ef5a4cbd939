/*
 * Sets up and times a round: at start it blocks player input, puts each obstacle on a distinct
 * random spawn point, and places each npc on a distinct obstacle. One second later it starts the
 * countdown and enables input. When time runs out it freezes input, toggles the screen transition
 * and hands over to End. The static instance lets Player, UIHandler, InteractAnimations and End
 * reach it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    [SerializeField]
    private Transform[] Pos;
    [SerializeField]
    private Transform[] obstacles;
    public Transform[] npcs;
    [SerializeField]
    private Player player;
    [SerializeField]
    private UIHandler uiHandler;
    [SerializeField]
    private End finale;

    public float timeRemaining = 30.0f;
    private bool timerRunning = false;
    public int countNpcs;
    public GameObject[] npcGrabbed;
    private bool[] obstacleToPos;
    private bool[] interactableToObstacle;

    private void Awake()
    {
        instance = this;
        // The Player is always looked up by tag, replacing any inspector value; UIHandler and End
        // must sit on this same object.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
        uiHandler = GetComponent<UIHandler>();
        finale = GetComponent<End>();
    }

    private void OnDestroy()
    {
        instance = null;
    }

    void Start()
    {
        obstacleToPos = new bool[Pos.Length];
        interactableToObstacle = new bool[obstacles.Length];
        // Remaining npc count; Player lowers it per find and End compares it with npcs.Length.
        countNpcs = npcs.Length;

        InitializeGame();
    }

    
    void Update()
    {
        if (timerRunning)
        {
            Timer();
        }
    }

    private void ListenPlayerInput()
    {
        player.SetPlayerControlsActive(true);
    }

    private void IgnorePlayerInput()
    {
        player.SetPlayerControlsActive(false);
    }

    private void InitializeGame()
    {
        IgnorePlayerInput();

        int randomIndex;
        for (int index = 0; index < obstacleToPos.Length; index++)
        {
            obstacleToPos[index] = false;
        }

        for (int index = 0; index < interactableToObstacle.Length; index++)
        {
            interactableToObstacle[index] = false;
        }

        randomIndex = 0;

        // Requires Pos.Length >= obstacles.Length, or the while loop finds no free slot.
        // randomIndex starts at 0, so the first obstacle always takes Pos[0], and later ones
        // redraw until they land on an unused point.
        for (int index = 0; index < obstacles.Length; index++)
        {
            while (obstacleToPos[randomIndex])
            {
                randomIndex = Random.Range(0, Pos.Length);
            }

            obstacleToPos[randomIndex] = true;
            obstacles[index].position = Pos[randomIndex].position;
            // Called after the move so the obstacle's jump starts from its new position.
            obstacles[index].GetComponent<Obstacles>().SetAnimPositions();
        }

        // Likewise requires obstacles.Length >= npcs.Length; the small y offset lifts each npc
        // just above its obstacle.
        for (int index = 0; index < npcs.Length; index++)
        {
            randomIndex = Random.Range(0, obstacles.Length);

            while (interactableToObstacle[randomIndex])
            {
                randomIndex = Random.Range(0, obstacles.Length);
            }

            interactableToObstacle[randomIndex] = true;
            npcs[index].position = obstacles[randomIndex].position + new Vector3(0, 0.05f, 0);
        }        

        StopAllCoroutines();
        StartCoroutine(timerDelay());

    }

    private void GameOver()
    {
        IgnorePlayerInput();
        uiHandler.ToggleTransition();

        finale.initializeGameOverScene();
    }

    private void Timer()
    {
        // The cast truncates, so the round ends once less than one whole second remains: at 0.7
        // the check sees 0 and calls GameOver.
        if ((int)timeRemaining > 0)
        {
            timeRemaining -= Time.deltaTime;
        }
        else
        {
            GameOver();
            timeRemaining = 0;
            // Clearing timerRunning stops Timer from being called again, so GameOver fires once.
            timerRunning = false;
        }
    }

    private IEnumerator timerDelay()
    {
        yield return new WaitForSeconds(1);
        timerRunning = true;
        ListenPlayerInput();        
    }

    public void SubtractFriends()
    {
        countNpcs--;
    }

    public void AppearFriends(int index)
    {
        npcGrabbed[index].SetActive(true);
    }
}

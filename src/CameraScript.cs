using UnityEngine;
using UnityEngine.SceneManagement;
//This class is used to manage the actions of the camera
public class CameraScript : MonoBehaviour
{
    GameObject[] players;
    Vector3 averagePos;
    Vector3 startPos;
    bool start=true;
    int lastPlayerLength;
    float lerp;
    float startSize;
    public string winner = "none";
    public bool gameOverBegin;
    bool gameOver;
    // Use this for initialization
    void Start()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        lastPlayerLength = players.Length;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetButtonDown("Reset"))
        {
            Application.Quit();
        }
        if (Input.GetButtonDown("Reload"))
        {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }
        players = GameObject.FindGameObjectsWithTag("Player");
        averagePos = Vector3.zero; //make sure the vector is 0
        for (int i = 0; i < players.Length; i++)//this for loop sets the camera to be the average position of all the players on screen
        {
            averagePos += players[i].transform.position;
        }
        // With no players this divides by zero; the result is then ignored because the else
        // branches below take over.
        averagePos /= players.Length; //divides by the amount in the for loop

        // Keeps the followed point inside x -7 to 7 and y -3 to 5 so the camera never leaves the
        // stage.
        averagePos = new Vector3(Mathf.Clamp(averagePos.x,-7,7), Mathf.Clamp(averagePos.y,-3,5), 1);

        if (gameOver && GameObject.Find(winner))
            averagePos = GameObject.Find(winner).transform.position;

        if (players.Length > 0 && players.Length == lastPlayerLength) //shows camera for all players
        {
            transform.position = new Vector3(averagePos.x,averagePos.y, -10);
        }
        else  // if the player count changed, resetCam
        {
            // The game-over request from RespawnScript is taken here only, forcing a fresh ease
            // from the current view.
            if (gameOverBegin)
            {
                start = true;
                gameOverBegin = false;
                gameOver = true;
            }
            // Captures the ease start once per transition; ResetCam re-arms start when lerp
            // reaches 1.
            if (start)
            {
                lerp = 0;
                startPos = transform.position;
                startSize = gameObject.GetComponent<Camera>().orthographicSize;
                start = false;

            }
        }
        lastPlayerLength = players.Length;
        ResetCam();
    }
    void ResetCam()
    {
        if (players.Length > 0 && !gameOver)
        {
            transform.position = Vector3.Slerp(startPos, new Vector3(averagePos.x, averagePos.y, -10), lerp);
        }
        else if (gameOver && GameObject.Find(winner))
        {
            gameObject.GetComponent<Camera>().orthographicSize = Mathf.Lerp(startSize, 5, lerp);
            transform.position = Vector3.Slerp(startPos, new Vector3(averagePos.x, averagePos.y, -10), lerp);
        }
        else
        {
            transform.position = Vector3.Slerp(startPos, new Vector3(0, 0, -10), lerp);
            gameObject.GetComponent<Camera>().orthographicSize = Mathf.Lerp(startSize, 15, lerp);
        }
        // lerp grows by one per second, so each ease lasts about one second.
        lerp += Time.deltaTime;

        if (lerp >= 1)
        {
            start = true;
        }
    }
}

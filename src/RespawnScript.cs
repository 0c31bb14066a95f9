using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
//This script controls the respawn system


/// <summary>
/// One per pointer triangle; credits this player's falls to the killer's score, shows this
/// player's score, and respawns the player 5 s after death.
/// </summary>
public class RespawnScript : MonoBehaviour
{
    GameObject[] players;
    GameObject player;
    int pastPlayers;
    string newName;
    string prefabName;
    public bool dead;
    bool spawn;
    Color playerColor;
    float timer;
    public string killer;
    public int score;
	// Use this for initialization
	void Start ()
    {
        players = GameObject.FindGameObjectsWithTag("Player");
        pastPlayers = GameObject.FindGameObjectsWithTag("Player").Length;
        switch (name) //set name and color for the respawned player
        {
            case "Blue Triangle":
                playerColor = Color.cyan;
                newName = "Blue";
                break;
            case "Red Triangle":
                // Color takes 0 to 1 components, so these values saturate.
                playerColor = new Color(255, 84, 0);
                newName = "Red";
                break;
            case "Green Triangle":
                playerColor = new Color(0, 255, 107);
                newName = "Green";
                break;
            case "Yellow Triangle":
                playerColor = Color.yellow;
                newName = "Yellow";
                break;
        }
        // Copies whether the scene's player had an AI, so the respawned one uses the same prefab.
        if(GameObject.Find(newName).GetComponent<AI>()) //set the prefab for the respawned player to be an AI or a Player
        {
            prefabName = "AI";
        }
        else
        {
            prefabName = "Player";
        }
        player =GameObject.Find(newName);
}
	
	// Update is called once per frame
	void Update ()
    {
        if (dead)
        {
            dead = false;
            spawn = true;
            timer = Time.time + 5;
            if (GameObject.Find(killer + " Triangle")) //increments the killer's score when dead
                GameObject.Find(killer + " Triangle").GetComponent<RespawnScript>().score++;

        }


        
        if(GameObject.Find(newName + " Text")) //used to assign playerText with respawn/death UI
        {
            GameObject.Find(newName + " Text").GetComponent<Text>().text = "Score: " + score;

            // The first to reach 3 wins; the "none" check keeps a later kill from overwriting the
            // winner.
            if (score >= 3 && Camera.main.GetComponent<CameraScript>().winner == "none")
            {
                Camera.main.GetComponent<CameraScript>().gameOverBegin = true;
                Camera.main.GetComponent<CameraScript>().winner = newName;
            }
        }



        if (Time.time >= timer && spawn) //used to respawn player
        {
            spawn = false;
            // Respawns at a random x between -20 and 20 at height 20; the prefab and material are
            // loaded by name from Resources.
            player = Instantiate(Resources.Load(prefabName), new Vector3(Random.Range(-20,20),20,0), transform.rotation) as GameObject; //scritp needed to respawn
            player.name = newName;
            player.GetComponent<Renderer>().material = Resources.Load(newName) as Material; //make it accuratly colored on respawn
        }



        pastPlayers = (GameObject.FindGameObjectsWithTag("Player")).Length;
    }
}

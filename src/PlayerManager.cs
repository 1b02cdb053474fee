/*
 * Tracks the player car during gameplay. It counts checkpoints and coins through trigger contacts
 * and drains a health slider on hurdle collisions. A run ends either in failure through
 * GameManagerGP's PanelDelay coroutine or in a slow-motion completion sequence. In GameMode 0 and
 * 1, Update polls OpponentManager every frame and finishes the race once PlayerPoints equals its
 * TargetPoints. The last checkpoint touched is kept in newPlayerTrans so that Revive can return
 * the car there.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerManager : MonoBehaviour
{

    public GameManagerGP GameManagerGPScript;

    public GameObject GameOverPanel;
    public GameObject GameOverPanelKeys;
    public GameObject Race;
    public GameObject Brake;

    public Slider HealthSlider;

    /// <summary>
    /// Copied from OpponentManager every frame in modes 0 and 1. While it is true, checkpoint hits
    /// are not counted.
    /// </summary>
    bool IsRace;
    /// <summary>
    /// Set once by CheckForCompletion, so the completion coroutine starts only once even though
    /// Update keeps matching on later frames.
    /// </summary>
    bool isGameFinish;

    public GameObject GameCompletePanel;
    public GameObject GameCompletePanelSecond;

    public int PlayerPoints;

    public int TargetPoints;
    public int opp1Points;
    public int opp2Points;
    public int opp3Points;
    public int PlayerPosition;

    public Transform playerTrans;
    public Transform newPlayerTrans;

    public GameObject[] Opponents;

    // Use this for initialization
    void Start()
    {

        playerTrans = GetComponent<Transform>();

        Opponents = GameObject.FindGameObjectsWithTag("Opponent2");

    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt("GameMode") == 0 || PlayerPrefs.GetInt("GameMode") == 1)
        {
            IsRace = FindObjectOfType<OpponentManager>().IsRace;


            TargetPoints = FindObjectOfType<OpponentManager>().TargetPoints;

            if (PlayerPoints == TargetPoints)
            {
                FindObjectOfType<CheckPointsManager>().Position = 1;
                CheckForCompletion();


            }

        }
        }


        void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CheckPoint")
        {
            // Stored even while IsRace blocks counting, so Revive returns to the latest checkpoint
            // touched.
            newPlayerTrans = other.transform;

            
            if (!IsRace)
            {
                PlayerPoints++;

                FindObjectOfType<CheckPointsManager>().NextTargetPoint(); // use this function to call next target point change from this script
            }
        }

        if (other.tag == "Coin")
        {
            GameManagerGPScript.MyCoins++;
            Destroy(other.gameObject);
        }

        if (other.gameObject.tag == "freemodecomplete")
        {
            StartCoroutine(GameCompleteCoroutineSecond());
        }

        else if (other.gameObject.tag == "gameover")
        {
            HealthSlider.value = 0f;
            GameManagerGPScript.StartCoroutine(GameManagerGPScript.PanelDelay());
        }
    }

    public void CheckForCompletion()
    {
        if (isGameFinish)
            return;
        isGameFinish = true;
        StartCoroutine(GameCompleteCoroutine());

    }

    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "Hurdels")
        {
            // Each hurdle hit costs 5. A slider at 20 therefore reaches 0 on the fourth hit and
            // starts PanelDelay.
            HealthSlider.value -= 5f;
            if (HealthSlider.value <= 0f)
                GameManagerGPScript.StartCoroutine(GameManagerGPScript.PanelDelay());
        }
    }

    public IEnumerator GameCompleteCoroutine()
    {
        Time.timeScale = 0.33f;
        // The physics step shrinks with the time scale: 0.02 × 0.33 = 0.0066 s. This keeps the
        // number of physics steps per game second unchanged during slow motion.
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        Race.SetActive(false);
        Brake.SetActive(false);
        AudioSource[] audioSourceObjects = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audio in audioSourceObjects)
        {
            audio.mute = true;
        }

        // WaitForSeconds counts scaled time, so at 0.33 this is about 3 real seconds before the
        // panel appears and time stops.
        yield return new WaitForSeconds(1.0f);

        GameCompletePanel.SetActive(true);


        Time.timeScale = 0f;
    }


    public IEnumerator GameCompleteCoroutineSecond()
    {
        Time.timeScale = 0.33f;
        Time.fixedDeltaTime = 0.02f * Time.timeScale;
        Race.SetActive(false);
        Brake.SetActive(false);
        AudioSource[] audioSourceObjects = FindObjectsOfType<AudioSource>();

        foreach (AudioSource audio in audioSourceObjects)
        {
            audio.mute = true;
        }

        yield return new WaitForSeconds(3.0f);

        GameCompletePanelSecond.SetActive(true);


        Time.timeScale = 0f;
    }

    public void Revive()
    {
        playerTrans.position = newPlayerTrans.position;
        playerTrans.rotation = newPlayerTrans.rotation;

        // The rigidbody stays kinematic for 1 second so it holds the restored pose, then
        // StartRevive hands it back to physics.
        GetComponent<Rigidbody>().isKinematic = true;

        Invoke("StartRevive", 1f);
    }

    void StartRevive()
    {
        GetComponent<Rigidbody>().isKinematic = false;
    }

}

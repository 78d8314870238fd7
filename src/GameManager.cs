/*
 * Keeps one persistent manager across scene loads: the first instance stores itself and its
 * CharacterManager in static fields and survives loads, while later copies destroy their own
 * GameObject; it also plays its audio and quits on Escape.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public static CharacterManager charMan;

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            charMan = GetComponent<CharacterManager>();
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    public void Start()
    {
        GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyDown("escape"))
        {
            Application.Quit();
        }
    }
}

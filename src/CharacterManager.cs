using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    /// <summary>
    /// Which character is chosen is kept on the object that GameManager holds as charMan.
    /// </summary>
    public enum Characters
    {
        CharacterOne,
        CharacterTwo,
        CharacterThree
    }

    public Characters selectedCharacter = Characters.CharacterOne;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}



}

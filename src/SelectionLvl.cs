/*
 * Buttons on the level-selection screen use this to load either the "menu" scene or a named level
 * through CustomLevelLoader.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionLvl : MonoBehaviour {

    public static SelectionLvl Instance;

    public GameObject MenuBtn;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // Only this component is removed from a duplicate, not its GameObject.
            DestroyObject(this);
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void LoadMenu()
    {
        CustomLevelLoader.LoadLevel("menu");
    }

    public void LoadLevel(string LvlName)
    {
        CustomLevelLoader.LoadLevel(LvlName);
    }
}

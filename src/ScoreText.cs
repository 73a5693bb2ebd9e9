/*
 * Copies MenuInterfaceMy's money into textScore only when TextScoreChange is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreText : MonoBehaviour
{
    public Text textScore;

    void Start ()
    {
		
	}

    void Update()
    {

    }

    public void TextScoreChange()
    {
        textScore.text = MenuInterfaceMy.Instance.money.ToString();
    }
}

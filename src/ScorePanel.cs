/*
 * Rebuilds the leaderboard each time the panel is enabled. It copies kills, deaths and nickname
 * from every machine in cars, sorts them best first, and creates one row per machine from the
 * player or bot prefab under contentObj. It also writes each machine's finishPos and scrolls to
 * the player's row. init has to run before view, because view reads positionPanel in the sorted
 * order.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class ScorePanel : MonoBehaviour
{
    public GameObject statPanelPrefabBot;
    public GameObject statPanelPrefabPlayer;
    public GameObject contentObj;
    public ScrollRect scrollLedearboard;
    GameObject clone;
    public int idPlayerPos;
    float pos;
    public List<Score> ScoresList = new List<Score>();
    public List<MachineParametrs> cars = new List<MachineParametrs>();
    List<GameObject> positionPanel = new List<GameObject>();
    private void OnEnable()
    {
        LeaderboardRefresh();
    }

    public void LeaderboardRefresh()
    {
        init();
        view();
    }

    private void init()
    {
        // Rows from the previous refresh are destroyed, so repeated enables don't stack
        // duplicates.
        if (positionPanel.Count > 0)
        {
            for (int i = 0; i < positionPanel.Count; i++)
            {
                Destroy(positionPanel[i]);
            }
            positionPanel.Clear();
        }

        ScoresList = new List<Score>();

        for (int i = 0; i < cars.Count; i++)
        {
            Score _score = new Score();
            _score.Deaths = cars[i].countDeaths;
            _score.Kills = cars[i].countWins;
            _score.car = cars[i];
            _score.Name = cars[i].nickName;
            ScoresList.Add(_score);
        }

        // With the Score itself as key, the default comparer uses CompareTo: more kills rank
        // first, and ties go to fewer deaths. LINQ ordering is stable, so full ties keep the order
        // of cars.
        ScoresList = ScoresList.OrderByDescending(s => s).ToList();

        for (int i = 0; i < ScoresList.Count; i++)
        {
            if (ScoresList[i].car.gameObject.tag == "Player")
            {
                clone = Instantiate(statPanelPrefabPlayer, contentObj.transform, false);
                // The player's 1-based place is kept for the scroll position.
                idPlayerPos = i+1;
                ScoresList[i].car.finishPos = i + 1;
            }
            else if (ScoresList[i].car.gameObject.tag == "Bot")
            {
                clone = Instantiate(statPanelPrefabBot, contentObj.transform, false);
                ScoresList[i].car.finishPos = i + 1;
            }
            positionPanel.Add(clone);
        }
        if (idPlayerPos == 1)
        {
            pos = 1;
        }
        else
        {
            // A verticalNormalizedPosition of 1 is the top. For example, with 4 machines and the
            // player 3rd, the value is 1 − 1/4 × 3 = 0.25.
            pos = 1 - 1f / ScoresList.Count * idPlayerPos;
        }
        // Invoke finds the method by its string name, so renaming ScrollToPlayer breaks this
        // without a compile error.
        Invoke("ScrollToPlayer", 0.01f);
    }

    private void ScrollToPlayer()
    {
        scrollLedearboard.verticalNormalizedPosition = pos;
    }
    private void view()
    {
        for (int i = 0; i < ScoresList.Count; i++)
        {
            Transform cloneTrans = positionPanel[i].transform;
            Score score = ScoresList[i];
            // Each row prefab must have Text components on children 4 to 7 for place, name, kills
            // and deaths.
            cloneTrans.GetChild(4).GetComponent<Text>().text = (i + 1).ToString();
            cloneTrans.GetChild(5).GetComponent<Text>().text = score.Name;
            cloneTrans.GetChild(6).GetComponent<Text>().text = score.Kills.ToString();
            cloneTrans.GetChild(7).GetComponent<Text>().text = score.Deaths.ToString();
        }
    }

    public class Score : System.IComparable<Score>
    {
        public string Name;
        public int Deaths;
        public int Kills;
        public MachineParametrs car;

        /// <summary>
        /// A positive result means this score ranks above the other one.
        /// </summary>
        public int CompareTo(Score _score)
        {
            if (Kills > _score.Kills)
            {
                return 1;
            }
            else if (Kills < _score.Kills)
            {
                return -1;
            }
            else if (Deaths < _score.Deaths)
            {
                return 1;
            }
            else if (Deaths > _score.Deaths)
            {
                return -1;
            }

            return 0;
        }
    }
}

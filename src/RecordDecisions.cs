/*
 * Counts rounds and correct decisions and shows the success rate on a text board. The last
 * instance to wake becomes the static Instance.
 */
using UnityEngine;

public class RecordDecisions : MonoBehaviour
{
    public static RecordDecisions Instance;

    [SerializeField]
    private TextBoard correctTextBoard;

    int round = 0;
    int correctDecision = 0;

    private void Awake()
    {
        Instance = this;
    }

    public void AddRound(bool correctDecision)
    {
        round++;
        if (correctDecision)
        {
            this.correctDecision++;
        }
        RefreshTable();
    }

    public void RefreshTable()
    {
        // Shows a percentage with two decimals; for example, 3 correct out of 4 rounds gives
        // 75.00%. Zero rounds shows 0.00% instead of dividing by zero.
        correctTextBoard.SetMiddleText((round > 0 ? correctDecision * 100.0f / round : 0f).ToString("F2")  + "%");
    }

    public int GetRound()
    {
        return round;
    }

    public int GetCorrectDecisions()
    {
        return correctDecision;
    }

    internal void SetRound(int round)
    {
        this.round = round;
        RefreshTable();
    }

    internal void SetCorrectDecisions(int correctDecision)
    {
        this.correctDecision = correctDecision;
        RefreshTable();
    }
}

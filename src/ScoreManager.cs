/*
 * Counts kicks and target hits during play; UpdateResult turns them into the final score and
 * accuracy labels.
 */
using UnityEngine;

public class ScoreManager: MonoBehaviour
{
    private int score;
    private float ballsKicked;
    private float targetsHit;

    public UILabel scoreLabel;
    public UILabel accuracyLabel;
    
    public void BallKicked()
    {
        ballsKicked++;
    }

    public void TargetHit()
    {
        targetsHit++;
        score += 100;
    }

    public void UpdateResult()
    {
        // Each miss costs 50: with 5 kicks and 3 hits, 300 minus 2 times 50 gives 200, and a
        // negative result is clamped to 0.
        score -= ((int)ballsKicked - (int)targetsHit) * 50;
        score = score < 0 ? 0 : score;
        scoreLabel.text = score.ToString();
        // With no kicks the accuracy is 0.
        accuracyLabel.text = (int)(ballsKicked > 0 ? targetsHit / ballsKicked * 100 : 0) + "%";
    }
}

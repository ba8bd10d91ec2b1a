/*
 * Writes a random whole number from minPoints up to but excluding maxPoints, followed by postFix,
 * into pointsLabel.
 */
using UnityEngine;

public class RandomPoints : MonoBehaviour
{
    public UILabel pointsLabel;
    public string postFix = ":0";
    public int minPoints = 1;
    public int maxPoints = 99;

    public void SetPoints()
    {
        pointsLabel.text = Random.Range(minPoints, maxPoints) + postFix;
    }
}

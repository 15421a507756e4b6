using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simple score controller - to show on UI item progress
/// </summary>
public class Score : MonoBehaviour
{

    public Text value;

    /// <summary>
    /// Shows progress such as "3/5".
    /// </summary>
    public void UpdateScore(int found, int total) {
        value.text = found + "/" + total;
    }
}

/*
 * Copies GameConfig's gold and pet counts into whichever texts are assigned, once in Awake and
 * again on every UpdateCoin post.
 */
using GameTool;
using UnityEngine;
using UnityEngine.UI;

/// <summary>Shows the gold and pet counts, refreshed whenever UpdateCoin is posted.</summary>
public class TextData : MonoBehaviour
{
    private static TextData instance;

    public Text goldText;
    public Text petFText;
    public Text petIText;

    /// <summary>
    /// Returns the instance from the last Awake, or any active one once that is destroyed.
    /// </summary>
    public static TextData GetInstance()
    {
        return instance == null ? FindObjectOfType<TextData>() : instance;
    }

    private void Awake()
    {
        instance = this;
        UpdateData();
        // The listener is never removed here; once this object is destroyed, the next post drops
        // it.
        this.RegisterListener(EventID.UpdateCoin, (sender, param) => UpdateData());
    }

    public void UpdateData()
    {
        if (goldText != null)
        {
            goldText.text = GameConfig.Gold.ToString();
        }
        if (petFText != null)
        {
            petFText.text = GameConfig.PetF.ToString();
        }
        if (petIText != null)
        {
            petIText.text = GameConfig.PetI.ToString();
        }
    }
}

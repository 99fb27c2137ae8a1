/*
 * Grants 8 rubies once per day by comparing today's short date string with the one stored in
 * PlayerPrefs. If it was already granted today, the dialog hides itself.
 */
using UnityEngine;

public class DailyBonusDialogController : MonoBehaviour 
{
    void Start()
    {
        string today = System.DateTime.Now.ToShortDateString();
        Debug.Log(today);
        if (PlayerPrefs.HasKey("lastDailyBonus"))
        {
            string lastDaily = PlayerPrefs.GetString("lastDailyBonus");
            if (lastDaily == today)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        PlayerPrefs.SetString("lastDailyBonus", today);
        PointController.GetInstance("rubies").Add(8);
        PlayerPrefs.Save();
    }
}

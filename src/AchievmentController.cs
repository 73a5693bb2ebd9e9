using UnityEngine;

/// <summary>
/// Achievement progress: one item per EAchievementId in the enum's order. Each item counts up to
/// the number that ends its id's name (drive_cars_4: 4) and keeps the count in saved prefs.
/// </summary>
public class AchievmentController : MonoBehaviour
{
    public static AchievmentController Instanse;
    public AchievmentItem[] item;

    void Awake()
    {
        if (Instanse == null)
        {
            Instanse = this;
        }
        EAchievementId[] ids = (EAchievementId[])System.Enum.GetValues(typeof(EAchievementId));
        item = new AchievmentItem[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            item[i] = new AchievmentItem(ids[i]);
        }
    }

    public class AchievmentItem
    {
        private string key;
        private int goal;

        public AchievmentItem(EAchievementId id)
        {
            key = id.ToString();
            goal = int.Parse(key.Substring(key.LastIndexOf('_') + 1));
        }

        public void SetValue(int value)
        {
            PlayerPrefsHelper.SetInt(key, System.Math.Min(goal, PlayerPrefsHelper.GetInt(key, 0) + value));
        }
    }
}

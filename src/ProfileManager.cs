using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Клас для профиля игрока
/// </summary>
public class ProfileManager : MonoBehaviour {

    /// <summary>
    /// Иконка
    /// </summary>
    public Image progressImage;
    public Text progressText;

    /// <summary>
    /// Свойства
    /// </summary>
    int currentLevel = 0;
    int currentExp = 0;
    int fullExp;

    /// <summary>
    /// Level must load before ChangeFullExp, because the bar size depends on the level.
    /// </summary>
    void Start()
    {
        SetLevel();
        SetExp();
        ChangeFullExp();
        ShowLevel();
    }

    /// <summary>
    /// Загрузка текущего уровня
    /// </summary>
    void SetLevel()
    {
        currentLevel = PrefsJSON.GetInt("player", "level");
    }

    /// <summary>
    /// Загрузка текущего опыта
    /// </summary>
    void SetExp()
    {
        currentExp = PrefsJSON.GetInt("player", "exp");
    }

    public void Refresh()
    {
        SetLevel();
        SetExp();
        ChangeFullExp();
        ShowLevel();
    }

    /// <summary>
    /// Изменения размера полного заполнения
    /// </summary>
    void ChangeFullExp()
    {
        if (currentLevel == 0) fullExp = 1500;
        else fullExp = 1500 * (currentLevel) - 1150 * (currentLevel - 1);
    }

    /// <summary>
    /// Отображение уровня
    /// </summary>
    public void ShowLevel()
    {
        if (progressImage != null)
            progressImage.fillAmount = PrefsJSON.GetInt("player", "exp") / (float)fullExp;
        if(progressText != null)
            progressText.text = "" + currentLevel;
    }

    /// <summary>
    /// Добавить опыт
    /// </summary>
    /// <param name="value"></param>
    public void AddExp(int value)
    {
        SetExp();

        currentExp += value;

        // At most one level is gained per call. Extra experience above a second threshold is kept
        // in exp.
        if (currentExp >= fullExp)
        {
            currentExp = currentExp - fullExp;
            // Stored before AddLevel, whose level-up award adds experience again on top of it.
            PrefsJSON.Set("player", "exp", ""+currentExp);
            AddLevel(1);
        }


        PrefsJSON.Set("player", "exp", ""+currentExp);

        ShowLevel();
    }

    /// <summary>
    /// Добавить уровень
    /// </summary>
    /// <param name="value"></param>
    public void AddLevel(int value)
    {
        SetLevel();
        // Levels stop rising at 99. Past that, experience keeps cycling with no level gain.
        if (currentLevel < 99)
        {
            // value / 100 is integer division, so for a value of 1 the bonus is 0.
            if (PrefsJSON.GetInt("clan", "skill0") == 1) value += Mathf.RoundToInt(value / 100 * value);
            currentLevel += value;
            ChangeFullExp();
            Toast.Show("" + Lang.mess["new_level"] + ": "+currentLevel);
            PrefsJSON.Set("player", "level", ""+currentLevel);
            // Achievement 0 is the level-up entry: it pays its award on every new level.
            Achievement.Unlock(0);
        }
    }

    public int GetLevel()
    {
        SetLevel();
        return currentLevel;
    }

    public int GetExp()
    {
        SetExp();
        return currentExp;
    }

}

using UnityEngine;

/// <summary>
/// The stage select screen. Sits on "UI Root/Camera/[StageSelect]" itself, which it hides when the
/// stage starts; the battle screen is Singleton.mngBattle's object. Its buttons call it through
/// ButtonClick EventDelegates, and the clicked button's name is the value chosen.
/// </summary>
public class StageManager : MonoBehaviour
{
    /// <summary>
    /// Stage buttons named "1".."35"; a stage above maxStage stays locked.
    /// </summary>
    public void SelectStage()
    {
        if (System.Convert.ToInt32(ButtonClick.current) > Singleton.Instance.maxStage)
            return;
        Singleton.Instance.currStage = System.Convert.ToInt32(ButtonClick.current);
    }

    /// <summary>
    /// Deck buttons named "1".."5"; a slot above savCountDeckSlot is not unlocked yet.
    /// </summary>
    public void SelectDeck()
    {
        if (System.Convert.ToInt32(ButtonClick.current) > Singleton.Instance.savCountDeckSlot)
            return;
        Singleton.Instance.numSelectDeck = System.Convert.ToInt32(ButtonClick.current);
    }

    /// <summary>
    /// Skill buttons named "-1" (no skill), "0", "1", "2" (StateCharacter's skill panel children);
    /// a skill never bought (count 0) is not taken.
    /// </summary>
    public void SelectSkill()
    {
        int skill = System.Convert.ToInt32(ButtonClick.current);
        if (skill != -1 && Singleton.Instance.cntSkill[skill] == 0)
            return;
        Singleton.Instance.numSelectSkill = skill;
    }

    /// <summary>
    /// The button "UI Root/Camera/[StageSelect]/[SetUI]/Start". Like PlayNextStage it costs one
    /// token; a stage and a deck must have been chosen (a challenge run leaves both at -1).
    /// </summary>
    public void StartStage()
    {
        if (TokenManager.cntToken <= 0 || Singleton.Instance.currStage < 1 || Singleton.Instance.numSelectDeck < 1)
            return;

        TokenManager.cntToken--;
        Singleton.Instance.lastStage = Singleton.Instance.currStage;
        O.FF(Singleton.Instance.mngBattle.objDeadUI);
        O.FF(Singleton.Instance.mngBattle.objWinUI);
        O.FF(Singleton.Instance.mngBattle.objEndChallenge);
        O.FF(Singleton.Instance.mngBattle.gameObject);
        O.N(Singleton.Instance.mngBattle.gameObject);
        O.FF(gameObject);
    }
}

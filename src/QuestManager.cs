/*
 * Tracks three groups of quests (normal, daily and unique) whose progress and claim state live in
 * PlayerPrefs keys built from a prefix plus the row's child index, and draws them into the child
 * rows of three transforms. On enable, CheckDay first handles a change of calendar day, resetting
 * daily keys and updating two streak counters, and then SetQuest fills each row's label and bar
 * from those keys. The three reward handlers find the clicked row by its sibling index, pay the
 * reward into Singleton.Instance, lower or raise the quest's counter, and then rerun CheckDay and
 * SetQuest to redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
	public Transform trnNormal;

	public Transform trnDay;

	public Transform trnUnique;

	public Transform trnResetWindow;

	/// <summary>
	/// Last day the screen was opened, read from the "Today" key; when that key is absent it stays
	/// default(DateTime), year 1, so a first run always takes the new-day path.
	/// </summary>
	private DateTime date = default(DateTime);

	/// <summary>
	/// CheckDay must run first so daily keys are reset before SetQuest reads them.
	/// </summary>
	public void OnEnable()
	{
		this.CheckDay();
		this.SetQuest();
	}

	private void CheckDay()
	{
		if (PlayerPrefs.HasKey("Today"))
		{
			this.date = Convert.ToDateTime(PlayerPrefs.GetString("Today"));
		}
		// Only the calendar date counts, not the time: 23:59 and 00:01 the next day are different
		// days.
		if (this.date.Day != DateTime.Now.Day || this.date.Month != DateTime.Now.Month || this.date.Year != DateTime.Now.Year)
		{
			Debug.Log(this.date.Day);
			Debug.Log(DateTime.Now.Day);
			// Consecutive-day streak: last opened on the 3rd and now the 4th raises Qunique5 and
			// Qunique6 by one, for example 2 to 3; now the 5th or later resets both to 1.
			if (this.date.Date.AddDays(1.0) == DateTime.Now.Date)
			{
				PlayerPrefs.SetInt("Qunique" + 5, PlayerPrefs.GetInt("Qunique" + 5) + 1);
				PlayerPrefs.SetInt("Qunique" + 6, PlayerPrefs.GetInt("Qunique" + 6) + 1);
			}
			else
			{
				PlayerPrefs.SetInt("Qunique" + 5, 1);
				PlayerPrefs.SetInt("Qunique" + 6, 1);
			}
			PlayerPrefs.SetString("Today", DateTime.Now.ToString());
			// Reparsed from the stored string so the field matches exactly what was saved.
			this.date = Convert.ToDateTime(PlayerPrefs.GetString("Today"));
			// Clears progress (Qday) and claimed flag (Qday2) for every daily row.
			for (int i = 0; i < this.trnDay.childCount; i++)
			{
				PlayerPrefs.SetInt("Qday" + i, 0);
				PlayerPrefs.SetInt("Qday2" + i, 0);
			}
			O.N(this.trnResetWindow);
			O.FF(this.trnDay);
			// Daily row 0 counts as complete on the first visit of each day.
			PlayerPrefs.SetInt("Qday" + 0, 1);
		}
		else
		{
			O.FF(this.trnResetWindow);
			O.N(this.trnDay);
		}
		Singleton.Instance.SetState();
	}

	/// <summary>
	/// For each row, child 0 gets "progress/ target", child 1 gets the fill ratio (7 of 10 gives
	/// 0.7), and child 2 is passed to O.FF and then to O.N once the target is met and, for daily
	/// rows, not yet claimed.
	/// </summary>
	private void SetQuest()
	{
		for (int i = 0; i < this.trnNormal.childCount; i++)
		{
			this.trnNormal.GetChild(i).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qnormal" + i) + "/ " + 10;
			this.trnNormal.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qnormal" + i) / 10f;
			O.FF(this.trnNormal.GetChild(i).GetChild(2));
			if (PlayerPrefs.GetInt("Qnormal" + i) >= 10)
			{
				O.N(this.trnNormal.GetChild(i).GetChild(2));
			}
		}
		for (int j = 0; j < this.trnDay.childCount; j++)
		{
			// Daily targets: rows 0, 2, 3 and 4 need 1, row 1 needs 3, row 5 needs 5.
			if (j != 0 && j != 2 && j != 3 && j != 4)
			{
				if (j == 1)
				{
					this.trnDay.GetChild(j).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qday" + j) + "/ " + 3;
					this.trnDay.GetChild(j).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qday" + j) / 3f;
					O.FF(this.trnDay.GetChild(j).GetChild(2));
					// A set Qday2 flag means the reward was taken, so child 2 stays with O.FF.
					if (PlayerPrefs.GetInt("Qday" + j) >= 3 && PlayerPrefs.GetInt("Qday2" + j) == 0)
					{
						O.N(this.trnDay.GetChild(j).GetChild(2));
					}
				}
				else if (j == 5)
				{
					// Row 5 progress is not stored between visits; it is recounted as the number
					// of rows before the last one whose Qday2 flag is set, and the last row is
					// then drawn with that count.
					PlayerPrefs.SetInt("Qday" + 5, 0);
					for (j = 0; j < this.trnDay.childCount - 1; j++)
					{
						if (PlayerPrefs.GetInt("Qday2" + j) != 0)
						{
							PlayerPrefs.SetInt("Qday" + 5, PlayerPrefs.GetInt("Qday" + 5) + 1);
						}
					}
					this.trnDay.GetChild(j).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qday" + j) + "/ " + 5;
					this.trnDay.GetChild(j).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qday" + j) / 5f;
					O.FF(this.trnDay.GetChild(j).GetChild(2));
					if (PlayerPrefs.GetInt("Qday" + j) >= 5 && PlayerPrefs.GetInt("Qday2" + j) == 0)
					{
						O.N(this.trnDay.GetChild(j).GetChild(2));
					}
				}
			}
			else
			{
				this.trnDay.GetChild(j).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qday" + j) + "/ " + 1;
				this.trnDay.GetChild(j).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qday" + j) / 1f;
				O.FF(this.trnDay.GetChild(j).GetChild(2));
				if (PlayerPrefs.GetInt("Qday" + j) >= 1 && PlayerPrefs.GetInt("Qday2" + j) == 0)
				{
					O.N(this.trnDay.GetChild(j).GetChild(2));
				}
			}
		}
		// Counts the true entries of savCards for unique row 7.
		int cntOwnedCards = 0;
		for (int i = 0; i < Singleton.Instance.savCards.Count; i++)
		{
			if (Singleton.Instance.savCards[i])
			{
				cntOwnedCards++;
			}
		}
		for (int i = 0; i < this.trnUnique.childCount; i++)
		{
			if (i == 0)
			{
				this.trnUnique.GetChild(i).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qunique" + i) + "/ " + 10;
				this.trnUnique.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qunique" + i) / 10f;
				O.FF(this.trnUnique.GetChild(i).GetChild(2));
				if (PlayerPrefs.GetInt("Qunique" + i) >= 10)
				{
					O.N(this.trnUnique.GetChild(i).GetChild(2));
				}
			}
			else if (i == 1 || i == 2 || i == 3)
			{
				this.trnUnique.GetChild(i).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qunique" + i) + "/ " + 1;
				this.trnUnique.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qunique" + i) / 1f;
				O.FF(this.trnUnique.GetChild(i).GetChild(2));
				if (PlayerPrefs.GetInt("Qunique" + i) >= 1)
				{
					O.N(this.trnUnique.GetChild(i).GetChild(2));
				}
			}
			else if (i == 4)
			{
				// Relic goal comes from Qunique2 plus the row index, 10 when unset, and grows with
				// each claim.
				this.trnUnique.GetChild(i).GetChild(0).GetComponent<UILabel>().text = Singleton.Instance.savRelics.Count + " / " + PlayerPrefs.GetInt("Qunique2" + i, 10);
				this.trnUnique.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().fillAmount = (float)Singleton.Instance.savRelics.Count / PlayerPrefs.GetInt("Qunique2" + i, 10);
				O.FF(this.trnUnique.GetChild(i).GetChild(2));
				if (Singleton.Instance.savRelics.Count >= PlayerPrefs.GetInt("Qunique2" + i, 10))
				{
					O.N(this.trnUnique.GetChild(i).GetChild(2));
				}
			}
			else if (i == 5)
			{
				this.trnUnique.GetChild(i).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qunique" + i) + "/ " + 3;
				this.trnUnique.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qunique" + i) / 3f;
				O.FF(this.trnUnique.GetChild(i).GetChild(2));
				if (PlayerPrefs.GetInt("Qunique" + i) >= 3)
				{
					O.N(this.trnUnique.GetChild(i).GetChild(2));
				}
			}
			else if (i == 6)
			{
				this.trnUnique.GetChild(i).GetChild(0).GetComponent<UILabel>().text = PlayerPrefs.GetInt("Qunique" + i) + "/ " + 7;
				this.trnUnique.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().fillAmount = PlayerPrefs.GetInt("Qunique" + i) / 7f;
				O.FF(this.trnUnique.GetChild(i).GetChild(2));
				if (PlayerPrefs.GetInt("Qunique" + i) >= 7)
				{
					O.N(this.trnUnique.GetChild(i).GetChild(2));
				}
			}
			else if (i == 7)
			{
				this.trnUnique.GetChild(i).GetChild(0).GetComponent<UILabel>().text = cntOwnedCards + " / " + PlayerPrefs.GetInt("Qunique2" + i, 10);
				this.trnUnique.GetChild(i).GetChild(1).GetComponent<UI2DSprite>().fillAmount = (float)cntOwnedCards / PlayerPrefs.GetInt("Qunique2" + i, 10);
				O.FF(this.trnUnique.GetChild(i).GetChild(2));
				if (cntOwnedCards >= PlayerPrefs.GetInt("Qunique2" + i, 10))
				{
					O.N(this.trnUnique.GetChild(i).GetChild(2));
				}
			}
		}
	}

	/// <summary>
	/// Normal-quest claim; the button must be a direct child of its quest row, since the row is
	/// found by the parent's sibling index.
	/// </summary>
	public void OnRewardWindow()
	{
		int siblingIndex = ButtonClick.currentObj.transform.parent.GetSiblingIndex();
		// Subtracting the target rather than zeroing keeps surplus progress: 13 becomes 3.
		PlayerPrefs.SetInt("Qnormal" + siblingIndex, PlayerPrefs.GetInt("Qnormal" + siblingIndex) - 10);
		// Rewards are added in place to the savItem list, then written by SaveState.
		List<int> items = Singleton.Instance.savItem;
		if (siblingIndex == 0)
		{
			items[1] = items[1] + 2;
		}
		else if (siblingIndex == 1)
		{
			items[2] = items[2] + 3;
		}
		else if (siblingIndex == 2)
		{
			items[3] = items[3] + 4;
		}
		else if (siblingIndex == 3)
		{
			items[4] = items[4] + 2;
		}
		else if (siblingIndex == 4)
		{
			items[5] = items[5] + 3;
		}
		else if (siblingIndex == 5)
		{
			items[6] = items[6] + 4;
		}
		else if (siblingIndex == 6)
		{
			items[0] = items[0] + 3;
		}
		Singleton.Instance.SaveState();
		this.CheckDay();
		this.SetQuest();
	}

	public void OnRewardDayWindow()
	{
		int siblingIndex = ButtonClick.currentObj.transform.parent.GetSiblingIndex();
		// Marks the daily row claimed so SetQuest stops offering it until the next day's reset.
		PlayerPrefs.SetInt("Qday2" + siblingIndex, 1);
		if (siblingIndex == 0)
		{
			Singleton.Instance.cntTear += 100;
		}
		else if (siblingIndex == 1)
		{
			List<int> items = Singleton.Instance.savItem;
			// Integer Random.Range excludes its maximum, so this picks slot 1, 2 or 3; the next
			// branch picks 4, 5 or 6.
			int index = UnityEngine.Random.Range(1, 4);
			items[index] = items[index] + 1;
		}
		else if (siblingIndex == 2)
		{
			List<int> items = Singleton.Instance.savItem;
			int index = UnityEngine.Random.Range(4, 7);
			items[index] = items[index] + 1;
		}
		else if (siblingIndex == 3)
		{
			List<int> items = Singleton.Instance.savItem;
			items[0] = items[0] + 1;
		}
		else if (siblingIndex == 4)
		{
			Singleton.Instance.cntTear += 50;
		}
		else if (siblingIndex == 5)
		{
			Singleton.Instance.cntJem += 10;
		}
		Singleton.Instance.SaveState();
		this.CheckDay();
		this.SetQuest();
	}

	/// <summary>
	/// Unique-quest claim; stored counters drop by their target, while rows 4 and 7, whose progress
	/// is counted live, instead raise their goal.
	/// </summary>
	public void OnRewardUniqueWindow()
	{
		int siblingIndex = ButtonClick.currentObj.transform.parent.GetSiblingIndex();
		if (siblingIndex == 0)
		{
			PlayerPrefs.SetInt("Qunique" + siblingIndex, PlayerPrefs.GetInt("Qunique" + siblingIndex) - 10);
			Singleton.Instance.cntJem += 5;
		}
		else if (siblingIndex == 1)
		{
			PlayerPrefs.SetInt("Qunique" + siblingIndex, PlayerPrefs.GetInt("Qunique" + siblingIndex) - 1);
			Singleton.Instance.cntJem += 10;
		}
		else if (siblingIndex == 2)
		{
			PlayerPrefs.SetInt("Qunique" + siblingIndex, PlayerPrefs.GetInt("Qunique" + siblingIndex) - 1);
			Singleton.Instance.cntJem += 10;
		}
		else if (siblingIndex == 3)
		{
			PlayerPrefs.SetInt("Qunique" + siblingIndex, PlayerPrefs.GetInt("Qunique" + siblingIndex) - 1);
			Singleton.Instance.cntJem += 30;
		}
		else if (siblingIndex == 4)
		{
			// Goal goes up by 10 each claim: 10 to 20 to 30.
			PlayerPrefs.SetInt("Qunique2" + siblingIndex, PlayerPrefs.GetInt("Qunique2" + siblingIndex, 10) + 10);
			Singleton.Instance.cntJem += 50;
		}
		else if (siblingIndex == 5)
		{
			PlayerPrefs.SetInt("Qunique" + siblingIndex, PlayerPrefs.GetInt("Qunique" + siblingIndex) - 3);
			Singleton.Instance.cntJem += 5;
		}
		else if (siblingIndex == 6)
		{
			PlayerPrefs.SetInt("Qunique" + siblingIndex, PlayerPrefs.GetInt("Qunique" + siblingIndex) - 7);
			Singleton.Instance.cntJem += 5;
		}
		else if (siblingIndex == 7)
		{
			PlayerPrefs.SetInt("Qunique2" + siblingIndex, PlayerPrefs.GetInt("Qunique2" + siblingIndex, 10) + 10);
			Singleton.Instance.cntJem += 50;
		}
		// Redraws so the claimed row's counters take effect immediately.
		this.CheckDay();
		this.SetQuest();
	}
}

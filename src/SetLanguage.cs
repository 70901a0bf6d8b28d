/*
 * Picks the UI language, saves it, and fills the scene's labels and tutorial pages to match. On
 * Start, LoadLanguage reads the saved choice from the PlayerPrefs key "Language" (or, on a first
 * run, from the system language) and sets Singleton.Instance.currLanguage and the static column
 * names. SetTitleImage and SetText then read currLanguage, so they must run after it. SetKr and
 * SetEn switch languages later: they rewrite the same state, save it and call SetText again. The
 * static column-name strings are shared by every instance and are the keys SetBuffList uses to
 * read fields from Singleton.Instance.dbBuff.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetLanguage : MonoBehaviour
{
	/// <summary>
	/// Parent of the tutorial pages: child 0 is shown for English, child 1 for Korean and child 2
	/// for Japanese. SetBuffList also reaches into child 7 of the page it picks.
	/// </summary>
	public Transform trnTutorial;
	/// <summary>
	/// Labels are addressed by fixed position. SetText writes indices up to 151, so the list needs
	/// at least 152 entries, and the inspector order decides which label gets which string.
	/// </summary>
	public List<UILabel> texts;
	
	/// <summary>
	/// These are the column keys for the current language: English uses the "_en"-suffixed names
	/// and Korean the bare names. They stay null until LoadLanguage, SetKr or SetEn assigns them.
	/// </summary>
	public static string nameLanguage;
	public static string infoLanguage;
	public static string scriptLanguage;
	public static string textLanguage;
	public static string memoryLanguage;
	
	public UI2DSprite imgTitle;
	/// <summary>
	/// Indexed by the integer value of currLanguage, so it needs an element at every enum value
	/// that can be active. Otherwise SetTitleImage throws IndexOutOfRangeException.
	/// </summary>
	public Sprite[] arrTitleImage;
	
	/// <summary>
	/// Index 0 is the English button and index 1 the Korean one. The current language's button gets
	/// alpha 1 and the other gets 0.431372549, which is 110/255.
	/// </summary>
	public UI2DSprite[] btnLanguage;
	
	void Start ()
	{
		// LoadLanguage must come first, because the two calls after it read the currLanguage it
		// sets.
		LoadLanguage();
		SetTitleImage();
		SetText();
		
		string strLog = string.Empty;
		// Logs the labels from index 130 to the end, one per line. If the list holds 130 or fewer
		// labels, the loop is skipped and an empty string is logged.
		for(int i = 130; i < texts.Count; i++)
		{
			strLog += (i + " : " + texts[i].text + "\n\r");
		}
		Debug.Log(strLog);
	}
	
	void LoadLanguage()
	{
		// 세이브된 언어 있으면 로드
		if(PlayerPrefs.HasKey("Language"))
		{
			// The stored integer is cast straight to the enum, so the 0 and 1 written below are
			// read back as whichever members have those values.
			Singleton.Instance.currLanguage = (Singleton.Language)PlayerPrefs.GetInt("Language");
		}
		// 새로 하는 사람이면 시스템 언어 읽어옴
		else
		{
			// Only a Korean system language selects Korean; every other system language falls
			// through to English.
			if(Application.systemLanguage == SystemLanguage.Korean)
			{
				Singleton.Instance.currLanguage = Singleton.Language.Korean;
				PlayerPrefs.SetInt("Language", 1);
			}
			else
			{
				// 비상시 중국어 기본 카드덱 이름 적용
				Singleton.Instance.savDeckName[0] = "基础卡组";
				Singleton.Instance.savDeckName[1] = "新卡组";
				Singleton.Instance.savDeckName[2] = "新卡组";
				Singleton.Instance.savDeckName[3] = "新卡组";
				Singleton.Instance.savDeckName[4] = "新卡组";
				
				Singleton.Instance.currLanguage = Singleton.Language.English;
				PlayerPrefs.SetInt("Language", 0);
			}
		}
		
		// Sets the column keys and dims the button of the language not chosen. A currLanguage
		// value with no case here leaves the keys and button colours as they were.
		switch(Singleton.Instance.currLanguage)
		{
		case Singleton.Language.English:
			nameLanguage = "name_en";
			infoLanguage = "info_en";
			scriptLanguage = "script_en";
			textLanguage = "text_en";
			memoryLanguage = "memory_en";
			
			btnLanguage[1].color = new Color(1, 1, 1, 0.431372549f);
			btnLanguage[0].color = new Color(1, 1, 1, 1);
			break;
		case Singleton.Language.Korean:
			nameLanguage = "name";
			infoLanguage = "info";
			scriptLanguage = "script";
			textLanguage = "text";
			memoryLanguage = "memory";
			
			btnLanguage[0].color = new Color(1, 1, 1, 0.431372549f);
			btnLanguage[1].color = new Color(1, 1, 1, 1);
			break;
		}
		
	}
	
	void SetTitleImage()
	{
		// For example, a language whose enum value is 1 shows arrTitleImage[1].
		imgTitle.sprite2D = arrTitleImage[(int)Singleton.Instance.currLanguage];
	}
	
	/// <summary>
	/// Each case passes the tutorial child for its language to O.N and the other two children to
	/// O.FF, then writes the label list. The Japanese case only does the child calls and leaves
	/// every label with its current text.
	/// </summary>
	public void SetText()
	{
		switch(Singleton.Instance.currLanguage)
		{
		case Singleton.Language.English:
			O.N(trnTutorial.GetChild(0));
			O.FF(trnTutorial.GetChild(1));
			O.FF(trnTutorial.GetChild(2));
			
			// Each assignment targets a label by position, so reordering texts in the inspector
			// changes which label shows which string.
			texts[0].text 	= "无名";
			texts[1].text 	= "找寻记忆";
			texts[2].text 	= "七宗罪";
			texts[3].text 	= "确认";
			texts[4].text 	= "取消";
			texts[5].text 	= "卡组";
			texts[6].text 	= "制作";
			texts[7].text 	= "制作卡牌";
			texts[8].text 	= "确认";
			texts[9].text 	= "取消";
			texts[10].text 	= "确认";
			texts[11].text 	= "取消";
			texts[12].text 	= "天使";
			texts[13].text 	= "生命 + 50";
			texts[14].text 	= "在商店中购买道具.";
			texts[15].text 	= "确认";
			texts[16].text 	= "商店";
			texts[17].text 	= "可获得的物品";
			texts[18].text 	= "挑战模式";
			texts[19].text 	= "战斗开始";
			texts[20].text 	= "战斗结束";
			texts[21].text 	= "你的回合";
			texts[22].text 	= "敌人回合";
			texts[23].text 	= "回合结束";
			texts[24].text 	= "放弃挑战?";
			texts[25].text 	= "如果你中途退出将无法获得奖励";
			texts[26].text 	= "放弃";
			texts[27].text 	= "取消";
			texts[28].text 	= "净化失败";
			texts[29].text 	= "获得的奖励";
			texts[30].text 	= "净化失败时,获得的奖励将消失.";
			texts[31].text 	= "净化失败";
			texts[32].text 	= "净化成功";
			texts[33].text 	= "获得奖励";
			texts[34].text 	= "获得 节制 天使";
			texts[35].text 	= "生命值增加50.\r\n断罪之树成长了.";
			texts[36].text 	= "挑战模式开启.";
			texts[37].text 	= "确认";
			texts[38].text 	= "获得初始奖励";
			texts[39].text 	= "在设置中了解教程";
			texts[40].text 	= "确认";
			texts[41].text 	= "获得 节制 天使";
			texts[42].text 	= "生命值增加50.";
			texts[43].text 	= "背景音乐";
			texts[44].text 	= "音效";
			texts[45].text 	= "无名 文本";
			texts[46].text 	= "罪恶 文本";
			texts[47].text 	= "教程";
			texts[48].text 	= "退出";
			texts[49].text 	= "设置";
			texts[50].text = "隐私政策";
			texts[51].text = "晶石";
			texts[52].text = "泪滴";
			texts[53].text = "药剂";
			texts[54].text = "遗物";
			texts[55].text = "Gems 5";
			texts[56].text = "100晶石";
			texts[57].text = "Gems 250";
			texts[58].text = "Gems 700";
			texts[59].text = "Gems 1,800";
			texts[60].text = "Gems 4,000";
			texts[61].text = "Gems 10,000";
			texts[62].text = "Gems 22,000";
			texts[63].text = "忏悔泪滴 2,000";
			texts[64].text = "忏悔泪滴 4,000";
			texts[65].text = "忏悔泪滴 12,000";
			texts[66].text = "忏悔泪滴 20,000";
			texts[67].text = "Healing Light 5";
			texts[68].text = "Healing Essence 1";
			texts[69].text = "Healing Light 5";
			texts[70].text = "Healing Essence 1";
			texts[71].text = "Healing Light 5";
			texts[72].text = "Little Healing Light 3";
			texts[73].text = "你可以从3种\r\n 遗物中选择一个.";
			texts[74].text = "确认购买?";
			texts[75].text = "取消";
			texts[76].text = "遗物购买";
			texts[77].text = "确认";
			texts[78].text = "Healing Essence 1";
			texts[79].text = "看广告";
			texts[80].text = "1.被剥夺的日子";
			texts[81].text = "2.甜蜜的嫉妒";
			texts[82].text = "3.无因之愤怒";
			texts[83].text = "4.无尽绝望";
			texts[84].text = "5.成功边缘";
			texts[85].text = "6.暴君";
			texts[86].text = "7.自取灭亡";

			texts[87].text = "普通";
			texts[88].text = "每日";
			texts[89].text = "特殊";
			
			texts[90].text = "重置每日任务";
			texts[91].text = "Completed 1st chapter 10 times";
			texts[92].text = "Completed 2nd chapter 10 times";
			texts[93].text = "Completed 3rd chapter 10 times";
			texts[94].text = "Completed 4th chapter 10 times";
			texts[95].text = "Completed 5th chapter 10 times";
			texts[96].text = "Completed 6th chapter 10 times";
			texts[97].text = "Completed 7th chapter 10 times";
			texts[98].text = "Visit once a day";
			texts[99].text = "Completed general stage 3 times";
			texts[100].text = "Completed boss stage once";
			texts[101].text = "Make card once";
			texts[102].text = "Watch video once";
			texts[103].text = "Completed all of daily quests";
			texts[104].text = "Watch video 10 times";
			texts[105].text = "Completed a chapter first time";
			texts[106].text = "获得 新 回忆";
			texts[107].text = "获得 新 天使";
			texts[108].text = "Collect 10 relics";
			texts[109].text = "Visit for 3 consecutive days";
			texts[110].text = "Visit for 7 consecutive days";
			texts[111].text = "Collect 10 cards";
			
			texts[112].text = "看视频免费获得";
			texts[113].text = "$ 1.99";
			texts[114].text = "$ 4.99";
			texts[115].text = "$ 9.99";
			texts[116].text = "$ 19.99";
			texts[117].text = "$ 39.99";
			texts[118].text = "$ 79.99";
			
			texts[119].text = "退出游戏?";
			texts[120].text = "是";
			texts[121].text = "否";
			texts[122].text = "砰!!";
			texts[123].text = "进入断罪之森";
			texts[124].text =  "Thank you for enjoying the game.";
			texts[125].text = "关闭";

			texts[126].text = "选择";
			texts[127].text = "选择";
			texts[128].text = "选择";
			texts[129].text = "选择 卡片";
			texts[130].text = "改变 模式";
			texts[131].text = "获得 卡片";

			texts[132].text = "选择 卡片.";

			texts[133].text = "挑战结果";
			// Indices 134 and 135 are skipped here, and 140 below, so those labels keep whatever
			// text they already had.
			texts[136].text = "钥匙已满.";
			texts[137].text = "";
			texts[138].text = "关闭";
			texts[139].text = "钥匙不足.";

			texts[141].text = "";
			texts[142].text = "确认";
			texts[143].text = "取消";

			texts[144].text = " 需要 50 以";
			texts[145].text = "解锁卡包.";

			texts[146].text = "确认";
			texts[147].text = "取消";
			texts[148].text = "[熄灭]";
			texts[149].text ="使用后被摧毁并除外.";
			
			texts[150].text = "[不可用]";
			texts[151].text =  "这张卡不可用.";
			break;
		// This case writes the same index set as the English case, so both branches must be kept
		// in step when a label is added or moved.
		case Singleton.Language.Korean:
			O.N(trnTutorial.GetChild(1));
			O.FF(trnTutorial.GetChild(0));
			O.FF(trnTutorial.GetChild(2));
			
			texts[0].text = "네오";
			texts[1].text = "찾은 기억";
			texts[2].text = "7가지 속죄";
			texts[3].text = "확인";
			texts[4].text = "취소";
			texts[5].text = "카드";
			texts[6].text = "제작";
			texts[7].text = "카드제작";
			texts[8].text = "확인";
			texts[9].text = "취소";
			texts[10].text = "확인";
			texts[11].text = "취소";
			texts[12].text = "천사";
			texts[13].text = "生命 + 50";
			texts[14].text = "보유하신 재화가 부족합니다.";
			texts[15].text = "확인";
			texts[16].text = "상점";
			texts[17].text = "획득 가능 아이템";
			texts[18].text = "도전 모드";
			texts[19].text = "전투 시작";
			texts[20].text = "전투 종료";
			texts[21].text = "네오 턴";
			texts[22].text = "죄악 턴";
			texts[23].text = "턴 종료";
			texts[24].text = "전투를 포기하시겠습니까?";
			texts[25].text = "전투 포기 시 진행 중 획득한\r\n보상은 얻을 수 없습니다.";
			texts[26].text = "포기";
			texts[27].text = "취소";
			texts[28].text = "정화 실패";
			texts[29].text = "획득한 재화";
			texts[30].text = "정화 실패 시 획득한 재화는 사라집니다.";
			texts[31].text = "정화 실패";
			texts[32].text = "정화 성공";
			texts[33].text = "획득한 보상";
			texts[34].text = "절제의 천사 획득";
			texts[35].text = "네오의 체력이 50 증가합니다.\r\n속죄의 나무가 자랐습니다.";
			texts[36].text = "도전 모드 개방";
			texts[37].text = "확인";
			texts[38].text = "시작 선물 획득";
			texts[39].text = "튜토리얼은 설정창에서 다시 볼 수 있습니다.";
			texts[40].text = "확인";
			texts[41].text = "절제의 천사 획득";
			texts[42].text = "네오의 체력이 50 증가합니다.";
			texts[43].text = "배경음";
			texts[44].text = "효과음";
			texts[45].text = "네오 대사";
			texts[46].text = "죄악 대사";
			texts[47].text = "튜토리얼";
			texts[48].text = "게임 종료";
			texts[49].text = "설정";
			texts[50].text = "언어";
			texts[51].text = "보석";
			texts[52].text = "눈물";
			texts[53].text = "재료";
			texts[54].text = "유물";
			texts[55].text = "보석 5";
			texts[56].text = "보석 100";
			texts[57].text = "보석 250";
			texts[58].text = "보석 700";
			texts[59].text = "보석 1,800";
			texts[60].text = "보석 4,000";
			texts[61].text = "보석 10,000";
			texts[62].text = "보석 22,000";
			texts[63].text = "속죄의 눈물 2,000";
			texts[64].text = "속죄의 눈물 4,000";
			texts[65].text = "속죄의 눈물 12,000";
			texts[66].text = "속죄의 눈물 20,000";
			texts[67].text = "치유의 빛 5";
			texts[68].text = "치유의 정수 1";
			texts[69].text = "치유의 빛 5";
			texts[70].text = "치유의 정수 1";
			texts[71].text = "치유의 빛 5";
			texts[72].text = "작은 치유의 빛 3";
			texts[73].text = "상자에서 나오는 3가지 유물 중\r\n한개를 선택할 수 있습니다.";
			texts[74].text = "구매하시겠습니까 ?";
			texts[75].text = "취소";
			texts[76].text = "유물 획득";
			texts[77].text = "확인";
			texts[78].text = "치유의 정수 1";
			texts[79].text = "광고 시청";
			texts[80].text = "1.결핍의 시절";
			texts[81].text = "2.달콤한 질투";
			texts[82].text = "3.알수없는 분노";
			texts[83].text = "4.끝없는 절망";
			texts[84].text = "5.성공의 끝자락";
			texts[85].text = "6.상처로 지배하는 자";
			texts[86].text = "7.스스로 선택한 재앙";

			texts[87].text = "일반";
			texts[88].text = "일일";
			texts[89].text = "특수";
			texts[90].text = "일일 업적이 초기화 되었습니다.";
			texts[91].text = "「결핍의 시절」10회 클리어";
			texts[92].text = "「달콤한 질투」10회 클리어";
			texts[93].text = "「알 수 없는 분노」10회 클리어";
			texts[94].text = "「끝없는 절망」10회 클리어";
			texts[95].text = "「성공의 끝자락」10회 클리어";
			texts[96].text = "「상처로 지배하는 자」10회 클리어";
			texts[97].text = "「스스로 선택한 재앙」10회 클리어";
			texts[98].text = "하루에 한번 접속하기";
			texts[99].text = "일반 스테이지 3회 클리어";
			texts[100].text = "보스 스테이지 1회 클리어";
			texts[101].text = "카드 1회 제작";
			texts[102].text = "동영상 1회 시청";
			texts[103].text = "일일 업적 전체 보상 획득";
			texts[104].text = "동영상 10회 시청";
			texts[105].text = "챕터 첫 클리어";
			texts[106].text = "새로운 기억 획득";
			texts[107].text = "새로운 천사 획득";
			texts[108].text = "유물 10종 수집";
			texts[109].text = "3일 연속 접속";
			texts[110].text = "일주일 연속 접속";
			texts[111].text = "카드 10종 수집";

			texts[112].text = "\\ 1,200";
			texts[113].text = "\\ 2,500";
			texts[114].text = "\\ 5,900";
			texts[115].text = "\\ 12,000";
			texts[116].text = "\\ 25,000";
			texts[117].text = "\\ 49,000";
			texts[118].text = "\\ 99,000";

			texts[119].text = "속죄의 숲에서 떠나시겠습니까?";
			texts[120].text = "종료";
			texts[121].text = "취소";
			texts[122].text = "쾅 -";
			texts[123].text = "속죄의 숲 입장하기";
			texts[124].text = "게임을 즐겨주셔서 감사합니다.";
			texts[125].text = "입장";
			texts[126].text = "선택";
			texts[127].text = "선택";
			texts[128].text = "선택";
			texts[129].text = "카드 선택";
			texts[130].text = "도전 모드";
			texts[131].text = "보스 클리어 보상";
			texts[132].text = "원하는 카드를 선택하세요.";
			texts[133].text = "도전 결과";
			texts[136].text = "최대 보유중 입니다.";
			texts[137].text = "회복할 수 없습니다.";
			texts[138].text = "확인";
			texts[139].text = "을 소모하여 속죄의 열쇠를";
			texts[141].text = "모두 회복하겠습니까?";
			texts[142].text = "확인";
			texts[143].text = "취소";
			texts[144].text = "50 을 소모하여";
			texts[145].text = "슬롯잠금을 해제합니다.";
			texts[146].text = "확인";
			texts[147].text = "취소";

			texts[148].text = "[소멸]";
			texts[149].text = "사용 시 효과가 소멸되어 이번 전투에서 제외됩니다.";
			
			texts[150].text = "[사용 불가]";
			texts[151].text = "사용할 수 없는 카드입니다. ";
			break;
		// No label text is set for this language, only the tutorial child selection.
		case Singleton.Language.Japanese:
			O.N(trnTutorial.GetChild(2));
			O.FF(trnTutorial.GetChild(0));
			O.FF(trnTutorial.GetChild(1));
			break;
		}
	}
	
	/// <summary>
	/// Does the Korean branch of LoadLanguage again and stores 1 under "Language", so the next
	/// launch restores Korean. It then refreshes the labels through SetText. The title sprite is
	/// set only in Start, so it does not change here.
	/// </summary>
	public void SetKr()
	{
		nameLanguage = "name";
		infoLanguage = "info";
		scriptLanguage = "script";
		textLanguage = "text";
		memoryLanguage = "memory";
		Singleton.Instance.currLanguage = Singleton.Language.Korean;
		
		PlayerPrefs.SetInt("Language", 1);
		
		btnLanguage[0].color = new Color(1, 1, 1, 0.431372549f);
		btnLanguage[1].color = new Color(1, 1, 1, 1);
		
		SetText();
	}
	
	/// <summary>
	/// The English counterpart of SetKr: it stores 0 under "Language", gives the English button
	/// full alpha, and likewise leaves the title sprite alone.
	/// </summary>
	public void SetEn()
	{
		nameLanguage = "name_en";
		infoLanguage = "info_en";
		scriptLanguage = "script_en";
		textLanguage = "text_en";
		memoryLanguage = "memory_en";
		Singleton.Instance.currLanguage = Singleton.Language.English;
		
		PlayerPrefs.SetInt("Language", 0);
		
		btnLanguage[0].color = new Color(1, 1, 1, 1);
		btnLanguage[1].color = new Color(1, 1, 1, 0.431372549f);
		
		SetText();
	}
	
	/// <summary>
	/// Does the same tutorial child selection as the start of SetText without touching any label. A
	/// language with no case leaves all three children as they are.
	/// </summary>
	public void SetTutorial()
	{
		switch(Singleton.Instance.currLanguage)
		{
		case Singleton.Language.English:
			O.N(trnTutorial.GetChild(0));
			O.FF(trnTutorial.GetChild(1));
			O.FF(trnTutorial.GetChild(2));
			break;
		case Singleton.Language.Korean:
			O.N(trnTutorial.GetChild(1));
			O.FF(trnTutorial.GetChild(0));
			O.FF(trnTutorial.GetChild(2));
			break;
		case Singleton.Language.Japanese:
			O.N(trnTutorial.GetChild(2));
			O.FF(trnTutorial.GetChild(0));
			O.FF(trnTutorial.GetChild(1));
			break;
		}
	}
	
	/// <summary>
	/// Fills the effect list on the current language's tutorial page with the name and info column
	/// of each Singleton.Instance.dbBuff row. It relies on nameLanguage and infoLanguage already
	/// matching currLanguage, which LoadLanguage or SetKr/SetEn ensure.
	/// </summary>
	public void SetBuffList()
	{
		// This is the fallback when no case matches: the loop below then walks this object's own
		// children.
		Transform sourceTrn = transform;
		switch(Singleton.Instance.currLanguage)
		{
		case Singleton.Language.English:
			// The entries sit under child 2 of the page's child 7, and child 3 of the same node is
			// the heading label. The Japanese case sets no heading.
			sourceTrn = trnTutorial.GetChild(0).GetChild(7).GetChild(2);
			trnTutorial.GetChild(0).GetChild(7).GetChild(3).GetComponent<UILabel>().text = "「List of Effects」";
			break;
		case Singleton.Language.Korean:
			sourceTrn = trnTutorial.GetChild(1).GetChild(7).GetChild(2);
			trnTutorial.GetChild(1).GetChild(7).GetChild(3).GetComponent<UILabel>().text = "「효과 종류」";
			break;
		case Singleton.Language.Japanese:
			sourceTrn = trnTutorial.GetChild(2).GetChild(7).GetChild(2);
			break;
		}
		
		// Entry i reads dbBuff row i, so dbBuff needs at least as many rows as there are entries,
		// and each field must hold a string for the cast. With Korean, for example, entry 0 gets
		// dbBuff[0]["name"] on its child 1 and dbBuff[0]["info"] on its child 0.
		for(int i = 0; i < sourceTrn.childCount; i++)
		{
			sourceTrn.GetChild(i).GetChild(1).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[i][nameLanguage];
			sourceTrn.GetChild(i).GetChild(0).GetComponent<UILabel>().text = (string)Singleton.Instance.dbBuff[i][infoLanguage];
		}
	}
}

/*
 * Handles NGUI clicks on a UI element. OnClick gets the element's full hierarchy path from
 * FindchildWithCondition and compares it with a set of fixed paths. On a match it sends a numeric
 * code string with "u3dToJava_msg" through gmTerminator.gm.gmst_sendMsgToAndroid. After that it
 * records the clicked object in the static current and currentObj. process then toggles or sets
 * the listed targets and runs the Component delegates. Button_Check chooses whether process runs
 * on click or on enable, and the four paths that return early skip both the recording and process.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class ButtonClick : MonoBehaviour
{
	/// <summary>
	/// Serializable so each entry can be edited in the Inspector as part of the GameObject list;
	/// one entry describes one object that process changes.
	/// </summary>
	[System.Serializable]
	public class Data
	{
		public GameObject target;
		/// <summary>
		/// Active state forced on target when onoff is false; ignored when onoff is true.
		/// </summary>
		public bool state = true;
		/// <summary>
		/// When true, process flips the target's current activeInHierarchy instead of applying
		/// state.
		/// </summary>
		public bool onoff = true;
	}
	/// <summary>
	/// Name of the last clicked object that got past the early returns in OnClick; static, so it is
	/// shared by every ButtonClick instance.
	/// </summary>
	public static string current;
	public static GameObject currentObj;
	/// <summary>
	/// True: process runs at the end of OnClick. False: process runs in OnEnable instead, and
	/// OnClick only sends its path message and records current and currentObj.
	/// </summary>
	public bool Button_Check = true;
	/// <summary>
	/// Holds the Data entries that process walks in list order.
	/// </summary>
	public List<Data> GameObject = new List<Data>();
	/// <summary>
	/// NGUI callbacks fired by EventDelegate.Execute after every target has been updated.
	/// </summary>
	public List<EventDelegate> Component = new List<EventDelegate>();

	/// <summary>
	/// With Button_Check off, the targets are applied each time this object becomes enabled, with
	/// no click needed.
	/// </summary>
	public void OnEnable()        //생성
	{
		if (!Button_Check)
		{
			process();
		}
	}
	public void OnClick()
	{
		Debug.unityLogger.logEnabled = false;
		Debug.Log("===Path:" + FindchildWithCondition.Instance.GetPath(this.transform));

		// Each branch compares the whole transform path with one fixed string, so renaming or
		// moving any object on such a path means no message is sent for it. The first four matches
		// return at once, leaving current, currentObj and process untouched.
		if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[Setting]/[Setting]/2D Sprite (2)")
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "0");
			return;
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[Setting]/[Index]/[Lang]")
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "2");
			return;
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/업적")		 
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "1");
			return;
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[ShopUI]/[Slot]/[Jem]/Scroll View/Jem100")
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "200");
			return;
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Title]/2D Sprite/2D Sprite/GameObject")  //게임시작
		{
			// From this branch on, a match sends its code and then falls through to the recording
			// and process below.
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "100");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Prolog]/Label (2)/Start (1)")  //프로로그 시작
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "101");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[TopUI]/StateBorder/Tear/+")  //눈물구매창
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "102");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[TopUI]/StateBorder/Jem/+")  //별구매창
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "103");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[TopUI]/StateBorder/Token/+")  //토큰구매창
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "104");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/Opt")  //설정창
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "105");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[Setting]/2D Sprite (3)")  //계정삭제
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "106");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/내 정보")  //내정보
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "107");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/카드")  //카드
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "108");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/제작")  //제작
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "109");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/천사")  //천사
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "110");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/상점")  //상점
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "111");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[LobbyUI]/[UI]/[Bottom]/전투")  //전투
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "112");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[StatusUI]/Exit")  //내정보 종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "113");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[DeckUI]/Exit")  //카드 종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "114");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[CreateUI]/Exit")  // 제작 종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "115");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[AngelUI]/Exit")  // 천사 종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "116");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[ShopUI]/Exit")  // 상점 종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "117");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[ShopUI]/[Index]/[Jem]")  // 크리스탈 상점
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "118");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[ShopUI]/[Index]/[Tear]")  // 눈물 상점
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "119");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Main]/[ShopUI]/[Index]/[Relic]")  // 태엽 상점
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "120");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[StageSelect]/[SetUI]/Start")  // 스테이지 시작
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "121");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[StageSelect]/[SetUI]/Exit (1)")  // 스테이지 종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "122");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[StageSelect]/[SetUI]/[Angel]/Arw")  // 가챠시작
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "123");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Battle]/[UI]/Puase")  // 전투종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "124");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Battle]/[Directing]/[Exit]/2D Sprite (1)")  // 전투결과종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "125");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Battle]/[Directing]/[Exit]/2D Sprite")  // 재시도
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "126");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[StageSelect]/[SetUI]/+ (1)")  // 아이템 선택종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "127");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[TopUI]/Window (1)/GameObject/2D Sprite (1)")  // 설정창 BGM
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "128");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[TopUI]/Window (1)/GameObject/2D Sprite")  // 설정창 SE
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "129");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Battle]/[Directing]/[Win]/normal/2D Sprite")  // 승리복귀
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "130");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Battle]/[Directing]/[Win]/normal/2D Sprite (2)")  // 승리뽑기
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "131");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Battle]/[Directing]/[Win]/normal/2D Sprite (1)")  // 승리보상 종료
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "132");
		}
		else if (FindchildWithCondition.Instance.GetPath(this.transform) == "UI Root/Camera/[Battle]/[Directing]/[Death]/GameObject/2D Sprite (5)")  //패배시 프롤로그로
		{
			gmTerminator.gm.gmst_sendMsgToAndroid("u3dToJava_msg", "133");
		}

		// Set only after the path checks, so these statics hold the last click that passed the
		// early returns, whether or not it matched any path.
		current = this.gameObject.name;
        currentObj = this.gameObject;
        if (Button_Check)
		{
			process();
		}
	}
	/// <summary>
	/// Applies every Data entry in list order, skipping entries whose target is null, then fires
	/// Component. Example: an active target with onoff true is deactivated; with onoff false and
	/// state true it is activated whatever its previous state.
	/// </summary>
	public void process()
	{
		foreach (Data data in GameObject)
		{
			if (data.target != null)
			{
				if (data.onoff)
				{
					// activeInHierarchy is false when a parent is inactive, so a target under an
					// inactive parent is set active here rather than turned off.
					NGUITools.SetActive(data.target, !data.target.activeInHierarchy);
				}
				else
				{
					NGUITools.SetActive(data.target, data.state);
				}
			}

		}
		// Runs after the loop, so the delegates see the targets already changed.
		EventDelegate.Execute(Component);
	}
}

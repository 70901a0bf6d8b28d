/*
 * Picks a character picture from progress: maxStage is grouped into blocks of five stages, the
 * block picks one of three child images, and within the first two images higher blocks apply O.FF
 * to more of their sub-children. SetImage runs on enable; SetImage2 does the same with the stage
 * shifted by one.
 */
using UnityEngine;

public class ImageCharacter : MonoBehaviour
{
	public void OnEnable ()
	{
		SetImage ();
	}

	void SetImage ()
	{
		O.FF (transform.GetChild (0));
		O.FF (transform.GetChild (1));
		O.FF (transform.GetChild (2));

		// (maxStage - 1) / 5 gives 0 for stages 1 to 5, 1 for 6 to 10, up to 7 for 36 to 40; any
		// other result leaves all three children after O.FF.
		switch ((Singleton.Instance.maxStage - 1) / 5) {
		case 0:
			O.N (transform.GetChild (0));
			break;
		case 1:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			break;
		case 2:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			O.FF (transform.GetChild (0).GetChild (1));
			break;
		case 3:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			O.FF (transform.GetChild (0).GetChild (1));
			O.FF (transform.GetChild (0).GetChild (2));
			break;
		case 4:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			O.FF (transform.GetChild (0).GetChild (1));
			O.FF (transform.GetChild (0).GetChild (2));
			O.FF (transform.GetChild (0).GetChild (3));
			break;
		case 5:
			O.N (transform.GetChild (1));
			break;
		case 6:
			O.N (transform.GetChild (1));
			O.FF (transform.GetChild (1).GetChild (0));
			break;
		case 7:
			O.N (transform.GetChild (2));
			break;
		}
	}

	public void SetImage2 ()
	{
		O.FF (transform.GetChild (0));
		O.FF (transform.GetChild (1));
		O.FF (transform.GetChild (2));

		// Subtracting 2 shifts each boundary by one stage: maxStage 6 gives 0 here but 1 in
		// SetImage, and maxStage 1 gives -1 / 5 = 0 because integer division truncates.
		switch ((Singleton.Instance.maxStage - 2) / 5) {
		case 0:
			O.N (transform.GetChild (0));
			break;
		case 1:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			break;
		case 2:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			O.FF (transform.GetChild (0).GetChild (1));
			break;
		case 3:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			O.FF (transform.GetChild (0).GetChild (1));
			O.FF (transform.GetChild (0).GetChild (2));
			break;
		case 4:
			O.N (transform.GetChild (0));
			O.FF (transform.GetChild (0).GetChild (0));
			O.FF (transform.GetChild (0).GetChild (1));
			O.FF (transform.GetChild (0).GetChild (2));
			O.FF (transform.GetChild (0).GetChild (3));
			break;
		case 5:
			O.N (transform.GetChild (1));
			break;
		case 6:
			O.N (transform.GetChild (1));
			O.FF (transform.GetChild (1).GetChild (0));
			break;
		case 7:
			O.N (transform.GetChild (2));
			break;
		}
	}
}

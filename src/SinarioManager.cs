/*
 * Plays one of two timed cutscenes as a coroutine when the component is enabled, chosen by the
 * type field: the prolog or the epilogue. Each sequence repeatedly loads a localized line from
 * Singleton.Instance.dbSinario (row indexScript, column SetLanguage.scriptLanguage) into the
 * HTE_forInspector component on the text label and calls Begin_Typing, with WaitForSeconds pauses
 * pacing the scene. Between lines it moves, recolors and resizes the label, passes child
 * transforms of this object to O.N and O.FF by fixed child index, and triggers tweens, fades and
 * sound effects, so the child order in the scene hierarchy is part of the contract. The epilogue
 * stops in a polling loop until ClickPresent sets isClick, then plays its remaining lines. The
 * prolog ends by calling OnClick on this object's ButtonClick component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SinarioManager : MonoBehaviour {
	/// <summary>
	/// Selects which coroutine OnEnable starts; Prolog is 0 and Epilogue follows as 1, and any
	/// other value starts nothing.
	/// </summary>
	public enum Sinario{
		Prolog = 0,
		Epilogue
	}

	/// <summary>
	/// Read only in OnEnable, so changing it later has no effect until the component is enabled
	/// again.
	/// </summary>
	public Sinario type;
	/// <summary>
	/// Shared label for every line of both sequences; its fontSize, localPosition, effectColor and
	/// text are set step by step, so each step relies on the values the previous steps left behind.
	/// </summary>
	public UILabel text;

	public Transform trnNeo;
	public Transform trnNPC;

	/// <summary>
	/// Applied when the label is centred or placed on the left at negative x; clrNPC is applied
	/// whenever it sits on the right at positive x.
	/// </summary>
	public Color clrNeo;
	public Color clrNPC;

	/// <summary>
	/// Set by ClickPresent and cleared when the epilogue starts, so once the gift is accepted the
	/// epilogue's waiting loop lets the rest of the scene run.
	/// </summary>
	bool isClick = false;

	/// <summary>
	/// Row of dbSinario read before each typed line. It is public static, so every instance shares
	/// one value; this class only sets the starting row (0 for the prolog, 27 for the epilogue) and
	/// never increments it itself.
	/// </summary>
	public static int indexScript;

	/// <summary>
	/// Runs each time the component becomes enabled, so re-enabling restarts the chosen sequence
	/// from its first step; deactivating the GameObject stops a running sequence partway.
	/// </summary>
	void OnEnable(){
		if (type == Sinario.Prolog) {
			// Stores 1 under the Prolog key before the scene plays, so the flag is recorded even
			// if the sequence is cut short.
			PlayerPrefs.SetInt ("Prolog", 1);
			// Started by method name string, so renaming StartProlog without updating this string
			// breaks the call at run time rather than at compile time.
			StartCoroutine ("StartProlog");
		} 
		if(type ==  Sinario.Epilogue){
			// Cleared before the coroutine starts, so a ClickPresent call from an earlier enable
			// cannot skip the wait in this run.
			isClick = false;
			PlayerPrefs.SetInt ("Epilogue", 1);
			StartCoroutine ("StartEpilogue");
		}
	}

	/// <summary>
	/// Plays the prolog: a centred opening line, two centred clrNeo lines, seven right-side clrNPC
	/// lines, a seven-step reveal with an Attack2 sound per step, seven more right-side lines, an
	/// alpha fade on child 1, two closing centred lines, then the ButtonClick handoff.
	/// </summary>
	IEnumerator StartProlog(){
        indexScript = 0;

        // Sound effects are muted while the opening line types and restored to 0.7 after five
        // seconds, before any PlaySoundEffect call in this sequence.
        SoundManager.Instance.sndSFX.volume = 0;

        // Points the static HTE._target at this label before the first Begin_Typing call.
        NAsoft_HTE.HTE._target = text;

        text.fontSize = (50);
        text.transform.localPosition = Vector3.zero;

        // The cast requires the dbSinario entry to be a string or null; any other type throws
        // InvalidCastException, which ends the coroutine at that step.
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        // WaitForSeconds uses scaled time, so a change to Time.timeScale stretches or shrinks
        // every pause in both sequences.
        yield return new WaitForSeconds(5);

        // Clears the typed line before child 0 goes to O.N and child 1 to O.FF.
        text.text = "";
        SoundManager.Instance.sndSFX.volume = 0.7f;

        // Children 0 and 1 of this transform are addressed by index, so their order in the
        // hierarchy must match this script; the pairing is reversed again later in the prolog.
        O.N(transform.GetChild(0));
        O.FF(transform.GetChild(1));

        yield return new WaitForSeconds(4);

        text.fontSize = (60);
        text.transform.localPosition = Vector3.zero;

        // Centred at size 60 with clrNeo for the next two lines.
        text.effectColor = clrNeo;
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.text = "";

        // Reverses the pairing from the start: child 0 goes to O.FF and child 1 to O.N.
        O.FF(transform.GetChild(0));
        O.N(transform.GetChild(1));

        yield return new WaitForSeconds(2.5f);

        text.effectColor = clrNPC;

        text.fontSize = (35);
        // Right-hand placement at (300, 200) in the parent's local space, used with clrNPC and
        // size 35 for the next seven lines.
        text.transform.localPosition = new Vector3(300, 200);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3f);

        // Passes every child of child 1's first child to O.FF before the reveal below, so each
        // reveal starts from the same state; childCount is read again on each pass.
        for (int i = 0; i < transform.GetChild(1).GetChild(0).childCount; i++)
        {
            O.FF(transform.GetChild(1).GetChild(0).GetChild(i));
        }

        text.fontSize = (80);
        text.transform.localPosition = Vector3.zero;

        // The container goes to O.N only after each of its children has gone to O.FF.
        O.N(transform.GetChild(1).GetChild(0));

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        // Children 0 through 6 go to O.N one at a time, each with a typed line and an Attack2
        // effect, 1.5 s apart, so this container needs at least seven children or GetChild fails.
        O.N(transform.GetChild(1).GetChild(0).GetChild(0));

        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);

        yield return new WaitForSeconds(1.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        O.N(transform.GetChild(1).GetChild(0).GetChild(1));

        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);

        yield return new WaitForSeconds(1.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        O.N(transform.GetChild(1).GetChild(0).GetChild(2));

        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);

        yield return new WaitForSeconds(1.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        O.N(transform.GetChild(1).GetChild(0).GetChild(3));

        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);

        yield return new WaitForSeconds(1.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        O.N(transform.GetChild(1).GetChild(0).GetChild(4));

        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);

        yield return new WaitForSeconds(1.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        O.N(transform.GetChild(1).GetChild(0).GetChild(5));

        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);

        yield return new WaitForSeconds(1.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        O.N(transform.GetChild(1).GetChild(0).GetChild(6));

        SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Attack2);

        yield return new WaitForSeconds(1.5f);

        // Back to the right-hand position at size 35 for seven lines spaced three seconds apart;
        // effectColor is still clrNPC from earlier.
        text.fontSize = (35);
        text.transform.localPosition = new Vector3(300, 200);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3);

        // Same loop as before, passing the seven revealed children to O.FF before child 1 fades.
        for (int i = 0; i < transform.GetChild(1).GetChild(0).childCount; i++)
        {
            O.FF(transform.GetChild(1).GetChild(0).GetChild(i));
        }

        // Duration is set before PlayReverse so the reverse run takes three seconds; the following
        // four-second wait outlasts it before the closing lines.
        transform.GetChild(1).GetComponent<TweenAlpha>().duration = 3;
        transform.GetChild(1).GetComponent<TweenAlpha>().PlayReverse();

        text.text = "";
        // Grandchild 1/1/1 goes to O.FF while the alpha tween runs.
        O.FF(transform.GetChild(1).GetChild(1).GetChild(1));

        yield return new WaitForSeconds(4);

        // Closing lines are centred at size 60 with effectColor still clrNPC; the prolog applies
        // clrNeo only once, near its start.
        text.fontSize = (60);
        text.transform.localPosition = Vector3.zero;

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(4f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(4f);

        text.text = "";
        // Ends the prolog through a ButtonClick component on this same GameObject, which must
        // therefore carry one.
        GetComponent<ButtonClick>().OnClick();
    }

	/// <summary>
	/// Plays the epilogue: a fade, four right-side lines, a slideshow stepping backward through
	/// Singleton.Instance.imgMemories_a, more fades and child swaps, lines from both sides, then a
	/// poll until ClickPresent is called, after which a memory view, a music change and the last
	/// run of lines play.
	/// </summary>
	IEnumerator StartEpilogue(){
		// Starting row for the epilogue; unlike the prolog it leaves the SFX volume alone, so
		// effects play at whatever volume is current.
		indexScript = 27;
		
		// Plays drcFade2 forward for half a second and then reverses it; the child changes below
		// run right after the reverse starts.
		Singleton.Instance.drcFade2.PlayForward ();
		yield return new WaitForSeconds (0.5f);
		Singleton.Instance.drcFade2.PlayReverse ();

		text.text = "";

		// Child 1, whose sprites are swapped later, and grandchild 0/2 go to O.FF at the start, so
		// both begin from the same state on every run.
		O.FF (transform.GetChild(1));
		O.FF (transform.GetChild(0).GetChild(2));

		yield return new WaitForSeconds (2f);

		// Set again here so the epilogue does not depend on the prolog having run first.
		NAsoft_HTE.HTE._target = text;

        // Right-side clrNPC settings at size 35 and (300, 175), kept for the four lines below with
        // waits of 2, 4, 3 and 4.5 s.
        text.fontSize = (35);
        text.effectColor = clrNPC;

        text.transform.localPosition = new Vector3(300, 175);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(4f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(4.5f);

        // Child 1 goes to O.N, then its front sprite is set while drcFade2 plays forward for 0.6
        // s.
        O.N (transform.GetChild(1));

        text.text = "";

        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(0.6f);

        // Shows entry Count-2 on the front sprite; this needs at least two images, since with one
        // the index is -1 and the list indexer throws. Entry Count-1 is never shown by this
        // sequence.
        transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[Singleton.Instance.imgMemories_a.Count - 2];

        Singleton.Instance.drcFade2.PlayReverse();
        yield return new WaitForSeconds(0.3f);

        // Together with the wait above, the first slide holds 1.3 s after the reverse fade starts.
        yield return new WaitForSeconds(1f);

        // Walks the list backward: each pass shows entry i on the front sprite (1/0/0) and i-1 on
        // the back sprite (1/0), plays the TweenPosition and a Transition1 sound, and waits one
        // second. With Count 5 the front shows 3, 2, 1 while the back shows 2, 1, 0; with Count 2
        // the body never runs.
        for (int i = Singleton.Instance.imgMemories_a.Count - 2; i > 0; i--)
        {
            transform.GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i - 1];
            transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i];

            transform.GetChild(1).GetChild(0).GetComponent<TweenPosition>().PlayForward();

            SoundManager.Instance.PlaySoundEffect(SoundManager.sfx.Transition1);

            yield return new WaitForSeconds(1f);

            // Every pass but the last rewinds the tween for the next slide; on the final pass (i
            // == 1) it is left at its end pose.
            if (i != 1)
            {
                transform.GetChild(1).GetChild(0).GetComponent<TweenPosition>().ResetToBeginning();
            }

            // Reassigns the same pair of sprites set at the top of this pass.
            transform.GetChild(1).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i - 1];
            transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<UI2DSprite>().sprite2D = Singleton.Instance.imgMemories_a[i];
        }

        yield return new WaitForSeconds(1.5f);

        // Passes child 1 to O.FF while drcFade2 is played forward, then reverses the fade.
        Singleton.Instance.drcFade2.PlayForward();

        yield return new WaitForSeconds(0.5f);

        O.FF(transform.GetChild(1));
        Singleton.Instance.drcFade2.PlayReverse();
        yield return new WaitForSeconds(1f);

        // Grandchildren 0/0/0 and 0/0/1 go to O.N one second apart; then, under another fade, 0/0
        // and 0/1 go to O.FF and 0/2, sent to O.FF at the start, goes to O.N.
        O.N(transform.GetChild(0).GetChild(0).GetChild(0));
        yield return new WaitForSeconds(1f);

        O.N(transform.GetChild(0).GetChild(0).GetChild(1));

        yield return new WaitForSeconds(0.5f);

        Singleton.Instance.drcFade2.PlayForward();
        yield return new WaitForSeconds(1f);
        O.FF(transform.GetChild(0).GetChild(0));
        O.FF(transform.GetChild(0).GetChild(1));

        O.N(transform.GetChild(0).GetChild(2));

        Singleton.Instance.drcFade2.PlayReverse();
        yield return new WaitForSeconds(2.5f);

        // Three more right-side clrNPC lines; fontSize and position are still 35 and (300, 175)
        // from the start of the epilogue.
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        // Left-hand clrNeo placement at (-300, 125) for two lines, then back to the right at (300,
        // 175) with clrNPC for one.
        NAsoft_HTE.HTE._target = text;

        text.effectColor = clrNeo;
        text.transform.localPosition = new Vector3(-300, 125);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(2.5f);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3.5f);

        NAsoft_HTE.HTE._target = text;

        text.effectColor = clrNPC;
        text.transform.localPosition = new Vector3(300, 175);

        text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
        text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

        yield return new WaitForSeconds(3.5f);

        text.text = "";
        // Grandchild 0/3 goes to O.N and stays that way until the click is handled, when it goes
        // to O.FF.
        O.N(transform.GetChild(0).GetChild(3));

        // Polls isClick every 0.1 s; if ClickPresent is never called the coroutine keeps polling
        // while the GameObject is active. The body runs at most once because it ends in break.
        while (true)
        {
            if (isClick)
            {
                O.FF(transform.GetChild(0).GetChild(3));

                text.text = "";
                // numMemory is assigned before ViewMemory is called.
                Singleton.Instance.numMemory = 34;
                Singleton.Instance.ViewMemory();

                // The BoxCollider2D on imgMemory_a is disabled for the 34.5 s wait and is not
                // re-enabled by this class; after the wait, this sequence calls OnClick on that
                // object's ButtonClick itself.
                Singleton.Instance.imgMemory_a.GetComponent<BoxCollider2D>().enabled = false;

                yield return new WaitForSeconds(34.5f);

                Singleton.Instance.imgMemory_a.GetComponent<ButtonClick>().OnClick();


                // Switches the background music to Story2 right after that OnClick call.
                SoundManager.Instance.ChangePlayBackGroundMusic(SoundManager.bgm.Story2);
                
                text.text = "";

                yield return new WaitForSeconds(1);

                // The label keeps the settings this class last gave it: size 35, clrNPC, position
                // (300, 175).
                NAsoft_HTE.HTE._target = text;

                // Fourteen right-side lines follow, with waits between 2.5 and 4 s.
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(4);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3.5f);

                // Left side again, at x -350 rather than the -300 used earlier, for four clrNeo
                // lines.
                text.effectColor = clrNeo;
                text.transform.localPosition = new Vector3(-350, 125);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2);

                // Right side at (300, 175) for six clrNPC lines.
                text.effectColor = clrNPC;
                text.transform.localPosition = new Vector3(300, 175);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(3);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2.5f);

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(2);

                text.text = "";

                yield return new WaitForSeconds(2);

                // Child 2 goes to O.N, followed by a six-second hold before the last line.
                O.N(transform.GetChild(2));

                yield return new WaitForSeconds(6f);

                // Final line is centred at size 60 and stays clrNPC, since effectColor was not
                // changed after the right-side lines.
                text.fontSize = (60);
                text.transform.localPosition = Vector3.zero;

                text.GetComponent<NAsoft_HTE.HTE_forInspector>().originString = (string)Singleton.Instance.dbSinario[indexScript][SetLanguage.scriptLanguage];
                text.GetComponent<NAsoft_HTE.HTE_forInspector>().Begin_Typing();

                yield return new WaitForSeconds(4);

                text.text = "";

                yield return new WaitForSeconds(2);

                // Grandchild 2/0 goes to O.N as the last step; break then ends the loop and the
                // coroutine.
                O.N(transform.GetChild(2).GetChild(0));

                break;
            }

            // Because of this 0.1 s spacing, the body starts up to about 0.1 s after ClickPresent
            // is called.
            yield return new WaitForSeconds(0.1f);
        }
	}

	/// <summary>
	/// Only sets the flag, which the epilogue poll reads. A call made before this component's
	/// epilogue is enabled is discarded by OnEnable; a call made during the epilogue before the
	/// poll is kept and lets the poll pass at once.
	/// </summary>
	public void ClickPresent(){
		isClick = true;
	}
}

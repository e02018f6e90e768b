/*
 * Drives one letter tile in a column of a word-tumbler puzzle, covering its text, palette colours,
 * highlight state, solve animation and movement sounds. init must run before updateColors or
 * solve, since both read palette colours through the stored puzzle manager. Each frame, Update
 * watches the tile's vertical position while its column moves and plays a tumbler sound as it
 * crosses or settles at zero. solve lowers the tile's usefulness, colours the tile, and asks the
 * column to break rocks. Highlighting swaps between the plain and highlighted letter objects and
 * tells the column to refade its triangles.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;

/// <summary>
/// Tiles order by usefulness, lowest first; tiles of equal usefulness compare equal.
/// </summary>
public class SafeWordsTile : MonoBehaviour , IComparable<SafeWordsTile> {

	public TextMeshPro letter;
	public TextMeshPro letter_hilight;
	public TextMeshPro background;
	public TextMeshPro backgroundAnim;
	public bool isRock;

	public Transform myTransform;
	public int colNumber;
	public int usefulness;
	public int startingUsefulness;
	public int myIndex;
	private TypeShiftPuzzleManager manager;
	public SafeWordsColumn column;
	public bool solved;
	public bool hilighted;
	public bool hilightedAsHint;
	public float lastAudioPlayTime;
	public float lastVert;
	public bool showUsefulness;

	// Use this for initialization
	void Start () {
		myTransform = transform;

		hilighted = false;
		hilightedAsHint = false;
		isRock = false;
	}

	/// <summary>
	/// The background gets the palette's tileGood or tile colour by solved state. The plain letter
	/// uses the text colour at 75% alpha, while the highlighted letter keeps it fully opaque.
	/// </summary>
	public void updateColors() {
		if (solved) {
			background.color = manager.manager.palettes.palettes[manager.manager.palettes.curPalette].tileGood;
		} else {
			background.color = manager.manager.palettes.palettes[manager.manager.palettes.curPalette].tile;
		}
		letter.color = manager.manager.palettes.palettes[manager.manager.palettes.curPalette].text;
		Color c = letter.color;
		c.a = 0.75f;
		letter.color = c;
		letter_hilight.color = manager.manager.palettes.palettes[manager.manager.palettes.curPalette].text;
	}

	/// <summary>
	/// Stores the manager and column first, because updateColors reads colours through the manager.
	/// </summary>
	public void init(TypeShiftPuzzleManager m, SafeWordsColumn c) {
		manager = m;
		column = c;
		updateColors();
		showUsefulness = false;

	}

	public void setRock(bool r) {
		isRock = r;
	}
	// Update is called once per frame
	void Update () {
		// A sound plays when y changes sign between frames, e.g. -0.1 to 0.05. It also plays when
		// the tile lands exactly on 0 from a nonzero y, but only if over 0.2 s have passed since
		// the last one. lastVert is updated every frame, moving or not.
		if (column.moving || column.checkWord) {
			if (lastVert < 0 && transform.position.y > 0) {
				AUDIO.AudioManager.PlayTumblerMove();
				lastAudioPlayTime = Time.time;
			} else if (lastVert > 0 && transform.position.y < 0) {
				AUDIO.AudioManager.PlayTumblerMove();
				lastAudioPlayTime = Time.time;
			} else if (lastVert != 0) {
				if (transform.position.y == 0 && Time.time - lastAudioPlayTime > 0.2f) {
					AUDIO.AudioManager.PlayTumblerMove();
					lastAudioPlayTime = Time.time;
				}
			}
		}
		lastVert = transform.position.y;
	}

	public int CompareTo(SafeWordsTile compareTile)
	{
		// With this tile at 3 and the other at 5, the result is -1. Equal usefulness gives 0.
		if (compareTile.usefulness > usefulness) {
			return -1;
		} else if (compareTile.usefulness < usefulness) {
			return 1;
		} else {
			return 0;
		}
	}

	public void boop() {
		// Cancels running tweens on each letter object, resets the tile scale to 0.6, then punches
		// each letter toward 0.62 over 0.8 s.
		LeanTween.cancel(letter.gameObject);
		gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		LeanTween.scale(letter.gameObject, new Vector3(0.62f, 0.62f, 0.62f), 0.8f).setEase(LeanTweenType.punch);

		LeanTween.cancel(letter_hilight.gameObject);
		gameObject.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		LeanTween.scale(letter_hilight.gameObject, new Vector3(0.62f, 0.62f, 0.62f), 0.8f).setEase(LeanTweenType.punch);
	}

	public void pulse() {
		// Zeroing the rotation first makes the punch around x start from rest.
		LeanTween.cancel(gameObject);
		gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
		LeanTween.rotateLocal(gameObject, new Vector3(45, 0, 0), 0.8f).setEase(LeanTweenType.punch);
	}

	public void jump() {
		// The delay grows 0.05 s per column, so column 4 starts 0.2 s after column 0, giving a
		// left-to-right wave.
		LeanTween.moveY(gameObject, 0.5f, 0.9f).setDelay(colNumber * 0.05f).setEase(LeanTweenType.punch);
	}

	public void solve(int wordUsefulness = 0, float delay = 0.0f, bool instant = true) {
		// For example, usefulness 2 with a word worth 2 drops to 0. The colour change below
		// happens when usefulness is not being shown, or once it reaches 0.
		usefulness -= wordUsefulness;
		solved = true;
		if (!showUsefulness || (showUsefulness && usefulness == 0) ){
			if (instant) {
				backgroundAnim.gameObject.SetActive(false);
				background.color = manager.manager.palettes.palettes[manager.manager.palettes.curPalette].tileGood;
			} else {
				backgroundAnim.color = manager.manager.palettes.palettes[manager.manager.palettes.curPalette].tileGood;
				backgroundAnim.gameObject.SetActive(true);
				backgroundAnim.transform.localScale = new Vector3(1.0f, 0.0f, 1.0f);
				backgroundAnim.transform.localPosition = new Vector3(-0.02f, -1.064f, 0.0f);
				// The animated overlay grows from zero height while sliding from y -1.064 to
				// -1.773 over 0.1 s after the delay. On completion it is hidden and the real
				// background takes the solved colour.
				LeanTween.scale(backgroundAnim.gameObject, new Vector3(1.0f, 1.0f, 1.0f), 0.1f).setEase(LeanTweenType.easeOutCubic).setDelay(delay).setOnComplete(()=>{
					backgroundAnim.gameObject.SetActive(false);
					background.color = manager.manager.palettes.palettes[manager.manager.palettes.curPalette].tileGood;
				});
				LeanTween.moveLocalY(backgroundAnim.gameObject, -1.773f, 0.1f).setDelay(delay).setEase(LeanTweenType.easeOutCubic);
			}
		}
		// The pulse is skipped once the whole puzzle is solved.
		if (!manager.solved) {
			pulse ();
		}
		column.breakRocks(myIndex);
		updateUsefulnessTint();
	}

	public void updateUsefulnessTint() {
		if (showUsefulness && usefulness == 0) {
			letter.text = string.Empty;
		}
	}

	public void hilight() {
		hilighted = true;
		letter.gameObject.SetActive(false);
		letter_hilight.gameObject.SetActive(true);
		column.fadeTriangles();
	}

	public void hilightAsHint() {
		hilightedAsHint = true;
	}

	public void unHilight(bool force = false) {
		// A hint highlight survives ordinary unhighlighting, and only force clears it.
		if (!hilightedAsHint || force) {
			hilighted = false;
			hilightedAsHint = false;
			letter.gameObject.SetActive(true);
			letter_hilight.gameObject.SetActive(false);
			column.fadeTriangles();
		}
	}

	public void setLetter(char l) {
		// An underscore sits higher (local y 0.38) than any other character (0.089). Both letter
		// objects get the same text.
		if (l == '_') {
			letter.transform.localPosition = letter.transform.localPosition.MoveYTo(0.38f);
		} else {
			letter.transform.localPosition = letter.transform.localPosition.MoveYTo(0.089f);
		}
		letter.text = l + string.Empty;
		letter_hilight.text = letter.text;
	}

	public string getLetter() {
		return letter.text;
	}
}

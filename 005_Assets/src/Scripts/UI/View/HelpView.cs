/*
 * Shows a help screen whose pictures are loaded asynchronously and whose page state is rebuilt
 * each time the view's show tween starts. OnStart requests each "helpN" sprite and the callbacks
 * write the results into fixed slots of imgSpriteArray. ShowTweenStart calls StartHelpGuide, which
 * resets guideIndex to 0 and then lays out the sprites, page indicator and caption for that index.
 * The close button returns to MenuView, mirroring MenuView.OnClickHelp.
 */
using UnityEngine;
using System.Collections;

public class HelpView : BaseView {

	/// <summary>
	/// Set in OnAwake; if more than one HelpView awakes, the last one assigned wins.
	/// </summary>
	public static HelpView instance;

	//guide group
	public UISprite[] imgSpriteArray;
	public string[] imgStringArray;
	public UILabel guideLabel;
	public GameObject[] guideImgArray;
	public GameObject[] prevArray;
	public GameObject[] nextArray;
	public UISprite indicatorSprite;
	/// <summary>
	/// Current page; the visible sprites, next button, indicator offset and caption text are all
	/// indexed by it.
	/// </summary>
	private int guideIndex;
	
	protected override void OnAwake() {
		instance = this;
	}

	void OnClickCloseButton() {
        UIManager.OpenView("MenuView", "HelpView");
		UIManager.instance.playCloseSound();
		UIManager.instance.playBackSound();
    }
	
	/// <summary>
	/// Callbacks may finish in any order, and imgSpriteArray must hold at least 10 entries. The
	/// names do not map to slots in numeric order: help10 goes to slot 8, help9 to 7 and help8 to
	/// 9.
	/// </summary>
	protected override void OnStart() {
		AssetManager.instance.AsyncLoadGameAsset<Sprite>("help1", (source) => {
			imgSpriteArray[0].sprite2D = source.Result;
		});
		AssetManager.instance.AsyncLoadGameAsset<Sprite>("help2", (source) => {
			imgSpriteArray[1].sprite2D = source.Result;
		});
		AssetManager.instance.AsyncLoadGameAsset<Sprite>("help3", (source) => {
			imgSpriteArray[2].sprite2D = source.Result;
		});
		AssetManager.instance.AsyncLoadGameAsset<Sprite>("help4", (source) => {
			imgSpriteArray[3].sprite2D = source.Result;
		});
		AssetManager.instance.AsyncLoadGameAsset<Sprite>("help5", (source) => {
			imgSpriteArray[4].sprite2D = source.Result;
		});
		AssetManager.instance.AsyncLoadGameAsset<Sprite>("help6", (source) => {
			imgSpriteArray[5].sprite2D = source.Result;
		});
		AssetManager.instance.AsyncLoadGameAsset<Sprite>("help7", (source) => {
			imgSpriteArray[6].sprite2D = source.Result;
		});

        AssetManager.instance.AsyncLoadGameAsset<Sprite>("help10", (source) => {
            imgSpriteArray[8].sprite2D = source.Result;
        });
        AssetManager.instance.AsyncLoadGameAsset<Sprite>("help9", (source) => {
            imgSpriteArray[7].sprite2D = source.Result;
        });
        AssetManager.instance.AsyncLoadGameAsset<Sprite>("help8", (source) => {
            imgSpriteArray[9].sprite2D = source.Result;
        });
    }
	
	protected override void ShowTweenStart() {
		base.ShowTweenStart();
		
		StartHelpGuide();
	}
	
	#region Help Guide Methods

	private void StartHelpGuide() {
		ResetHelpGuide();
		PlayHelpGuideTween();
	}
	
	private void ResetHelpGuide() {
		guideIndex = 0;
		// Only entry 0 is activated; other guideImgArray entries keep whatever state they already
		// had.
		guideImgArray[guideIndex].SetActive(true);
	}
	
	/// <summary>
	/// Sprites before guideIndex are anchored plainly and activated, while the one at guideIndex
	/// gets a -5 offset and is deactivated. The next button for the page is hidden, and the
	/// indicator moves 110 units per page, so page 2 lands at x = 220.
	/// </summary>
	private void PlayHelpGuideTween() {
		for (var i = 0; i <= guideIndex; i++) {
			var sprite = imgSpriteArray[i];
			if (i < guideIndex) {
				sprite.SetAnchor(guideLabel.transform);
			} else {
				sprite.SetAnchor(guideLabel.transform, 0, -5, 0, 0);
			}
			StartCoroutine(ShowGuideImageOrNot(i != guideIndex, sprite.gameObject, 0));
		}
		
		StartCoroutine(ShowGuideImageOrNot(false, nextArray[guideIndex], 0));
		StartCoroutine(SwitchPageIndicator(guideIndex * 110, 0));
		var text = imgStringArray[guideIndex];
		// Inspector strings store a literal backslash-n, which is turned into a real line break
		// here.
		text = text.Replace("\\n", "\n");
		guideLabel.text = text;
	}

	/// <summary>
	/// Because this is a coroutine, SetActive runs only after the wait resumes, not within the
	/// StartCoroutine call.
	/// </summary>
	private IEnumerator ShowGuideImageOrNot(bool show, GameObject go, float time) {
		yield return new WaitForSeconds(time);
		go.SetActive(show);
	}
	
	private IEnumerator SwitchPageIndicator(float pos, float time) {
		yield return new WaitForSeconds(time);
		// The indicator slides to (pos, 0, 0) over 0.15 seconds, so any y or z offset it had is
		// dropped.
		var tweenPlayer = TweenPosition.Begin(indicatorSprite.gameObject, 0.15f, new Vector3(pos, 0, 0), true);
		tweenPlayer.worldSpace = false;
	}
	
	#endregion
}

/*
 * Holds editor-time settings for starting a level as public Inspector fields, and exposes them
 * through a static instance. The settings cover seeding, test chunks, weather timing and feature
 * toggles. Awake registers the component as that instance and OnDestroy clears it. When nothing is
 * cached, the Instance getter searches the scene for a component. If none exists, it creates a new
 * GameObject carrying a fresh one, so other code can read the settings without placing the object
 * by hand.
 */
using UnityEngine;

public class EditorLevelStartPreference : MonoBehaviour {

	public string[] itemsIdToNotSpawn = new string[0];
	public int startingDistance;
	public bool startTutorial;
	public bool spawnLotsOfPowerups;
	public string powerUpToSpawnInEditor;
	public bool useTestChunks;
	public bool usePortalTestChunks;
	public SegmentGeneratorEditorBehavior[] testChunks = new SegmentGeneratorEditorBehavior[0];
	public SegmentGeneratorEditorBehavior[] portalTestChunks = new SegmentGeneratorEditorBehavior[0];
	public bool useSeed;
	public int seed;
	public bool disableNpcs;
	public float minTimeBetweenWeathers;
	public float maxTimeBetweenWeathers;
	public float weatherDuration;
	public bool disableLightningWeather;
	public bool disableMeteorWeather;
	public bool disableBlizzardWeather;
	public SegmentGeneratorEditorBehavior introductionSegment;
	public bool activeIntroduction;
	public bool useTestMissionValues;
	public int testMissionDifficulty;
	public int testMissionIteration;
	public int mysteryBoxTestId = -1;
	public bool skipTutorialMissions;
	public bool birdsAllTheTime;
	public bool disableReaper;
	public bool showGrimmyRushPopupAlways;
	public bool dontMovePlayer;
	public int levelBonusTestId = -1;
	public int levelBonusLevel = -1;
	public bool useTestGhostTrack;
	public bool recordGhost;
	/// <summary>
	/// Unlike the other chunk arrays, this one is initialised to null rather than to an empty
	/// array.
	/// </summary>
	public SegmentGeneratorEditorBehavior[] ghostTestChunks = null;
	public bool useRemoteInEditor;

	public void Awake () {
		instance = this;
	}

	public void OnDestroy () {
		instance = null;
	}

	/// <summary>
	/// Unity's overloaded bool test treats a destroyed component as false, so the getter searches
	/// again after destruction even if this field was not cleared.
	/// </summary>
	private static EditorLevelStartPreference instance = null;
	
	public static EditorLevelStartPreference Instance {
		get {
			if (!instance) {
				// The scene is searched only when no live instance is cached; FindObjectOfType
				// returns an active object of this type, or null.
				instance = (EditorLevelStartPreference)FindObjectOfType (typeof(EditorLevelStartPreference));
				
				if (!instance) {
					GameObject editorLevelStartPreferencesObject = new GameObject ("EditorLevelStartPreference");
					instance = editorLevelStartPreferencesObject.AddComponent<EditorLevelStartPreference>();
				}
			}
			
			return instance;
		}
	}
}

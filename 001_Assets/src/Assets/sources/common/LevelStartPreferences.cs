/// <summary>
/// Static flags recording how the next level should start. SelectMob and SelectTutorial clear the
/// state, then mark it initialized with the tutorial off or on. The Set and Reset methods change
/// only the tutorial flag and leave Initialized as it is.
/// </summary>
public class LevelStartPreferences {

	static private bool startTutorial = false;
	static private bool initialized = false;
	
	#region public functions
	
	static public bool Initialized {
		get {
			return initialized;
		}
	}
	
	static public  bool StartTutorial {
		get {
			return startTutorial;
		}
	}

	#endregion


	static public void SelectMob() {
		Clear();
		
		initialized = true;
		startTutorial = false;
	}
	
	static public void SelectTutorial() {
		Clear();
		
		initialized = true;
		startTutorial = true;
	}

	static public void ResetStartTutorialFlag() {
		startTutorial = false;
	}
	
	static public void SetStartTutorialFlag() {
		startTutorial = true;
	}

	static void Clear() {
		initialized = false;
		startTutorial = false;
	}
}

/*
 * Relays payment results to OnPayResultHandle subscribers through the static self reference set in
 * Awake. handleResult forwards a parsed result code, and testSuccess forwards result 1.
 */
using UnityEngine;

public delegate void OnPayHandleResult(int result, int chargeId, int check);

public class JavaInterface : MonoBehaviour {
    public event OnPayHandleResult OnPayResultHandle;
	public static JavaInterface self;

	private void Awake() {
        


		self = this;

		DontDestroyOnLoad (this.gameObject);
	}
    public void testSuccess(int chargeId) {
        if (OnPayResultHandle != null) {
            OnPayResultHandle(1, chargeId, 0);
        }
    }
	public void handleResult(string result)
	{

       
		int iResult = -1;
		// On a parse failure TryParse sets iResult to 0, so subscribers get 0, not -1.
		int.TryParse (result, out iResult);


		Debug.Log ("handleResult|||||||||||||||| : " + result+"__"+iResult);
		if (OnPayResultHandle != null) {
			OnPayResultHandle(iResult,-1,-1);
		}
	}
}

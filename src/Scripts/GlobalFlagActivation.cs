using UnityEngine;

/// <summary>
/// Deactivates this object at start unless its global flag holds the required state.
/// </summary>
public class GlobalFlagActivation : MonoBehaviour {
	
	// Sets the ID of a global flag eg target1
	public int globalFlag = -1;
	// Sets the state at which the target will be active.
	public int globalFlagState = -1;	
	// Use this for initialization
	void Start () {

		// A negative flag ID skips the check, so the object always stays active.
		if (globalFlag > -1) {
			if( OverController.globalFlagsArray[globalFlag] != globalFlagState)
			{
				gameObject.active = false;
			}
		}

	
	}
}

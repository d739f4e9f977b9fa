using UnityEngine;

/// <summary>
/// Holds the fields for the trial character panel; it has no behaviour of its own.
/// </summary>
public class TryRolePanel : MonoBehaviour {
    public UILabel roleName;
    public UILabel roleHelpLabel;
    public LeadHero leadhero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnEnable() {
    }
}

/*
 * Shows or hides the given object to match the isOn state of this object's Toggle, which is cached
 * in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuToggleController : MonoBehaviour
{
    private Toggle toggle;
	// Use this for initialization
	void Start () {
        toggle = GetComponent<Toggle>();
	}
	
	public void OnToggleChangeed (GameObject image) {
        image.SetActive(toggle.isOn);
    }
}

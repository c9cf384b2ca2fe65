/*
 * Shows or hides the side menu's account controls according to the login state read through
 * DataManager, and opens or closes the menu through animator triggers. Load runs once from Start
 * and can be called again later to refresh the controls and version labels. ToggleMenu flips IsOut
 * and fires the matching trigger, so IsOut must stay in step with the animator for open and close
 * to alternate.
 */
using static ADokManager;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class MenuSliderScript : MonoBehaviour {
    public Animator SliderAnim;
    public bool IsOut = false;

    public GameObject backRegisterbtn;
    public GameObject RegisterBtn;
    public GameObject AvatarPlace;

    public GameObject SignOutBtn;
    public TextMeshProUGUI txtNamelName;
    public GameObject EditProfileBtn;

    public DataManager data;

    public List<DesignColor> btnsParts;

    public GameObject kifpul;

    public TextMeshProUGUI lblVersion;
    public TextMeshProUGUI lblVersionSplash;
    void Start () {
        Load();
	}
    public void Load() {
        // When no DataManager is assigned in the Inspector, the first one found in the scene is
        // used; if none exists, the data.adok accesses below throw.
        if (data == null) {
            data = FindObjectOfType<DataManager>();
        }
        Debug.Log("CheckLogin:" + data.adok.CheckLogin());
        lblVersion.text = Application.version;
        lblVersionSplash.text = Application.version;
        // Both branches set the same seven objects to opposite states, so after Load the logged-in
        // and logged-out controls never show together.
        if (data.adok.CheckLogin()) {
            RegisterBtn.SetActive(false);
            backRegisterbtn.SetActive(false);
            AvatarPlace.SetActive(true);
            SignOutBtn.SetActive(true);
            txtNamelName.gameObject.SetActive(true);
            EditProfileBtn.SetActive(true);
            txtNamelName.text = FarsiSaz.MakeMePersian(data.adok.GetNickName());
            kifpul.SetActive(true);
        } else {
            RegisterBtn.SetActive(true);
            backRegisterbtn.SetActive(true);
            AvatarPlace.SetActive(false);
            SignOutBtn.SetActive(false);
            txtNamelName.gameObject.SetActive(false);
            EditProfileBtn.SetActive(false);
            kifpul.SetActive(false);
        }




    }
	void Update () {
		
	}
    public void ToggleMenu() {
        // IsOut is only changed here, so external animator changes would leave it out of step.
        if (IsOut) {
            IsOut = false;
            SliderAnim.SetTrigger("close");
        } else {
            IsOut = true;
            SliderAnim.SetTrigger("open");

        }
    }
}

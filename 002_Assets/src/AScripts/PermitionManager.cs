/*
 * Shows and requests four device permissions (read, write, camera, phone state) through data.adok.
 * Each permission has a pair of granted/denied objects, and one object of the pair is active.
 * CheckAllPermition runs at Start and refreshes all four pairs, while each Reques* method handles
 * one permission for a button press.
 */
using UnityEngine;

public class PermitionManager : MonoBehaviour {
    public DataManager data;
    public GameObject ReadAccessBtnPermited;
    public GameObject ReadAccessBtnDenied;
    public GameObject WriteAccessBtnPermited;
    public GameObject WriteAccessBtnDenied;
    public GameObject CameraAccessBtnPermited;
    public GameObject CameraAccessBtnDenied;
    public GameObject PhoneStateStateBtnPermited;
    public GameObject PhoneStateStateBtnDenied;

    /// <summary>
    /// Hidden by CheckAllPermition only when all four permissions are granted; nothing here shows
    /// it again.
    /// </summary>
    public GameObject permittionWin;
    void Start () {
        CheckAllPermition();
	}
	
	void Update () {
		
	}
    /// <summary>
    /// Checks all four permissions every time, without stopping at the first missing one, so every
    /// pair is refreshed. killError stays true only if none is missing, and that value is returned.
    /// For example, if only the camera is denied, the other three granted objects stay on,
    /// CameraAccessBtnDenied is shown and the method returns false.
    /// </summary>
    public bool CheckAllPermition() {
        bool killError = true;
        if (!data.adok.CheckReadAccessPermition()) {
            killError = false;
            ReadAccessBtnPermited.SetActive(false);
            ReadAccessBtnDenied.SetActive(true);
        } else {
            ReadAccessBtnPermited.SetActive(true);
            ReadAccessBtnDenied.SetActive(false);
        }
        if (!data.adok.CheckWriteAccessPermition()) {
            killError = false;
            WriteAccessBtnPermited.SetActive(false);
            WriteAccessBtnDenied.SetActive(true);
        } else {
            WriteAccessBtnPermited.SetActive(true);
            WriteAccessBtnDenied.SetActive(false);
        }
        if (!data.adok.CheckCameraAccessPermition()) {
            killError = false;
            CameraAccessBtnPermited.SetActive(false);
            CameraAccessBtnDenied.SetActive(true);
        } else {
            CameraAccessBtnPermited.SetActive(true);
            CameraAccessBtnDenied.SetActive(false);
        }
        if (!data.adok.CheckPhoneStatePermition()) {
            killError = false;
            PhoneStateStateBtnPermited.SetActive(false);
            PhoneStateStateBtnDenied.SetActive(true);
        } else {
            PhoneStateStateBtnPermited.SetActive(true);
            PhoneStateStateBtnDenied.SetActive(false);
        }
        if (killError) {
            permittionWin.SetActive(false);
        }

        return killError;
    }
    /// <summary>
    /// If not granted, shows the denied state and asks data.adok to request the permission. The
    /// pair is not refreshed after the request, so a later CheckAllPermition call shows the
    /// outcome. If already granted, only the granted state is shown.
    /// </summary>
    public void RequesReadAccessPermition() {
        if (!data.adok.CheckReadAccessPermition()) {
            ReadAccessBtnPermited.SetActive(false);
            ReadAccessBtnDenied.SetActive(true);
            data.adok.RequestReadAccessPermition();
        } else {
            ReadAccessBtnPermited.SetActive(true);
            ReadAccessBtnDenied.SetActive(false) ;

        }
    }
    /// <summary>
    /// Same pattern as RequesReadAccessPermition, for write access; the camera and phone-state
    /// methods below follow it too.
    /// </summary>
    public void RequesWriteAccessPermition() {
        if (!data.adok.CheckWriteAccessPermition()) {
            WriteAccessBtnPermited.SetActive(false);
            WriteAccessBtnDenied.SetActive(true);
            data.adok.RequestWriteAccessPermition();
        } else {
            WriteAccessBtnPermited.SetActive(true);
            WriteAccessBtnDenied.SetActive(false);

        }
    }
    public void RequesCameraAccessPermition() {
        if (!data.adok.CheckCameraAccessPermition()) {
            CameraAccessBtnPermited.SetActive(false);
            CameraAccessBtnDenied.SetActive(true);
            data.adok.RequestCameraAccessPermition();
        } else {
            CameraAccessBtnPermited.SetActive(true);
            CameraAccessBtnDenied.SetActive(false);

        }
    }
    public void RequesPhoneStateAccessPermition() {
        if (!data.adok.CheckPhoneStatePermition()) {
            PhoneStateStateBtnPermited.SetActive(false);
            PhoneStateStateBtnDenied.SetActive(true);
            data.adok.RequestPhoneStatePermition();
        } else {
            PhoneStateStateBtnPermited.SetActive(true);
            PhoneStateStateBtnDenied.SetActive(false);

        }
    }
}

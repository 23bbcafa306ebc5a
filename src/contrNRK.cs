/*
 * Records the starting targets of camSc_cs03 on the same object and then unpauses it, keeping
 * those values so the rig can be sent back later.
 */
using UnityEngine;

public class contrNRK : MonoBehaviour
{
    private camSc_cs03  camExtScr;
    public Camera hlavCam;

    private Vector3[] camIniStav = new Vector3[] { Vector3.zero, Vector3.zero };

    void Start() {
        camExtScr = GetComponent<camSc_cs03>();
        Transform camTr = camExtScr.camTreeTr;
        hlavCam = camTr.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>();

        camIniStav[0] = camTr.transform.position;
        camIniStav[1].x = camTr.transform.rotation.eulerAngles.y;
        camIniStav[1].y = Mathf.DeltaAngle(0, camTr.transform.GetChild(0).transform.localRotation.eulerAngles.x);
        camIniStav[1].z = Mathf.Tan(Mathf.Deg2Rad * hlavCam.fieldOfView / 2);


        
        
        SetPauzu(false);
    }


    //-------------------NRK--------General----REQUIERD----------------/
    void ResetIniCamPos(){
        // Only targets are written, so camSc_cs03's Update eases the rig back instead of snapping.
        // The values use its own forms: wrapped pitch and the half-angle tangent.
        camExtScr.endPanPos = camIniStav[0];
        camExtScr.yDeg = camIniStav[1].x;
        camExtScr.xDeg = camIniStav[1].y;
        camExtScr.endZoomOdves = camIniStav[1].z;
    }

    void SetPauzu(bool zapPauz){
        camExtScr.pauzaON = zapPauz;
    }

}

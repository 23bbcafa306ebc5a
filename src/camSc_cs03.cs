/*
 * Drives a camera rig from mouse and touch input. Input handlers only move target values: yaw,
 * pitch, pan position and the tangent of half the field of view. Update then eases camTreeTr (yaw
 * and position), its first child (pitch) and the Camera three first-children down toward those
 * targets each frame. Nothing moves while pauzaON is true, and pan and zoom speeds shrink as the
 * view narrows.
 */
using UnityEngine;

public class camSc_cs03 : MonoBehaviour
{
    [Tooltip("kamerovy strom")]
    public Transform camTreeTr;

    [Tooltip("rychlost koef - nasobi se posunem mysi")]
     public float panSpeed = 0.5f;
    [Tooltip("pozice stredu")]
     public Vector3 panStred = Vector3.zero;
    [Tooltip("velikost kvadru uvnitr ktereho se pohybuje CamTree")]
     public Vector3 panLimit = new Vector3(12, 10, 6);
    [Tooltip("tlumeni dobehu")]
     public float panDamp = 5.0f;

    [Tooltip("rychlost koef - nasobi se posunem mysi")]
     public float ySpeed = 4.0f;
    [Tooltip("rychlost koef - nasobi se posunem mysi")]
     public float xSpeed = 4.0f;
    [Tooltip("Limity rotace; -5 = pohled nahoru ve stupnich")]
    public Vector2 rotLimit = new Vector2(-5, 70);
    [Tooltip("Limity rotace Y")]
    public Vector2 rotYlimit = new Vector2(140, 220);
    [Tooltip("Je omezena rot. i dle osy Y?")]
     public bool limYon;
    [Tooltip("tlumeni dobehu")]
    public float rotDamp = 5.0f;


    [Tooltip("rychlost koef - nasobi se posunem mysi")]
     public float zoomSpeed = 0.3f;
    [Tooltip("priblizuje se; kdyz kamera FieldOfView=60, pak min. zorUhel je 60*.35=21;   vzdaluje se; kdyz kamera FieldOfView=60, pak max. zorUhel je 60*1.2=72")]
    public Vector2 zoomLimit = new Vector2(0.30f, 1.2f);
    [Tooltip("tlumeni dobehu")]
     public float zoomDamp = 8.0f;

    //Touch------------------------------
    [Tooltip("sweep konst.- zmensuje posun prstu v MyskaXY")]
    public float sweeKA = 0.3f;
    [Tooltip("pinch konst - zmensuje zmenu vzdalenosti dvou prstu v touchPanZoom")]
    public float pinchKA = 0.6f;
    [Tooltip("pan konst - zmensuje posun stredu mezi prsty v touchPanZoom")]
    public float panKA = 0.8f;
    [Tooltip("Touch diff mezi Zoom a PAN;je-li zmena vzdal. mezi prsty diffKAkrat vetsi nez posun stredu ->ZOOM, jinak PAN")]
    public float diffKA = 1.4f;
    //-----------------------------

    [HideInInspector]
    public float xDeg;
    [HideInInspector]
    public float yDeg;
    [HideInInspector]
    public Vector3 endPanPos;
    private float panXmin;
    private float panXmax;
    private float panYmin;
    private float panYmax;
    private float panZmin;
    private float panZmax;
    [HideInInspector]
    public float endZoomOdves;
    private float zoomOdvesMin;
    private float zoomOdvesMax;
    [HideInInspector]
    public bool pauzaON=true;
    
    private Camera aktKamera;
    private float iniPanSpeed;
    private float iniZoomSpeed;
    private float iniCamFov;


    /// <summary>
    /// Targets are seeded from the rig's current pose so the first eased frames don't jump. Pan
    /// bounds form a box centred on panStred: with a zero centre and limits (12,10,6), x stays in
    /// -6..6, y in -5..5 and z in -3..3.
    /// </summary>
    void Start(){
        aktKamera = camTreeTr.transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).GetComponent<Camera>();
        yDeg = camTreeTr.transform.eulerAngles.y;
        xDeg = Mathf.DeltaAngle(0, camTreeTr.transform.GetChild(0).transform.localEulerAngles.x);
        endPanPos = camTreeTr.transform.position;
        panXmin = panStred.x - panLimit.x / 2;
        panXmax = panStred.x + panLimit.x / 2;
        panYmin = panStred.y - panLimit.y / 2;
        panYmax = panStred.y + panLimit.y / 2;
        panZmin = panStred.z - panLimit.z / 2;
        panZmax = panStred.z + panLimit.z / 2;
        // Zoom is held as tan of half the field of view. At 60 degrees this is tan 30 = 0.577, and
        // limits (0.30, 1.2) give tan 9 = 0.158 and tan 36 = 0.727.
        endZoomOdves = Mathf.Tan(Mathf.Deg2Rad * aktKamera.fieldOfView / 2);
        zoomOdvesMin = Mathf.Tan(Mathf.Deg2Rad * zoomLimit.x*aktKamera.fieldOfView / 2);
        zoomOdvesMax = Mathf.Tan(Mathf.Deg2Rad * zoomLimit.y * aktKamera.fieldOfView / 2);
        iniPanSpeed = panSpeed;
        iniZoomSpeed = zoomSpeed;
        iniCamFov = aktKamera.fieldOfView;
    }

    void Update(){
        // pauzaON starts true, so the rig stays idle until another component clears it.
        if (pauzaON==false)
        {
            switch (Input.touchCount)
            {
                case 0:
                    // myskaXY reports z 1 for the left button, 2 for the middle button and 0 with
                    // no button. Anything below 2 goes to rotation, where a zero vector changes
                    // nothing.
                    if (myskaXY().z < 2f)
                    { xyDegSpin(myskaXY()); }
                    else
                    { xyzPanPos(myskaXY()); }

                    if (myskaWheel() != 0f) { odvesZoom(myskaWheel()); }
                    break;


                // One finger rotates. Three or more touches match no case, so only the easing
                // below runs.
                case 1:
                    xyDegSpin(myskaXYtouch());
                    break;

                case 2:
                    
                    if (Input.GetTouch(0).phase == TouchPhase.Moved)
                    {
                        if (Input.GetTouch(1).phase == TouchPhase.Moved)
                        {
                            Touch touch0 = Input.GetTouch(0);
                            Touch touch1 = Input.GetTouch(1);
                            Vector2 touch0Ppos = touch0.position - touch0.deltaPosition;
                            Vector2 touch1Ppos = touch1.position - touch1.deltaPosition;
                            float prevTouchDeltaMag = (touch0Ppos - touch1Ppos).magnitude;
                            float touchDeltaMag = (touch0.position - touch1.position).magnitude;
                            Vector2 prevAveTouch = (touch0Ppos + touch1Ppos) * 0.5f;
                            Vector2 AveTouch = (touch0.position + touch1.position) * 0.5f;
                            Vector2 ATdiff = AveTouch - prevAveTouch;
                            float ATdistance = ATdiff.magnitude;
                            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
                            // A pinch needs the change in finger separation to beat diffKA times
                            // the centre's motion. Spreading the fingers 14 px while the centre
                            // moves 5 px gives 14 > 7, so deltaMagnitudeDiff -14 becomes +8.4,
                            // which shrinks the tangent and zooms in.
                            if (Mathf.Abs(deltaMagnitudeDiff) > diffKA * Mathf.Abs(ATdistance))
                            {
                                odvesZoom(-deltaMagnitudeDiff * pinchKA);
                            }
                            else
                            {
                                xyzPanPos(new Vector3(ATdiff.x * panKA, ATdiff.y * panKA, 0));

                            }

                        }
                    }
                    break;
            }


            // Each line closes a fraction deltaTime*damp of the remaining gap. At 60 frames per
            // second and damp 5 that is about 8 percent per frame, so motion eases out.
            camTreeTr.transform.rotation = Quaternion.Slerp(camTreeTr.transform.rotation, Quaternion.Euler(0, yDeg, 0), Time.deltaTime * rotDamp);
            camTreeTr.transform.GetChild(0).transform.localRotation = Quaternion.Slerp(camTreeTr.transform.GetChild(0).transform.localRotation, Quaternion.Euler(xDeg, 0, 0), Time.deltaTime * rotDamp);
            camTreeTr.transform.position = Vector3.Lerp(camTreeTr.transform.position, endPanPos, Time.deltaTime * panDamp);
            aktKamera.fieldOfView = Mathf.Lerp(aktKamera.fieldOfView, (Mathf.Rad2Deg * 2 * Mathf.Atan(endZoomOdves)), Time.deltaTime * zoomDamp);
            
            // Going from 60 to 30 degrees halves both pan and zoom speed.
            panSpeed= iniPanSpeed* aktKamera.fieldOfView / iniCamFov;
            zoomSpeed= iniZoomSpeed * aktKamera.fieldOfView / iniCamFov;
        }
    }

    /// <summary>
    /// Yaw is clamped only when limYon is set and otherwise grows without wrapping. Pitch is always
    /// clamped, and upward input lowers xDeg.
    /// </summary>
    void xyDegSpin(Vector3 mysXYZ){
         yDeg += mysXYZ.x * ySpeed;
         if (limYon) { yDeg = Mathf.Clamp(yDeg, rotYlimit.x, rotYlimit.y); }
         xDeg -= mysXYZ.y * xSpeed;
         xDeg = Mathf.Clamp(xDeg, rotLimit.x, rotLimit.y);      
    }

    void xyzPanPos(Vector3 mysXYZ){
        // Input becomes a world offset along the pan child's axes. It is subtracted, so the target
        // moves against the input, and each world axis is clamped to the box set up in Start.
        Vector3 panPos = camTreeTr.transform.GetChild(0).transform.GetChild(0).TransformVector(new Vector3(mysXYZ.x * panSpeed, mysXYZ.y * panSpeed, 0.0f));//posun v lok. souradnicich aktiv.kamery 

        endPanPos.x = Mathf.Clamp(endPanPos.x - panPos.x, panXmin , panXmax );
        endPanPos.y = Mathf.Clamp(endPanPos.y - panPos.y, panYmin, panYmax );
        endPanPos.z = Mathf.Clamp(endPanPos.z - panPos.z, panZmin, panZmax );
    }

    /// <summary>
    /// Positive input shrinks the tangent and narrows the view. The new target starts from the
    /// current field of view rather than the old target, so input during easing begins from the
    /// view as it is now.
    /// </summary>
    void odvesZoom(float mysKolo)
    {
        //zoom se reaguje na tangentu ZorUhlu kamery (rozmeru pohledu kamery)
        endZoomOdves = Mathf.Tan(Mathf.Deg2Rad * aktKamera.fieldOfView / 2) - mysKolo * zoomSpeed; 
        endZoomOdves = Mathf.Clamp(endZoomOdves, zoomOdvesMin, zoomOdvesMax);
    }

    Vector3 myskaXY() {   //MouseInput
        if (Input.GetMouseButton(0)){ return new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 1); }
        if (Input.GetMouseButton(2)){ return new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 2); }
        return Vector3.zero;
    }

    float myskaWheel() { 
        return Input.GetAxis("Mouse ScrollWheel");
    }

    Vector3 myskaXYtouch() {//TouchInput
        // Only touch 0 is read. Its motion is negated and scaled by sweeKA, with z set to 1.
        if (Input.GetTouch(0).phase == TouchPhase.Moved) { return new Vector3(-sweeKA*Input.touches[0].deltaPosition.x , -sweeKA*Input.touches[0].deltaPosition.y, 1);}
        return Vector3.zero;
    }


}

/*
 * Wires a UI Toolkit panel: language and view buttons and labels are looked up by name and filled
 * from per-language text tables. Clicks go through UIbutSort to SetLang or SetShow, which mark the
 * chosen button with an Off class, rewrite text from the current langNo and showNo, and switch
 * which child of rootPart is active. The full-screen button toggles on pointer down and restyles
 * on pointer up.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class uiSc : MonoBehaviour
{
    contrNRK conExtScr;

    //-------------------NRK---------UI-SPECIAL----CAN-CHANGE----------------/
    private int langNo = 1;
    /// <summary>
    /// Both fields start at 1, so SetShow(0) and SetLang(0) at the end of Start pass their change
    /// checks and actually apply styles and text.
    /// </summary>
    private int showNo = 1;
    public Transform rootPart;

    Button[] langButAr;
    Button[] showButAr;
    Button fulBut;
    bool fulButZap = true;

    Label[] pisLabAr;
    Label obrLab;
    /// <summary>
    /// Rows are indexed by language: 0 Czech, 1 German, 2 English. Button rows hold two view
    /// captions and then the full-screen caption; label rows hold the title and then one
    /// description per view.
    /// </summary>
    string[][] allButText;
    string[][] allLabText;

    private string[] butCZ = { "Skutečnost", "Návrh z r. 1888", "<< Zvětšit >>" };
    private string[] butDE = { "Wirklichkeit", "Entwurf J. 1888", "<< Vergrößern >>" };
    private string[] butEN = { "Reality", "Proposal A.D. 1888", "<< Fullscreen >>" };
    private string[] labCZ = { "Velká Synagoga v Plzni", "Realizace arch. Emanuela Klotze, 1890",  "Návrh arch. Maxe Fleischera, 1888" };
    private string[] labDE = { "Große Synagoge in Pilsen (CZ)", "Verwirklichung Arch. Emanuel Klotz, 1890", "Entwurf Arch. Max Fleischer, 1888" };
    private string[] labEN = { "Great Synagogue Plzeň (CZ)", "Project Realized by Arch. Emanuel Klotz, A.D. 1890", "Proposal by Arch. Max Fleischer, A.D. 1888" };
    private string[] labPodpStyly = { "labPodpKlo-style", "labPodpFlei-style" };



    void Start() {
        conExtScr = GetComponent<contrNRK>();
        //VisualElement-------------------------------------
        VisualElement root = GameObject.Find("UIDoc").GetComponent<UIDocument>().rootVisualElement;
       

        //Buttons------------------------
        langButAr = new Button[3];
        showButAr = new Button[2];
        langButAr[0] = root.Q<Button>("but_lang_cz");
        langButAr[1] = root.Q<Button>("but_lang_de");
        langButAr[2] = root.Q<Button>("but_lang_en");
        showButAr[0] = root.Q<Button>("but_show_skut");
        showButAr[1] = root.Q<Button>("but_show_proj");
        fulBut = root.Q<Button>("but_full");

        // Clearing removes classes set in the document before the script's own styles are added.
        langButAr[0].ClearClassList(); langButAr[1].ClearClassList(); langButAr[2].ClearClassList();
        showButAr[0].ClearClassList(); showButAr[1].ClearClassList();

        langButAr[0].RegisterCallback<ClickEvent>(ev => UIbutSort(ev), TrickleDown.NoTrickleDown);
        langButAr[1].RegisterCallback<ClickEvent>(ev => UIbutSort(ev), TrickleDown.NoTrickleDown);
        langButAr[2].RegisterCallback<ClickEvent>(ev => UIbutSort(ev), TrickleDown.NoTrickleDown);
        showButAr[0].RegisterCallback<ClickEvent>(ev => UIbutSort(ev), TrickleDown.NoTrickleDown);
        showButAr[1].RegisterCallback<ClickEvent>(ev => UIbutSort(ev), TrickleDown.NoTrickleDown);
        //---------------
        fulBut.RegisterCallback<PointerDownEvent>(ev => UIfulButDown(ev), TrickleDown.TrickleDown);
        fulBut.RegisterCallback<PointerUpEvent>(ev => UIfulButUp(ev), TrickleDown.TrickleDown);

        langButAr[0].AddToClassList("butLang-style");
        langButAr[1].AddToClassList("butLang-style");
        langButAr[2].AddToClassList("butLang-style");
        showButAr[0].AddToClassList("butShow-style");
        showButAr[1].AddToClassList("butShow-style");

        //Labels-------------------------
        pisLabAr = new Label[2];
        pisLabAr[0] = root.Q<Label>("lab_titul");
        pisLabAr[1] = root.Q<Label>("lab_popis");
        obrLab = root.Q<Label>("lab_podpisy");

        if (obrLab.ClassListContains(labPodpStyly[0])){ obrLab.RemoveFromClassList(labPodpStyly[0]); }
        if (obrLab.ClassListContains(labPodpStyly[1])){ obrLab.RemoveFromClassList(labPodpStyly[1]); }

        //texty na panelech
        allButText = new string[][] {
            butCZ,
            butDE,
            butEN,
        };

        allLabText = new string[][] {
            labCZ,
            labDE,
            labEN,
        };

        // SetShow runs first and briefly writes the German description, since langNo is still 1.
        // SetLang(0) then overwrites both labels in Czech.
        SetShow(0);
        SetLang(0);
        SetFulBut();
    }



    /// <summary>
    /// Only events flagged isPrimary are handled. The button is found by comparing the event target
    /// with each stored button.
    /// </summary>
    private void UIbutSort(ClickEvent klikUp)
    {
        if (klikUp.isPrimary)//primary jsou jen leve tlacitka mysi(EventModifiers.None);  jinak jsou (FunctionKey potvrzene tlacitkem CTRL, nebo Command)
        {
            if (klikUp.target == langButAr[0]) { SetLang(0); }
            else if (klikUp.target == langButAr[1]) { SetLang(1); }
            else if (klikUp.target == langButAr[2]) { SetLang(2); }

            else if (klikUp.target == showButAr[0]) { SetShow(0); }
            else if (klikUp.target == showButAr[1]) { SetShow(1); }
        }
    }

    private void SetLang(int butNo)
    {
        if (langNo != butNo) {
            if (langButAr[langNo].ClassListContains("butLangOff-style")) { langButAr[langNo].RemoveFromClassList("butLangOff-style"); }
            // The Off class marks the selected button and is taken off the previous one first.
            langButAr[butNo].AddToClassList("butLangOff-style");
            for (int i = 0; i < showButAr.Length; i++) {
                showButAr[i].text = allButText[butNo][i];
            }
            fulBut.text = allButText[butNo][showButAr.Length];
            for (int i = 0; i < pisLabAr.Length; i++){
                // Index i+i*showNo picks the title at 0 and then description 1+showNo: 1 in view 0
                // and 2 in view 1, matching SetShow.
                pisLabAr[i].text = allLabText[butNo][i+i* showNo];
            }
            langNo = butNo;
         }
    }

    private void SetShow(int butNo) {
        if (showNo != butNo)
        {
            if (showButAr[showNo].ClassListContains("butShowOff-style")) { showButAr[showNo].RemoveFromClassList("butShowOff-style"); }
            showButAr[butNo].AddToClassList("butShowOff-style");
            // rootPart needs a child for each view index. The old child is hidden before the new
            // one is shown.
            rootPart.transform.GetChild(showNo).gameObject.SetActive(false);
            rootPart.transform.GetChild(butNo).gameObject.SetActive(true);
            pisLabAr[1].text = allLabText[langNo][1 + butNo];
            // The caption label holds one of the two labPodpStyly classes, swapped to match the
            // view.
            if (obrLab.ClassListContains(labPodpStyly[showNo])) { obrLab.RemoveFromClassList(labPodpStyly[showNo]); }
            obrLab.AddToClassList(labPodpStyly[butNo]);

            showNo = butNo;
        }
    }


    private void UIfulButDown(PointerDownEvent klikDown)
    {
        if (klikDown.isPrimary) { 
        // fulButZap blocks further toggles until pointer up, through SetFulBut, re-arms it.
        if (fulButZap){
            fulButZap = false;
                Screen.fullScreen = !Screen.fullScreen;
            }
        }
  }
   private void UIfulButUp(PointerUpEvent klikUp)
    {
        if (klikUp.isPrimary) { SetFulBut(); }
    }

    /// <summary>
    /// The parameter is not read. The call only refreshes the button's style.
    /// </summary>
    private void FulFromHtm(int fulHtm){
           SetFulBut();
       }

    private void SetFulBut() {
        // Clearing drops every other class on the button. The view-button style is used when
        // windowed.
        fulBut.ClearClassList();
        if (Screen.fullScreen) { fulBut.AddToClassList("butFulOn-style"); }
        else { fulBut.AddToClassList("butShow-style"); }
        fulButZap = true;
    }

}

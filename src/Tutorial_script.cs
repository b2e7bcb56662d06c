/*
 * Drives a linear run of tutorial stages and three repairable machines, keeping progress in
 * SecurityPlayerPrefs as comma-separated strings. Load_tuto_completed restores the per-stage flags
 * and machine states. check_tutorial then treats the first incomplete stage as current, updates
 * stage visuals, grants stage rewards, refreshes the machines and saves everything.
 * btn_repair_machine spends one matching material, marks the machine repaired and completes the
 * stage tied to it before rerunning check_tutorial, which tuto_object also calls after completing
 * stage 0. The current stage lives in singletone.Instance.On_tutorial, where 8 means the tutorial
 * is finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tutorial_script : MonoBehaviour {

    [SerializeField]
    public GameObject tutorial_frame_object;

    [System.Serializable]
    public class tutorial {
        public GameObject tuto_object;
        public Text plan_title;
        public Text plan;
        /// <summary>
        /// 1 when the stage is done, 0 otherwise; check_tutorial tests for exactly 1, and these
        /// values are saved under Tuto_completed.
        /// </summary>
        public int tuto_completed;
        public GameObject complete_bar;
        public GameObject sign_object;
        /// <summary>
        /// These lists are applied for every stage up to and including the current one, so earlier
        /// stages' scene changes stay in effect.
        /// </summary>
        public GameObject[] hideObjects;
        public GameObject[] showObjects;
        public GameObject otherUseObject;
    }
    public tutorial[] tutorial_arr;

    /// <summary>
    /// One entry per machine, indexed like machine_onoff_arr: 0 is broken, any other value is
    /// repaired.
    /// </summary>
    public int[] repair_machine;
    [System.Serializable]
    public class machine_onoff {

        public GameObject broken_machine;
        /// <summary>
        /// Inventory item id that btn_repair_machine looks for and takes one unit of.
        /// </summary>
        public int material_num;
        public GameObject[] repaired_machine;

    }
    [SerializeField]
    public machine_onoff[] machine_onoff_arr;

    public GameObject tuto_7_sign_sub;

    /// <summary>
    /// Set in Start when On_tutorial was already above 0 before the stored value was loaded; it
    /// suppresses UI 37 at the stage 7 finish in check_tutorial.
    /// </summary>
    bool shouldSkipLastTut = false;
    
    [SerializeField]
    GameObject btnAniGo, playFiger;

    public void Awake(){
    }

    public void Start() {

        // Reads the in-memory stage before it is overwritten below, so the flag reflects state
        // held before this component started.
        if(singletone.Instance.On_tutorial > 0)
        {
            shouldSkipLastTut = true;
        }
        // A missing key gives stage 0; int.Parse throws if the stored text is not an integer.
        singletone.Instance.On_tutorial = int.Parse(SecurityPlayerPrefs.GetString(onTutString, "0"));
    }

    /// <summary>
    /// Key for the saved current stage; field initializers run before Start, so the read in Start
    /// sees this value.
    /// </summary>
    public string onTutString = "On_tutorial_v2";

    public void check_tutorial(){

        // Keeps food and water full through the early stages.
        if (singletone.Instance.On_tutorial < 6) {
            h.script._world.zombie_food = 100f;
            h.script._world.zombie_water = 100f;
        }

        // Finishing path: stage 7 is current and done, so the tutorial is closed, first_time is
        // set, stage 8 is persisted and the frame is hidden.
        if (singletone.Instance.On_tutorial == 7 && tutorial_arr[7].tuto_completed == 1)
        {

            tuto_7_sign_sub.SetActive(false);

            if (!shouldSkipLastTut)
            {
                h.script._world.ui_enter(37);
            }

            singletone.Instance.first_time = 1;
            singletone.Instance.On_tutorial = 8;
            SecurityPlayerPrefs.SetString("first_time", singletone.Instance.first_time + "");
            SecurityPlayerPrefs.SetString(onTutString, singletone.Instance.On_tutorial + "");
            SecurityPlayerPrefs.Save();
            tutorial_frame_object.SetActive(false);
        }



        // Stage 8 or above means finished; otherwise the stages are walked in order until the
        // first incomplete one.
        if (singletone.Instance.On_tutorial < 8) {

            h.script._world.zombie_food = 100f;
            h.script._world.zombie_water = 100f;
            h.script._world.InitLocksAndTujian();

            //tuto_start
            tutorial_frame_object.SetActive(true);
            
            for (int a = 0; a < tutorial_arr.Length; a++) {
                // Completed stage: hide its object and sign, show its completion bar, then apply
                // any side effect for that stage.
                if (tutorial_arr[a].tuto_completed.Equals(1))
                {

                    tutorial_arr[a].tuto_object.SetActive(false);
              
                    tutorial_arr[a].sign_object.SetActive(false);

                    tutorial_arr[a].complete_bar.SetActive(true);

                    if (a.Equals(3))
                    {
                        // These are floors, not additions: gold at or below 15000 and drug at or
                        // below 200 are raised, larger amounts stay, and this reapplies on every
                        // call while stage 3 is done.
                        if (h.script._world.gold <= 15000)
                            h.script._world.gold = 15000;
                        if (h.script._world.drug <= 200)
                            h.script._world.drug = 200;

                        h.script._world.zombie_food = 100f;
                        h.script._world.zombie_water = 100f;
                        h.script._world.check_moneyData();
                    }

                    if (a.Equals(4))
                    {
                        h.script._tuto.tutorial_arr[4].otherUseObject.gameObject.SetActive(false);
                    }

                    if (a.Equals(6) && singletone.Instance.On_tutorial <= 6)
                    {
                        // Adds 1000 once: the first pass over this completed stage moves the
                        // current stage past 6.
                        h.script._world.gold += 1000;
                        h.script._world.check_moneyData();
                    }

                    // Reached only when On_tutorial was below 7 on entry yet stages 0 to 7 are
                    // done; here UI 37 is shown whatever shouldSkipLastTut holds.
                    if (a.Equals(7))
                    {
                        tuto_7_sign_sub.SetActive(false);
                        h.script._world.ui_enter(37);
                        singletone.Instance.first_time = 1;
                        singletone.Instance.On_tutorial = 8;
                        SecurityPlayerPrefs.SetString("first_time", singletone.Instance.first_time + "");
                        SecurityPlayerPrefs.SetString(onTutString, singletone.Instance.On_tutorial + "");
                        SecurityPlayerPrefs.Save();
                    }
                }
                else {
                    // First incomplete stage becomes current. Example: flags 1,1,0,... reach here
                    // at a = 2, apply the hide and show lists of stages 0, 1 and 2, and set
                    // On_tutorial to 2.
                    for (int b = 0; b <= a; b++)
                    {
                        for (int c = 0; c < tutorial_arr[b].hideObjects.Length; c++)
                        {
                            tutorial_arr[b].hideObjects[c].gameObject.SetActive(false);
                        }
                        for (int c = 0; c < tutorial_arr[b].showObjects.Length; c++)
                        {
                            tutorial_arr[b].showObjects[c].gameObject.SetActive(true);
                        }
                    }

                    singletone.Instance.On_tutorial = a;
                    tutorial_arr[a].tuto_object.SetActive(true);

                    tutorial_arr[a].sign_object.SetActive(true);

                    tutorial_arr[a].complete_bar.SetActive(false);

                    if (a.Equals(7)) {
                        tuto_7_sign_sub.SetActive(true);
                    }

                    // Stops at the current stage, so later stages keep their existing visuals.
                    break;
                }
            }
            //tuto_end

        }
        else {
            // Tutorial over: hide the frame and every stage sign.
            tutorial_frame_object.SetActive(false);
            for (int a = 0; a < tutorial_arr.Length; a++) {
                tutorial_arr[a].sign_object.SetActive(false);
            }
        }

        //machine on_off check
        check_repair_machine();

        // Joins the flags with commas and no trailing comma, e.g. 1,1,0,0,0,0,0,0, the format
        // Load_tuto_completed splits.
        string tuto_completed = string.Empty;
        for (int a = 0; a < tutorial_arr.Length; a++)
        {
            if (a.Equals(tutorial_arr.Length - 1))
            {
                tuto_completed += tutorial_arr[a].tuto_completed.ToString();
            }
            else
            {
                tuto_completed += tutorial_arr[a].tuto_completed.ToString() + ",";
            }
        }
        SecurityPlayerPrefs.SetString("Tuto_completed", tuto_completed);
        // Persists On_tutorial as chosen by the loop, or as left by the finishing steps when no
        // stage is incomplete.
        SecurityPlayerPrefs.SetString(onTutString, singletone.Instance.On_tutorial + "");
        SecurityPlayerPrefs.Save();
    }

    public void Load_tuto_completed(){

        // Entry a of the stored list fills stage a, so the list needs at least tutorial_arr.Length
        // entries; the default has eight zeros.
        string tuto_completed = SecurityPlayerPrefs.GetString("Tuto_completed", "0,0,0,0,0,0,0,0");
        string[] tuto_completed_arr = tuto_completed.Split(','); 
        for (int a = 0; a < tutorial_arr.Length; a++)
        {
            tutorial_arr[a].tuto_completed = int.Parse(tuto_completed_arr[a]);
        }

        string _repair_machine = SecurityPlayerPrefs.GetString("Repair_machine", "0,0,0");
        string[] _repair_machine_arr = _repair_machine.Split(',');
        for (int a = 0; a < repair_machine.Length; a++)
        {
            // Once first_time is 1, every machine counts as repaired and the stored list is
            // ignored.
            if (singletone.Instance.first_time.Equals(1))
                repair_machine[a] = 1;
            else
                repair_machine[a] = int.Parse(_repair_machine_arr[a]);
        }
    }

    public void check_repair_machine()
    {
        // repair_machine is indexed by the same position, so it must have at least as many entries
        // as machine_onoff_arr.
        for (int a = 0; a < machine_onoff_arr.Length; a++)
        {
            if (repair_machine[a].Equals(0))
            {
                machine_onoff_arr[a].broken_machine.SetActive(true);
                for (int b = 0; b < machine_onoff_arr[a].repaired_machine.Length; b++)
                {
                    machine_onoff_arr[a].repaired_machine[b].SetActive(false);
                }
            }
            else
            {
                machine_onoff_arr[a].broken_machine.SetActive(false);
                for (int b = 0; b < machine_onoff_arr[a].repaired_machine.Length; b++)
                {
                    machine_onoff_arr[a].repaired_machine[b].SetActive(true);
                }
            }
        }
        // Saves after every refresh, so loaded values such as the first_time override are written
        // back.
        save_repair_machine();
    }

    public void save_repair_machine()
    {
        string repair_machine_sub = string.Empty;
        // For example [1, 0, 1] becomes 1,0,1, the Repair_machine format Load_tuto_completed
        // parses.
        for (int a = 0; a < repair_machine.Length; a++)
        {
            if (a.Equals(repair_machine.Length - 1))
            {
                repair_machine_sub += repair_machine[a].ToString();
            }
            else
            {
                repair_machine_sub += repair_machine[a].ToString() + ",";
            }
        }
        SecurityPlayerPrefs.SetString("Repair_machine", repair_machine_sub);
        SecurityPlayerPrefs.Save();
    }

    public void btn_repair_machine(int a)
    {
        // Only the first used slot (stats 1) holding the material counts; with none, nothing is
        // spent and only the refreshes below run.
        for (int y = 0; y < h.script._inven_stats.inven_arr.Length; y++)
        {
            if (h.script._inven_stats.inven_arr[y].stats.Equals(1) && h.script._inven_stats.inven_arr[y].item.Equals(machine_onoff_arr[a].material_num))
            {
                h.script._world.sound_play(4);
                // Uses the same slot test, so it deducts from the slot just found.
                btn_machine_upgrade_sub(a);
                h.script._world.effect_success();
                repair_machine[a] = 1;
                // Machines map to stages in reverse: machine 0 completes stage 3, machine 1 stage
                // 2, machine 2 stage 1.
                switch (a)
                {
                    case 0:
                        tutorial_arr[3].tuto_completed = 1;
                        h.script._world.ui_clear();
                        break;
                    case 1:
                        tutorial_arr[2].tuto_completed = 1;
                        h.script._world.ui_clear();
                        break;
                    case 2:
                        tutorial_arr[1].tuto_completed = 1;
                        h.script._world.ui_clear();
                        break;
                }
                break;
            }

        }
        h.script._world.check_inven();
        h.script._world.check_weight();

        // Reruns stage selection so the newly completed stage advances the tutorial and both flag
        // lists are saved.
        check_tutorial();

    }

    /// <summary>
    /// Takes one unit from the first slot holding the material.
    /// </summary>
    void btn_machine_upgrade_sub(int a)
    {
        for (int x = 0; x < h.script._inven_stats.inven_arr.Length; x++)
        {
            if (h.script._inven_stats.inven_arr[x].stats.Equals(1) && h.script._inven_stats.inven_arr[x].item.Equals(machine_onoff_arr[a].material_num))
            {
                h.script._inven_stats.inven_arr[x].item_num -= 1;
                break;
            }

        }
    }

    public void AddTuto() {
        // Plays the button animation in place of the finger hint; ShowDrinkBtn swaps it for the
        // drink button after three seconds.
        btnAniGo.SetActive(true);
        playFiger.SetActive(false);
        StartCoroutine(ShowDrinkBtn());
    }
    IEnumerator ShowDrinkBtn() {
        // Waits in scaled game time; the coroutine stops if this component's object is deactivated
        // first.
        yield return new WaitForSeconds(3f);
        btnAniGo.SetActive(false);
        h.script._world.drinkbtn.SetActive(true);
    }



}

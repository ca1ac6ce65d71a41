/*
 * Draws the player's progress within the current rank grade, with reward markers along the bar.
 * Awake caches the bar, its labels and the container width. Init reads the player's grade id and
 * bounty points, finds the grade's bounty range and its roadmap rows, and places one marker per
 * row. UpdateRoadMap refreshes every marker that Init created.
 */
using System.Collections.Generic;
using DLL_Common.Constraints;
using DLL_DataTables.RankGames;
using DLL_DataTables.RoadMap;
using UnityEngine;

public class RoadmapContrller : MonoBehaviour
{
    private GameObject goNew;
    private UISlider slider;
    private UILabel lbMin;
    private UILabel lbMax;

    private GameObject pre_task;
    private Transform trTaskRoot;
    private float rootDist;

    private readonly List<Controller_Lobby_Loadmap_Reward3> lsRoadReward =
        new List<Controller_Lobby_Loadmap_Reward3>();

    public void Awake()
    {
        goNew = Util.FindChildRecursive(gameObject, "Sprite_New");
        slider = Util.FindChildRecursive(gameObject, "ProgressBar").GetComponent<UISlider>();
        lbMin = Util.FindChildRecursive(gameObject, "Label_Min").GetComponent<UILabel>();
        lbMax = Util.FindChildRecursive(gameObject, "Label_Max").GetComponent<UILabel>();

        trTaskRoot = Util.FindChildRecursive(gameObject, "Container_LoadMap").transform;
        // The container's width is the distance that a progress ratio of 1 maps to.
        rootDist = trTaskRoot.GetComponent<UIWidget>().localSize.x;
        pre_task = ObjectLoader.Instance.Load("LobbyItem/Lobby_Loadmap_Reward3") as GameObject;

        slider.value = 0f;
    }

    public void Init()
    {
        // The list holds the markers from the latest Init, which UpdateRoadMap walks.
        lsRoadReward.Clear();
        var bbid = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.bbid;
        var btpt = MonoSingleton<MyUserData>.instance.srvData.rankGameSummary.btpt;
        var grade_rules = ConfigData.theRankGame_RankRules_DataTable.bb_grade_list.Find(p => p.gradeidx == bbid);
        if (grade_rules == null)
        {
            return;
        }

        var roadmap_desc = ConfigData.theRoadMapDataTable.roadmap_list.FindAll(p => p.bbid == bbid);
        if (roadmap_desc == null)
        {
            return;
        }

        var min = grade_rules.startBounty;
        var max = grade_rules.endBounty;
        // A negative endBounty is treated as open-ended, so the range ends at RankPoint_Max.
        if (max < 0)
        {
            max = CommonConstraints.RankPoint_Max;
        }

        var offset = max - min;
        lbMin.text = min.ToString();
        // The max label shows one above endBounty; for example, 1999 is shown as 2000.
        lbMax.text = (max + 1).ToString();
        foreach (var desc in roadmap_desc)
        {
            var task = ObjectLoader.Instance.MakeGO("LobbyItem/Lobby_Loadmap_Reward3")
                .GetComponent<Controller_Lobby_Loadmap_Reward3>();
            task.SetRoadmapReward(desc.idx);
            Util.AttachTransform(task.gameObject, trTaskRoot);
            // With min 1000, max 1999 and a row btpt of 1500, the ratio is 500/999 ≈ 0.5, so on a
            // 600-wide container the marker sits near x = 300.
            var current_offset = desc.btpt - min;
            var current_progress = (float) current_offset / offset;
            var final_offset = rootDist * current_progress;
            task.transform.localPosition = new Vector3(final_offset, 0f, 0f);
            lsRoadReward.Add(task);
        }

        // The slider uses the same ratio for the player's own points, so it lines up with the
        // markers.
        slider.value = (float) (btpt - min) / offset;
    }

    public void UpdateRoadMap()
    {
        foreach (var item in lsRoadReward)
        {
            item.UpdateRoadmapReward();
        }
    }
}

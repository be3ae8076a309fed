using UnityEngine;

public class IndicateObjOnMap : MonoBehaviour {

    public MiniMapMark Mark { get { return mark; } }
    MiniMapMark mark;

    // Use this for initialization
    void OnEnable () {
        SetMarks();
    }

    // The mark is freed on disable and forgotten, so a later destroy cannot free a mark that
    // another object has claimed since.
    void OnDisable()
    {
        if (mark == null) return;
        mark.target = null;
        mark = null;
    }

    void OnDestroy()
    {
        if (mark == null) return;
        mark.target = null;
    }

    void SetMarks()
    {
        // Marks are pooled: the first one without a target is claimed; if none is free, mark stays
        // null.
        var mapPoints = FindObjectsOfType<MiniMapMark>();
        foreach (var point in mapPoints)
        {
            if(point.target == null)
            {
                point.target = transform;
                mark = point;
                return;
            }
        }
    }
	
}

/*
 * Scene item whose StartGrow turns on a foliage object. From then on, each update keeps it visible
 * and scales it by the current time ID: lastTimeID / 3, clamped to 0–2, so ID 3 gives scale 1 and
 * 6 or more gives 2.
 */
using UnityEngine;

public class SceneItem_vaso : SceneItem {
    public SceneItem_vaso(string file) : base(file) {
    }

    protected bool _plantGrowFlag;
    protected GameObject _foliageRef;

    public void StartGrow() {
        _plantGrowFlag = true;
    }

    public override void Update() {
        base.Update();
        if (_plantGrowFlag) {
            if (_foliageRef == null) {
                _foliageRef = GameObject.Find("vaso_foliage_dynamic");
            } else {
                _foliageRef.renderer.enabled = true;
                float scale = State_SpaceToTime.lastTimeID / 3f;

                scale = Mathf.Clamp(scale, 0, 2);

                _foliageRef.transform.localScale = Vector3.one * scale;
            }
        }
    }
}

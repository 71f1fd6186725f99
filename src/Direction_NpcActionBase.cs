/*
 * Init registers with the stage command controller, then starts qualification.
 */
using UnityEngine;

public class Direction_NpcActionBase : DirectionBase {

    public void Init() {
        AddStageCommandController();
        InitQualification();
    }
}

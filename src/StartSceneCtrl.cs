/*
 * Builds the start scene's boat and characters for a role and runs the camera zoom transitions.
 * Start creates the boat and roles for the selected role and plays a hello face animation if one
 * is found; UpdateBoatAndRoles rebuilds both for another role. CreateBoat must run before
 * CreateRoles, because the characters are placed on child points of the current boat. ZoomIn and
 * ZoomOut play a camera clip and, once it has run its length, show the role or main panel.
 */
using UnityEngine;
using System.Collections;

public class StartSceneCtrl : MonoBehaviour {
    public GameObject sceneCamera;
    public Transform Boat;
    private GameObject curBoat;
    private GameObject player1;
    private GameObject player2;
    private GameObject player3;

    public void Start() {
        // 创建小船和人
        CreateBoat(LTUIInterface.instance.GetSelectedRoleId());
        CreateRoles(LTUIInterface.instance.GetSelectedRoleId());
        // HumanFaceAnim is looked for on the role's root object first, then in its children.
        HumanFaceAnim faceAnim = player1.GetComponent<HumanFaceAnim>();
        if (faceAnim == null) {
            faceAnim = player1.GetComponentInChildren<HumanFaceAnim>();
        }
        if (faceAnim != null) {
            faceAnim.PlayHello();
        }
    }
    public void Initialize () {

	}

    public void UpdateBoatAndRoles(int roleId) {
        CreateBoat(roleId);
        CreateRoles(roleId);
    }

    private void CreateBoat(int roleId = 0) {
        Destroy(curBoat);
        // The boat model is chosen by the role's level.
        curBoat = LTUIInterface.instance.GetBoatModelByLevel(LTUIInterface.instance.GetRoleLevel(roleId));
        AddChildToParent(curBoat.transform, Boat);
    }

    private void CreateRoles(int roleId = 0) {
        int level = LTUIInterface.instance.GetRoleLevel(roleId);
        // All three characters are destroyed before player1 is rebuilt at the boat's pos1 point.
        Destroy(player1);
        Destroy(player2);
        Destroy(player3);
        player1 = LTUIInterface.instance.GetRoleModelById(roleId);

        AddChildToParent(player1.transform, curBoat.transform.FindChild("pos1"));

        // player2 goes on pos2 when the PetXiaobai quantity is above 0. With Master.showXiaobai it
        // is also added at level above 1 when that quantity is 0, so the two branches never both
        // create it. player3 on pos3 needs showXiaobai, showMonkey and a level above 3.
        if (ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity > 0) {
            player2 = LTUIInterface.instance.GetPlayer2Model();
            AddChildToParent(player2.transform, curBoat.transform.FindChild("pos2"));
        }

		if (Master.showXiaobai)
		{
        	if (level > 1 && ItemManager.instance.GetItemById(ItemID.PetXiaobai).quantity == 0)
	        {
	            player2 = LTUIInterface.instance.GetPlayer2Model();
	            AddChildToParent(player2.transform, curBoat.transform.FindChild("pos2"));
	        }

        	if (Master.showMonkey && level > 3)
	        {
	            player3 = LTUIInterface.instance.GetPlayer3Model();
	            AddChildToParent(player3.transform, curBoat.transform.FindChild("pos3"));
	        }
		}
    }
    // 暂时屏蔽
    private IEnumerator PlayerAnimation(GameObject player) {
        if (player) {
            player.animation.Play("Idle_01");
            yield return new WaitForSeconds(player.animation["Idle_01"].length);
            if (player) {
                player.animation.CrossFade("Idle_02");
                player.animation.wrapMode = WrapMode.Loop;
            }
        }
    }

    private void ZoomIn() {
        StartCoroutine("PlayZoomIn");
    }

    IEnumerator PlayZoomIn() {
        sceneCamera.animation.Play("cameraZoomIn");
        yield return new WaitForSeconds(sceneCamera.animation["cameraZoomIn"].length);
        // After the zoom-in clip has run its length, the role panel opens and the sound for its
        // current role plays.
        LTUIManager.instance.ShowPanel("RolesPanel", 0);
        MusicManager.instance.PlayerRoleSound(LTUIManager.instance.GetPanel("RolesPanel").GetComponent<RolesUI>().curRoleId);
    }
    private void ZoomOut() {
        StartCoroutine("PlayZoomOut");
    }

    IEnumerator PlayZoomOut() {
        sceneCamera.animation.Play("cameraZoomOut");
        yield return new WaitForSeconds(sceneCamera.animation["cameraZoomOut"].length);
        LTUIManager.instance.ShowPanel("MainPanel", 0);
    }
    void Update() {

    }

	/** 
	 * @brief: 改变child位置为parent position
	 */    
    private void AddChildToParent(Transform child, Transform parent) {
        // The local transform is reset so the child sits exactly on the parent's anchor point with
        // no rotation and unit scale.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }
}

/*
 * Pairs a scene character with its PetInfo and records, once, the world position the character had
 * when it was created.
 */
using UnityEngine;

/// <summary>
/// 主界面挂机战斗中的一只宠物：场景里的角色对象和它的宠物信息
/// </summary>
public class Pet
{
    private GameObject roleGo;
    private PetInfo petInfo;
    private Vector3 defPosition;

    // 出生的位置就是跳回的位置
    public Pet(GameObject roleGo, PetInfo petInfo)
    {
        this.roleGo = roleGo;
        this.petInfo = petInfo;
        // Vector3 is a struct, so this is a copy, and moving roleGo later does not change
        // DefPosition.
        this.defPosition = roleGo.transform.position;
    }

    public GameObject RoleGo
    {
        get { return roleGo; }
    }

    public Vector3 DefPosition
    {
        get { return defPosition; }
    }
}

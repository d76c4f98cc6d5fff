/// <summary>
/// 角色类别：云端RoleInfo行的ClassID，英雄和宠物存在同一张表里
/// </summary>
public static class RoleInfoType
{
    /// <summary>
    /// Being const, these values are built into each assembly that reads them at compile time.
    /// </summary>
    public const int HERO = 1;
    public const int PET = 2;
}

/*
 * A lazily created singleton holding the pets placed on the main screen's left side, in the order
 * they were added.
 */
using System.Collections.Generic;

/// <summary>
/// 主界面左侧（玩家出战）的宠物
/// </summary>
public class LeftPetManager
{
    private static LeftPetManager instance;
    private List<Pet> petList = new List<Pet>();

    public static LeftPetManager getInstance()
    {
        if (instance == null)
        {
            instance = new LeftPetManager();
        }
        return instance;
    }

    public void Init()
    {
        // Init replaces the list with a new one, while Release empties the existing list.
        petList = new List<Pet>();
    }

    public void AddPet(Pet pet)
    {
        petList.Add(pet);
    }

    public Pet GetPet(int index)
    {
        // An index outside 0..GetPetCount()-1 makes the List indexer throw.
        return petList[index];
    }

    public int GetPetCount()
    {
        return petList.Count;
    }

    public void Release()
    {
        petList.Clear();
    }
}

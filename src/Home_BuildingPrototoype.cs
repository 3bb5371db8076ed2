using UnityEngine;

/// <summary>
/// Building prototype with its id, name and model name.
/// </summary>
public class Home_BuildingPrototoype
{

    //原型ID
    public int id;
    //建筑名稱
    public string name;
    //建筑模型名稱
    public string model;

}

/*
 * Serializable record tying a set's id and name to a template, an area number and the item ids it
 * contains.
 */
using System.Collections.Generic;

[System.Serializable]
public class SkinSetData
{
    public int id;                       // 套装ID
    public string name;                  // 套装名称
    public string templateName;          // 关联的模板名称
    public int areaNo;                   // 关联的区域编号
    public List<int> itemIdList = new List<int>();    // 包含的物品ID列表
    
    public SkinSetData()
    {
    }
    
    /// <summary>
    /// Linear scan of itemIdList; returns false when the list is empty.
    /// </summary>
    public bool HasItem(int itemId)
    {
        return itemIdList.Contains(itemId);
    }
}

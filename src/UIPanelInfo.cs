/*
 * Maps one panel type to its prefab path; after JSON deserialization, OnAfterDeserialize parses
 * panelTypeString into the non-serialized panelType field.
 */
using System;
using UnityEngine;

/// <summary>
/// 面板类型与Prefab路径的对应信息
/// </summary>
[Serializable]
public class UIPanelInfo : ISerializationCallbackReceiver
{
    [NonSerialized]
    public UIPanelType panelType;
    public string panelTypeString;
    public string path;

    public void OnAfterDeserialize()
    {
        // Enum.Parse throws when the string does not name a UIPanelType member.
        panelType = (UIPanelType)Enum.Parse(typeof(UIPanelType), panelTypeString);
    }

    public void OnBeforeSerialize()
    {
    }
}

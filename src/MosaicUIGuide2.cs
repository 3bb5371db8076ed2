using UnityEngine;

/// <summary>
/// 宝石镶嵌引导
/// 注：普通镶嵌道具引导使用MosaicUIGuide.cs
/// </summary>
public class MosaicUIGuide2 : BaseUIGuide
{
}

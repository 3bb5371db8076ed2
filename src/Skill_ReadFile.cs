/*
 * Loads a text asset from Resources by name and splits it on the given characters, dropping empty
 * pieces; returns null if the asset is not found.
 */
using UnityEngine;

public class Skill_ReadFile : MonoBehaviour
{

		public static string[] ReadText (char[] segmentation, string fileName)
		{
				//读取文件
				TextAsset asset = Resources.Load (fileName) as TextAsset;
				if (asset == null) {
						return null;
				}
				//分割字符串，默认删除空字符串
				return asset.text.Split (segmentation, System.StringSplitOptions.RemoveEmptyEntries);
		}
}

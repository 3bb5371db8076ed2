/*
 * Plain data holder for a formation position and index, with no behaviour.
 */
using UnityEngine;

public class ExchangePosition : MonoBehaviour {

	public int formationPosition;//站在part 图片上面
	public byte formationIndex;
	
}

/*
 * Plain record linking a task id to an NPC id and a scene id.
 */
using UnityEngine;

public class GuideCs
{
	public int taskId;
	public int npcId;
	public int sceneId;
}

/*
 * Fills one treasure-map card from a DailyTreasureMapPrototype and decides whether its start
 * button can be used; pressing the button asks the server to change to the card's scene.
 * ShowContent stores the target scene id that GoTreasureHunt later sends, and it gives the card
 * its own material copy, whose texture OnDestroy unloads.
 */
using UnityEngine;

public class Daily_SceneMap : MonoBehaviour
{
    public UILabel level;
    public UILabel mapName;
    public UIImageButton button;
    public UILabel mapMsg;
    public UILabel buttonMsg;
    public UITexture mapTex;

    private int targetSceneId;

    private string disapleSpriteName = "48_AN_Area01_03";//置灰按钮背景图

    void OnDestroy()
    {
        Resources.UnloadAsset(mapTex.material.mainTexture);
    }

    public void ShowContent(DailyTreasureMapPrototype mapData)
    {
        this.targetSceneId = mapData.sceneId;
        level.text = mapData.minLeve + "\n级";
        mapName.text = mapData.sceneName;
        mapMsg.text = mapData.description;

        // The material is copied, so assigning the map texture changes only this card and not
        // every UITexture that shares the original material.
        Material mat = new Material(mapTex.material);
        mapTex.material = mat;
        mat.mainTexture = ScenePhoto(mapData.iconName);

        // Without Pve_Mgr, the button keeps whatever state it already had.
        if(Pve_Mgr.Instance() == null)
        {
            return;
        }
        // Checks run in order and the first match wins: level too low, already completed today,
        // already in that scene, then the scene's open time window.
        if (mapData.minLeve > Person_RoleInfo.Instance().level)
        {
            button.GetComponent<BoxCollider>().enabled = false;
            button.target.spriteName = disapleSpriteName;
            buttonMsg.text = "等级不足";
        }
        else if(Pve_Mgr.Instance().isTodayCompleteFb(mapData.sceneId))
        {
            button.GetComponent<BoxCollider>().enabled = false;
            button.target.spriteName = disapleSpriteName;
            buttonMsg.text = "已完成";
        }
        else if (Person_RoleInfo.Instance().sceneID == mapData.sceneId)
        {
            button.GetComponent<BoxCollider>().enabled = false;
            button.target.spriteName = disapleSpriteName;
            buttonMsg.text = "寻宝中";
        }
        else
        {
            TeleportAndTown tele = QJFile.Instance().GetTeleport(mapData.sceneId);
            // Only state 0 enables the button; negative and positive results both grey it out and
            // leave buttonMsg unchanged.
            int state = GlobalFunc.JudgeInTimePeriod(tele.sceneOpenTime, tele.sceneCloseTime);
            if(state < 0)
            {
                button.GetComponent<BoxCollider>().enabled = false;
                button.target.spriteName = disapleSpriteName;
            }
            else if( state > 0)
            {
                button.GetComponent<BoxCollider>().enabled = false;
                button.target.spriteName = disapleSpriteName;
            }
            else
            {
                button.GetComponent<BoxCollider>().enabled = true;
                buttonMsg.text = "开始寻宝";
            }
        }
    }

    private void GoTreasureHunt()
    {
        if (Team_Mgr.Instance().IsHaveTeam())
        {
            MyUI_SceneMgr.Instance().OpenUI(10, "组队状态下无法寻宝");
        }
        else
        {
            // Leaving for a treasure map is allowed only from a scene whose teleport entry has
            // town equal to 1.
            if(QJFile.Instance().GetTeleport(Person_RoleInfo.Instance().sceneID).town != 1)
            {
                MyUI_SceneMgr.Instance().OpenUI(10, "当前场景中无法寻宝");
                return;
            }

            Sence_RequestServer.Instance().SenceChange(targetSceneId);
        }
    }

    private Texture2D ScenePhoto(string fileName)
    {
        // If the scene card texture isn't found under Resources, a default bust image is used.
        Texture2D img = (Texture2D)Resources.Load("SceneCard/" + fileName);
        if (img == null)
        {
            img = (Texture2D)Resources.Load("Bust/Npc_102");//默认图
        }
        return img;
    }
}
